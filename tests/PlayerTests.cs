using System;
using System.IO;
using System.Runtime.Loader;
using Steamworks;
using Xunit;

public class PlayerTests
{
    private static string Run(string lines)
    {
        var screen = new StringWriter();
        Console.SetIn(new StringReader(lines));
        Console.SetOut(screen);
        new AssemblyLoadContext(null).LoadFromAssemblyPath(typeof(SteamManager).Assembly.Location).EntryPoint.Invoke(null, [null]);
        return screen.ToString();
    }

    // The rejoin finds the full lobby once the user has left it.
    [Fact]
    public void HostChatCopyStartGameAndLeave()
    {
        Assert.Equal("loaded MainMenu\nmain menu\nYou created a lobby \nYou entered the lobby\nlobby 1, host\nYou: hi\nAnn Joined the lobby \nAnn: yo\n"
            + "Bob Joined the lobby \nCy Joined the lobby \nlobby 1, host, copied 1\nloaded GamePlay\nYou entered the lobby\n",
            Run("StartHost\nReturn\nReturn\nReturn\nhi\nReturn\nAnn joins\nAnn says yo\nBob joins\nCy joins\nCopyID\nStartGame\nLeaveLobby\n1\nJoinGameWithID"));
    }

    [Fact]
    public void JoinByIdOrInvite()
    {
        Assert.Equal($"loaded MainMenu\nmain menu\nBob hosts lobby 1\nYou entered the lobby\nlobby 1, client of {new Friend("Bob").Id}\n"
            + $"Cy hosts lobby 2\nYou entered the lobby\nlobby 2, client of {new Friend("Cy").Id}\n",
            Run("Bob hosts\nx\nJoinGameWithID\n1\nJoinGameWithID\nStartGame\nCy hosts\nCy invites"));
    }
}
