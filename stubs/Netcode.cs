// Stand-in for Unity Netcode and its Facepunch transport.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Unity.Netcode
{
    /// <summary>
    /// Only flags change here: unlike Unity Netcode, starting opens no connection and returns
    /// nothing.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton;
        public bool IsHost, IsClient;
        public NetworkSceneManager SceneManager = new();

        private void OnEnable() => Singleton = this;

        public void StartHost() => IsHost = IsClient = true;

        public void StartClient() => IsClient = true;

        public void Shutdown() => IsHost = IsClient = false;
    }

    public class NetworkSceneManager
    {
        public void LoadScene(string sceneName, LoadSceneMode mode) => SceneManager.LoadScene(sceneName);
    }
}

namespace Netcode.Transports.Facepunch
{
    public class FacepunchTransport : MonoBehaviour
    {
        public ulong targetSteamId;
    }
}
