/*
 * Shows a lobby chat log in the UI. Steam matchmaking events (lobby entered, lobby created, member
 * joined, chat message) each add a text line by cloning a template under a container. Pressing
 * Return toggles an input field whose text is sent to the lobby stored in LobbySaver. Handlers are
 * added in OnEnable and removed in OnDisable, so events raised while the object is disabled add no
 * lines.
 */
using Steamworks;
using Steamworks.Data;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ChatManager : MonoBehaviour
{
    [SerializeField] private TMP_InputField MessageContent;
    [SerializeField] private GameObject MessagesContainer;
    [SerializeField] private GameObject MessageTemplate;

    private void OnEnable()
    {
        SteamMatchmaking.OnLobbyEntered += LobbyEntered;
        SteamMatchmaking.OnLobbyCreated += LobbyCreated;
        SteamMatchmaking.OnLobbyMemberJoined += LobbyMemberJoined;
        SteamMatchmaking.OnChatMessage += ChatMessageReceived;
    }

    private void LobbyMemberJoined(Lobby lobby, Friend friend)
    {
        AddMessageToBox(friend.Name + " Joined the lobby ");
    }

    private void LobbyCreated(Result result, Lobby lobby)
    {
        AddMessageToBox("You created a lobby ");
    }

    private void OnDisable()
    {
        SteamMatchmaking.OnLobbyEntered -= LobbyEntered;
        SteamMatchmaking.OnLobbyCreated -= LobbyCreated;
        SteamMatchmaking.OnLobbyMemberJoined -= LobbyMemberJoined;
        SteamMatchmaking.OnChatMessage -= ChatMessageReceived;
    }

    private void ChatMessageReceived(Lobby lobby, Friend friend, string message)
    {
        AddMessageToBox(friend.Name+": "+message);
    }

    private void LobbyEntered(Lobby lobby)
    {
        AddMessageToBox("You entered the lobby");
    }

    void Start()
    {
        // Clears only the template's own text. Each clone has its text set right after Instantiate
        // in AddMessageToBox.
        MessageTemplate.GetComponent<TextMeshProUGUI>().text = "";
    }

    void Update()
    {
        // Return works as a toggle. One press shows and focuses the field. The next press sends
        // any non-empty text, clears it, hides the field and drops UI focus.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (MessageContent.gameObject.activeSelf)
            {
                if (!string.IsNullOrEmpty(MessageContent.text))
                {
                    // With no stored lobby the null-conditional skips the send, but the field is
                    // still cleared.
                    LobbySaver.instance.currentLobby?.SendChatString(MessageContent.text);
                    MessageContent.text = "";
                }
                MessageContent.gameObject.SetActive(false);
                EventSystem.current.SetSelectedGameObject(null);
            }
            else
            {
                MessageContent.gameObject.SetActive(true);
                EventSystem.current.SetSelectedGameObject(MessageContent.gameObject);
            }
        }
    }

    private void AddMessageToBox(string message)
    {
        // Each call adds one clone and none are removed here, so the container gains a child for
        // every event.
        Instantiate(MessageTemplate,MessagesContainer.transform).GetComponent<TextMeshProUGUI>().text = message;
    }
}
