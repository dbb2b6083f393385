/*
 * Runs the menu's lobby flow over Steam and Netcode. The buttons call the public methods, and
 * Steam callbacks finish the work. A created lobby is made public and joinable, and the Netcode
 * host starts. Entering any lobby stores it in LobbySaver.instance, shows its id and swaps menus.
 * A non-owner also points the Facepunch transport at the owner before starting as client.
 * CheckLobbyUI reads LobbySaver.instance, so that instance must already be assigned when this
 * object's Start runs.
 */
using System;
using System.Linq;
using Netcode.Transports.Facepunch;
using Steamworks;
using Steamworks.Data;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SteamManager : MonoBehaviour
{
    [SerializeField] private TMP_InputField LobbyIDInputField;
    [SerializeField] private TextMeshProUGUI LobbyIDText;
    [SerializeField] private GameObject MainMenu;
    [SerializeField] private GameObject InLobbyMenu;
    
    private Lobby? currentLobby;
    // Start is called before the first frame update
    void Start()
    {
        CheckLobbyUI();
    }

    private void OnEnable()
    {
        SteamMatchmaking.OnLobbyEntered += LobbyEntered;
        SteamMatchmaking.OnLobbyCreated += LobbyCreated;
        SteamFriends.OnGameLobbyJoinRequested += GameLobbyJoinRequested;
    }

    private void OnDisable()
    {
        SteamMatchmaking.OnLobbyEntered -= LobbyEntered;
        SteamMatchmaking.OnLobbyCreated -= LobbyCreated;
        SteamFriends.OnGameLobbyJoinRequested -= GameLobbyJoinRequested;
    }

    private async void GameLobbyJoinRequested(Lobby lobby, SteamId steamId)
    {
        // A join from a Steam invite then reaches LobbyEntered like any other join.
        await lobby.Join();
    }

    private void LobbyCreated(Result result, Lobby lobby)
    {
        lobby.SetPublic();
        lobby.SetJoinable(true);
        // The creator becomes host here. LobbyEntered then returns early for the owner, so the
        // owner never also starts a client.
        NetworkManager.Singleton.StartHost();
    }
    
    private void LobbyEntered(Lobby lobby)
    {
        LobbySaver.instance.currentLobby = lobby;
        LobbyIDText.text = lobby.Id.ToString();
        CheckLobbyUI();
        if (lobby.IsOwnedBy(SteamClient.SteamId))
        {
            return;
        }
        
        // The target SteamId must be set before StartClient, since the client connects to that id.
        NetworkManager.Singleton.gameObject.GetComponent<FacepunchTransport>().targetSteamId = lobby.Owner.Id;
       
        NetworkManager.Singleton.StartClient();
    }

    public async void StartHost()
    {
        // The lobby is capped at 4 members. The rest of the setup happens in the LobbyCreated and
        // LobbyEntered callbacks.
        await SteamMatchmaking.CreateLobbyAsync(maxMembers: 4);
    }

    public async void JoinGameWithID()
    {
        // Non-numeric or empty input returns without any request.
        if (!ulong.TryParse(LobbyIDInputField.text,out var ID))
        {
            return;
        }

        // Only lobbies with at least one free slot are listed. An id for a full lobby therefore
        // matches nothing, and the method ends silently.
        var lobbies = await SteamMatchmaking.LobbyList.WithSlotsAvailable(1).RequestAsync();

        foreach (var lobby in lobbies)
        {
            if (ID == lobby.Id)
            {
                await lobby.Join();
                return;
            }
        }
    }
    
    public void CopyID()
    {
        // A TextEditor is used to put the shown lobby id on the system clipboard through SelectAll
        // and then Copy.
        TextEditor textEditor = new TextEditor
        {
            text = LobbyIDText.text
        };
        
        textEditor.SelectAll();
        textEditor.Copy();
    }

    public void LeaveLobby()
    {
        // The stored lobby is cleared before CheckLobbyUI runs, so the main menu is shown again.
        LobbySaver.instance.currentLobby?.Leave();
        LobbySaver.instance.currentLobby = null;
        NetworkManager.Singleton.Shutdown();
        CheckLobbyUI();
    }

    public void StartGame()
    {
        // Only the host loads the scene, through Netcode's scene manager, which moves connected
        // clients to "GamePlay" too.
        if (NetworkManager.Singleton.IsHost)
        {
            NetworkManager.Singleton.SceneManager.LoadScene("GamePlay", LoadSceneMode.Single);
        }
    }

    private void CheckLobbyUI()
    {
        if (LobbySaver.instance.currentLobby.HasValue)
        {
            InLobbyMenu.SetActive(true);
            MainMenu.SetActive(false);
        }
        else
        {
            InLobbyMenu.SetActive(false);
            MainMenu.SetActive(true);
        }
    }
}
