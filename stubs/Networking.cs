// Stand-in for the game engine's network layer (UnityEngine.Networking), as a host runs it: server
// and client in one process, so commands and client calls run where they are called.
using System;

namespace UnityEngine.Networking
{
    public class CommandAttribute : Attribute { }

    public class ClientRpcAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkServer.active;
    }

    public static class NetworkServer
    {
        public static bool active;

        public static void Spawn(GameObject obj) { }

        public static void Destroy(GameObject obj) => Object.Destroy(obj);
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;

        public virtual void OnStartServer() { }

        // Starts the server, then the local client joins and gets its player object.
        public void StartHost()
        {
            NetworkServer.active = true;
            OnStartServer();
            NetworkServer.Spawn(Object.Instantiate(playerPrefab, playerPrefab.transform.position, playerPrefab.transform.rotation));
        }
    }
}
