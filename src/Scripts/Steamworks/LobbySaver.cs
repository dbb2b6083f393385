using Steamworks.Data;
using UnityEngine;

public class LobbySaver : MonoBehaviour
{
    public static LobbySaver instance;
    
    public Lobby? currentLobby;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so it is null before this object's first frame.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
