//The Editor's And Engine's Part: Lays Out The Scene, Then Plays A Frame A Line
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds A Small Scene Around A Hero With P2, Then Drives It One Input Line At A Time. LayOut Adds
/// A Camera, A UI Holder, A Host, A Manager With An Item Card Prefab And Tagged Boxes, Then Runs A
/// Zero-Length Frame So Each Start Runs. Play Ends The Turn Or Holds A Key, Advances Half A Second
/// And Reports Position, Both Texts And Spawned Cards. LayOut Must Run First, As It Sets The Shared
/// heroUI.
/// </summary>
public static class Program
{
    private static HeroUI heroUI;

    public static void Main()
    {
        P2 champion = LayOut();
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Play(champion, line));
    }

    public static P2 LayOut()
    {
        // Tests Call LayOut Once Per Test, So Objects, Coroutines And Contacts Left From An
        // Earlier Scene Must Go.
        Engine.Clear();
        new GameObject { tag = "MainCamera" }.AddComponent<Camera>();
        heroUI = new GameObject { name = "Champion UI" }.AddComponent<HeroUI>();
        heroUI.energyText = heroUI.gameObject.AddComponent<Text>();
        heroUI.effectText = heroUI.gameObject.AddComponent<Text>();
        // Without A Listening Host, The HeroUI Rpcs Return At Once.
        new GameObject().AddComponent<NetworkManager>().StartHost();
        GameObject itemCard = new();
        itemCard.AddComponent<NetworkObject>();
        new GameObject { name = "MasterGameManager" }.AddComponent<MasterGameManager>().itemCardPrefab = itemCard;

        Box("bleed", 0, 1, 6).AddComponent<Effects>().effect = 0;
        Box("room", 0, 1.5f, 6);
        Box("poison", 1, 0, 6).AddComponent<Effects>().effect = 1;
        Box("mobs", 1.5f, 0, 6).AddComponent<Effects>().energyReduction = 20;
        Box("sleep", 0, -1, 6).AddComponent<Effects>().effect = 2;
        Box("wall", -0.5f, 0, 0, false);
        GameObject hero = Box("Player", 0, 0, 3, false);
        hero.AddComponent<Animator>();
        P2 champion = hero.AddComponent<P2>();
        // Layers 3 And 6 Give A Mask Of 8 + 64 = 72.
        champion.excludeMask = 1 << 3 | 1 << 6;
        Engine.Step(0);
        return champion;
    }

    private static GameObject Box(string tag, float x, float y, int layer, bool isTrigger = true)
    {
        GameObject box = new() { tag = tag, layer = layer };
        box.transform.position = new Vector2(x, y);
        box.AddComponent<Collider2D>().isTrigger = isTrigger;
        return box;
    }

    //W, A, S Or D Holds That Key; Turn And End Press The End-Turn Button
    public static string Play(P2 champion, string line)
    {
        if (line == "turn" || line == "end") champion.EndTurn(line == "turn");
        // Any Other Line Sets The Default KeyCode, Which Matches No Key, So A Key Is Held For One
        // Line Only.
        Input.held = line.Length == 1 && "wasd".Contains(line) ? (KeyCode)line[0] : default;
        Engine.Step(0.5f);
        int itemCards = Engine.Scene.Count(g => g.GetComponent<NetworkObject>()?.IsSpawned == true);
        return $"{(Vector2)champion.transform.position} | {heroUI.energyText.text} | {heroUI.effectText.text} | item cards {itemCards}";
    }
}
