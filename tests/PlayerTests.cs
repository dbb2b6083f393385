/*
 * These xUnit tests run the console program on scripted input and compare its whole output. Run
 * reloads the program's assembly in a fresh load context, so static state such as the lobby list
 * and the behaviour registry starts empty for each test.
 */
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
        // EntryPoint is the top-level program, and it returns once the reader runs out of lines,
        // since ReadLine then gives null.
        new AssemblyLoadContext(null).LoadFromAssemblyPath(typeof(SteamManager).Assembly.Location).EntryPoint.Invoke(null, [null]);
        return screen.ToString();
    }

    [Fact]
    public void HostChatCopyAndStartGame()
    {
        Assert.Equal("loaded MainMenu\nmain menu\nYou created a lobby \nYou entered the lobby\nlobby 1, host\nYou: hi\nAnn Joined the lobby \nAnn: yo\n"
            + "lobby 1, host, copied 1\nloaded GamePlay\n",
            Run("StartHost\nReturn\nReturn\nReturn\nhi\nReturn\nx\nReturn\nReturn\nAnn joins\nAnn says yo\nCopyID\nStartGame"));
    }

    // Cy's lobby is full until the user leaves.
    [Fact]
    public void JoinByIdLeaveAndJoinByInvite()
    {
        Assert.Equal($"loaded MainMenu\nmain menu\nBob hosts lobby 1\nCy hosts lobby 2\nYou entered the lobby\nlobby 2, client of {new Friend("Cy").Id}\nmain menu\n"
            + $"You entered the lobby\nlobby 2, client of {new Friend("Cy").Id}\nYou entered the lobby\nlobby 1, client of {new Friend("Bob").Id}\n",
            Run("Bob hosts\nCy hosts\nx\nJoinGameWithID\n2\nJoinGameWithID\nStartGame\nLeaveLobby\nJoinGameWithID\nBob invites"));
    }
}
