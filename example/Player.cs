// The start: plays Unity's part, a frame a line.
using System.Reflection;
using Netcode.Transports.Facepunch;
using Steamworks;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;

// Drives the game's scripts from the console: each input line becomes a simulated Steam event, a
// button call or typed text, then one frame runs and new chat messages plus any changed status are
// printed. The scene is built on the first scene load and read on the loop's first pass, so that
// load must happen within the two startup frames.
SteamClient.User = new Friend("You");
MainMenuScene scene = null;
var shown = 0;
var status = "";
SceneManager.sceneLoaded = name =>
{
    Console.WriteLine("loaded " + name);
    scene ??= new MainMenuScene();
};
var bootstrap = new GameObject();
var network = bootstrap.AddComponent<NetworkManager>();
var transport = bootstrap.AddComponent<FacepunchTransport>();
bootstrap.AddComponent<LobbySaver>();
bootstrap.AddComponent<SceneLoaderManager>();
MonoBehaviour.RunFrame();
MonoBehaviour.RunFrame();
// The first pass runs with an empty line, which is typed as empty text, so the starting status is
// printed before any input is read.
for (var line = ""; line != null; line = Console.ReadLine())
{
    // The line splits into at most three parts, so chat text keeps its spaces: "Ann says yo there"
    // gives the text "yo there".
    switch (line.Split(' ', 3))
    {
        case [var name, "hosts"]:
            Console.WriteLine(line + " lobby " + SteamMatchmaking.CreateLobby(new Friend(name), 2).Id);
            break;
        case [var name, "joins"]:
            LobbySaver.instance.currentLobby?.Join(new Friend(name));
            break;
        case [var name, "says", var text]:
            LobbySaver.instance.currentLobby?.SendChatString(text, new Friend(name));
            break;
        case [var name, "invites"]:
            SteamFriends.AcceptInvite(new Friend(name));
            break;
        case ["StartHost" or "JoinGameWithID" or "CopyID" or "LeaveLobby" or "StartGame"]:
            typeof(SteamManager).GetMethod(line).Invoke(scene.SteamManager, null);
            break;
        // Any other line, even an unmatched two-word one, goes to the message field when it is
        // shown, and otherwise to the lobby ID field.
        case not ["Return"]:
            (scene.MessageContent.gameObject.activeSelf ? scene.MessageContent : scene.LobbyIDInputField).text = line;
            break;
    }
    MonoBehaviour.RunFrame(line == "Return" ? KeyCode.Return : KeyCode.None);
    var screen = (scene.InLobbyMenu.activeSelf ? "lobby " + scene.LobbyIDText.text : "main menu")
        + (network.IsHost ? ", host" : network.IsClient ? ", client of " + transport.targetSteamId : "")
        + (GUIUtility.systemCopyBuffer is { } copied ? ", copied " + copied : "");
    // Prints only the messages added since the last frame, then the status, but only when it
    // differs from the last one printed.
    Console.Write(string.Concat(scene.MessagesContainer.transform.Skip(shown).Select(message => message.GetComponent<TextMeshProUGUI>().text + "\n"))
        + (screen == status ? "" : (status = screen) + "\n"));
    shown = scene.MessagesContainer.transform.Count;
}

class MainMenuScene
{
    // Set by name, as Unity does.
    public GameObject MainMenu = new(), InLobbyMenu = new(), MessagesContainer = new(), MessageTemplate = Add<TextMeshProUGUI>().gameObject;
    public TMP_InputField LobbyIDInputField = Add<TMP_InputField>(), MessageContent = Add<TMP_InputField>();
    public TextMeshProUGUI LobbyIDText = Add<TextMeshProUGUI>();
    public SteamManager SteamManager = Add<SteamManager>();

    public MainMenuScene()
    {
        MessageContent.gameObject.SetActive(false);
        foreach (var script in new MonoBehaviour[] { SteamManager, Add<ChatManager>() })
        {
            foreach (var field in GetType().GetFields())
            {
                // Copies each public field into a private field of the same name on the script,
                // and skips names the script lacks.
                script.GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(script, field.GetValue(this));
            }
        }
    }

    private static T Add<T>() where T : MonoBehaviour, new() => new GameObject().AddComponent<T>();
}
