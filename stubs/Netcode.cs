//Stand-in For Unity Netcode: This Process Is The Host, Its Own Client, So An Rpc Runs Where It Is Called
using UnityEngine;

namespace Unity.Netcode;

public class ServerRpcAttribute : Attribute { public bool RequireOwnership = true; }
public class ClientRpcAttribute : Attribute { }
public struct ServerRpcParams { public ServerRpcReceiveParams Receive; }
public struct ServerRpcReceiveParams { public ulong SenderClientId; }

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager Singleton;
    public const ulong ServerClientId = 0;
    public bool IsListening, IsServer;

    public void StartHost()
    {
        Singleton = this;
        IsListening = IsServer = true;
    }
}

public class NetworkBehaviour : MonoBehaviour
{
    public NetworkManager NetworkManager => NetworkManager.Singleton;
    public bool IsServer => NetworkManager != null && NetworkManager.IsServer;
    public bool IsOwner => IsServer;
}

public class NetworkObject : Behaviour
{
    public bool IsSpawned;
    public void Spawn() => IsSpawned = true;
}
