/*
 * Copies The Item Card Prefab To A Position And Spawns The Copy, Leaving The Prefab Itself
 * Unspawned.
 */
using Unity.Netcode;
using UnityEngine;

public class MasterGameManager : NetworkBehaviour
{
    public GameObject itemCardPrefab;

    public void SpawnItemCard(Vector2 position)
    {
        Instantiate(itemCardPrefab, position, Quaternion.identity).GetComponent<NetworkObject>().Spawn();
    }
}
