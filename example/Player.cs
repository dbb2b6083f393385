// The start: plays Unity's part, building the scenes and running a frame a line.
using System;
using System.Linq;
using System.Reflection;
using Netcode.Transports.Facepunch;
using Steamworks;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;

SteamClient.User = new Friend("You");
MainMenuScene scene = null;
var shown = 0;
var status = "";
SceneManager.sceneLoaded = name =>
{
    Console.WriteLine("loaded " + name);
    if (name == "MainMenu")
    {
        scene = new MainMenuScene();
    }
};
var bootstrap = new GameObject();
var network = bootstrap.AddComponent<NetworkManager>();
var transport = bootstrap.AddComponent<FacepunchTransport>();
bootstrap.AddComponent<LobbySaver>();
bootstrap.AddComponent<SceneLoaderManager>();
MonoBehaviour.RunFrame(KeyCode.None);
MonoBehaviour.RunFrame(KeyCode.None);
for (var line = ""; line != null; line = Console.ReadLine())
{
    var words = line.Split(' ', 3);
    var friend = new Friend(words[0]);
    switch (words.Length > 1 ? words[1] : line)
    {
        case "hosts":
            Console.WriteLine(line + " lobby " + SteamMatchmaking.CreateLobby(friend, 4).Id);
            break;
        case "joins":
            LobbySaver.instance.currentLobby?.Join(friend);
            break;
        case "says":
            LobbySaver.instance.currentLobby?.SendChatString(friend, words[^1]);
            break;
        case "invites":
            SteamFriends.AcceptInvite(friend);
            break;
        case "StartHost" or "JoinGameWithID" or "CopyID" or "LeaveLobby" or "StartGame":
            typeof(SteamManager).GetMethod(line).Invoke(scene.SteamManager, null);
            break;
        case not "Return":
            (scene.MessageContent.gameObject.activeSelf ? scene.MessageContent : scene.LobbyIDInputField).text = line;
            break;
    }
    MonoBehaviour.RunFrame(line == "Return" ? KeyCode.Return : KeyCode.None);
    var screen = (scene.MainMenu.activeSelf ? "main menu" : "lobby " + scene.LobbyIDText.text)
        + (network.IsHost ? ", host" : network.IsClient ? ", client of " + transport.targetSteamId : "")
        + (GUIUtility.systemCopyBuffer == null ? "" : ", copied " + GUIUtility.systemCopyBuffer);
    Console.Write(string.Concat(scene.MessagesContainer.transform.Skip(shown).Select(message => message.GetComponent<TextMeshProUGUI>().text + "\n"))
        + (screen == status ? "" : (status = screen) + "\n"));
    shown = scene.MessagesContainer.transform.Count;
}

class MainMenuScene
{
    // Unity's scene loading sets the scripts' serialized fields by name.
    public GameObject MainMenu = new(), InLobbyMenu = new(), MessagesContainer = new(), MessageTemplate = new GameObject().AddComponent<TextMeshProUGUI>().gameObject;
    public TMP_InputField LobbyIDInputField = new GameObject().AddComponent<TMP_InputField>(), MessageContent = new GameObject().AddComponent<TMP_InputField>();
    public TextMeshProUGUI LobbyIDText = new GameObject().AddComponent<TextMeshProUGUI>();
    public SteamManager SteamManager = new GameObject().AddComponent<SteamManager>();

    public MainMenuScene()
    {
        MessageContent.gameObject.SetActive(false);
        foreach (var script in new MonoBehaviour[] { SteamManager, new GameObject().AddComponent<ChatManager>() })
        {
            foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(field => field.IsDefined(typeof(SerializeField))))
            {
                field.SetValue(script, GetType().GetField(field.Name).GetValue(this));
            }
        }
    }
}
