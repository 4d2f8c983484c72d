using UnityEngine;

public class Effects : MonoBehaviour
{
    public short energyReduction; //What A Mob Takes
    public int effect; //0 Bleed, 1 Poison, 2 Sleep

    public void AddEffectUI()
    {
        // Throws Unless An Object Named "Champion UI" With A HeroUI Exists.
        GameObject.Find("Champion UI").GetComponent<HeroUI>().AddEffectClientRpc(effect);
    }
}
