/*
 * Shows The Hero's Energy And A Count Of Bleed, Poison And Sleep Stacks In Two Text Fields. Adding
 * Goes Straight To The Clients, While Deducting Goes Through The Server, Which Relays It To The
 * Clients; Each Rpc Does Nothing Unless A NetworkManager Is Listening.
 */
using Unity.Netcode;
using UnityEngine.UI;

public class HeroUI : NetworkBehaviour
{
    public Text energyText, effectText;

    //Stacks Of 0 Bleed, 1 Poison, 2 Sleep, As P2 Checks The Tags
    private int[] effectStacks = new int[3];

    public void SetEnergy(int energy, int maxEnergy)
    {
        energyText.text = $"Energy {energy}/{maxEnergy}";
    }

    [ClientRpc]
    public void AddEffectClientRpc(int effect)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        // An Effect Outside 0 To 2 Throws IndexOutOfRangeException.
        effectStacks[effect]++;
        ShowEffects();
    }

    [ServerRpc(RequireOwnership = false)]
    public void DeductEffectServerRpc(int effect)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        DeductEffectClientRpc(effect);
    }

    [ClientRpc]
    private void DeductEffectClientRpc(int effect)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        // Stacks Never Go Below Zero, But The Text Is Redrawn Anyway.
        if (effectStacks[effect] > 0)
            effectStacks[effect]--;
        ShowEffects();
    }

    private void ShowEffects()
    {
        effectText.text = $"Bleed {effectStacks[0]} Poison {effectStacks[1]} Sleep {effectStacks[2]}";
    }
}
