// Stand-in for Steam (Facepunch.Steamworks).
global using SteamId = System.UInt64;
using Steamworks.Data;

namespace Steamworks
{
    /// <summary>
    /// Imitates Steam in memory: lobbies live in a list with ids counting up from 1, and a friend's
    /// id is a hash of its name, unlike the ids Steam assigns.
    /// </summary>
    public enum Result { OK }

    public record struct Friend(string Name)
    {
        public SteamId Id => (uint)Name.GetHashCode();
    }

    public static class SteamClient
    {
        public static Friend User;
        public static SteamId SteamId => User.Id;
    }

    public static class SteamFriends
    {
        public static Action<Lobby, SteamId> OnGameLobbyJoinRequested;

        public static void AcceptInvite(Friend friend) => SteamMatchmaking.Lobbies.FindAll(lobby => lobby.Owner == friend).TakeLast(1).ToList().ForEach(lobby => OnGameLobbyJoinRequested(lobby, friend.Id));
    }

    public static class SteamMatchmaking
    {
        public static Action<Lobby> OnLobbyEntered;
        public static Action<Result, Lobby> OnLobbyCreated;
        public static Action<Lobby, Friend> OnLobbyMemberJoined;
        public static Action<Lobby, Friend, string> OnChatMessage;
        internal static List<Lobby> Lobbies = [];

        public static LobbyQuery LobbyList => new(0);

        public static async Task<Lobby?> CreateLobbyAsync(int maxMembers) => CreateLobby(SteamClient.User, maxMembers);

        public static Lobby CreateLobby(Friend owner, int maxMembers)
        {
            var lobby = new Lobby((SteamId)Lobbies.Count + 1, owner, maxMembers, [owner]);
            Lobbies.Add(lobby);
            if (owner == SteamClient.User)
            {
                OnLobbyCreated(Result.OK, lobby);
                OnLobbyEntered(lobby);
            }
            return lobby;
        }
    }
}

namespace Steamworks.Data
{
    public record LobbyQuery(int Slots)
    {
        public LobbyQuery WithSlotsAvailable(int minSlots) => new(minSlots);

        public async Task<Lobby[]> RequestAsync() => SteamMatchmaking.Lobbies.Where(lobby => lobby.MaxMembers - lobby.Members.Count >= Slots).ToArray();
    }

    public record struct Lobby(SteamId Id, Friend Owner, int MaxMembers, List<Friend> Members)
    {
        public async Task Join()
        {
            Members.Add(SteamClient.User);
            SteamMatchmaking.OnLobbyEntered(this);
        }

        public void Join(Friend friend)
        {
            Members.Add(friend);
            SteamMatchmaking.OnLobbyMemberJoined(this, friend);
        }

        /// <summary>
        /// Both setters do nothing here, while in Facepunch.Steamworks they change the lobby's type
        /// and whether it can be joined.
        /// </summary>
        public void SetPublic() { }

        public void SetJoinable(bool joinable) { }

        public bool IsOwnedBy(SteamId id) => Owner.Id == id;

        public void SendChatString(string message, Friend? sender = null) => SteamMatchmaking.OnChatMessage(this, sender ?? SteamClient.User, message);

        public void Leave() => Members.Remove(SteamClient.User);
    }
}
