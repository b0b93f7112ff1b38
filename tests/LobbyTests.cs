// The lobby's jobs, through the example's lobby program.
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void TheAnnouncementShowsAtStart()
    {
        using App app = new App("lobby");
        app.Wait("Canvas/Announcement: " + StandIn.Announcement);
    }

    [Fact]
    public void RegisterChecksItsFieldsAndShowsTheServersAnswer()
    {
        using App app = new App("lobby");
        // With every field empty, the ID error shows.
        app.Do("call PlayStart RegisterOn", "call PlayStart ZhuCeOn");
        app.Wait("Canvas/Register/ID1 shown");
        app.Do("type Canvas/Register/ID l2", "type Canvas/Register/PW a", "type Canvas/Register/CPW b", "call PlayStart ZhuCeOn");
        Assert.Contains("active=True", app.Show("Canvas/Register/PW1"));
        // An 8-character name is refused, so no OK appears within half a second.
        app.Do("type Canvas/Register/CPW a", "type Canvas/Register/Name 12345678", "call PlayStart ZhuCeOn");
        Thread.Sleep(500);
        Assert.False(app.Saw("Canvas/Register/OK shown"));
        app.Do("type Canvas/Register/Name n2", "call PlayStart ZhuCeOn");
        app.Wait("Canvas/Register/OK shown");
        // Registering l2 again shows the ID error, and a new ID with the taken name n2 shows the
        // name error.
        app.Do("call PlayStart ZhuCeOn");
        app.Wait("Canvas/Register/ID1 shown");
        app.Do("type Canvas/Register/ID l2b", "call PlayStart ZhuCeOn");
        app.Wait("Canvas/Register/Name1 shown");
    }

    [Fact]
    public void SignInSendsOnlyLettersAndDigitsAndRemembersThePassword()
    {
        // Both accounts get the password pw. Since l-3 exists, its refusal below comes from the
        // hyphen alone.
        new Peer(20201).Register("l3", "n3").Register("l-3", "n3b").Dispose();
        string folder;
        using (App app = new App("lobby"))
        {
            app.Do("type Canvas/EnterID l-3", "type Canvas/EnterPW pw", "call PlayStart SignIn");
            Thread.Sleep(500);
            Assert.False(app.Saw("scene 1"));
            app.Do("type Canvas/EnterID l3", "type Canvas/EnterPW bad", "call PlayStart SignIn");
            app.Wait("Canvas/error1 shown");
            // With Learn on, the password is kept in PlayerPrefs, and the second run fills it in.
            app.Do("type Canvas/EnterPW pw", "toggle Canvas/Learn on", "call PlayStart learn", "call PlayStart SignIn");
            app.Wait("scene 1");
            folder = app.Folder;
        }
        using (App again = new App("lobby", folder))
        {
            again.Wait("Canvas/EnterPW: pw");
        }
    }

    [Fact]
    public void TheNewestChatLineIsOnTop()
    {
        using App app = App.Lobby("l4", "n4");
        app.Do("type Canvas/FaYan/IF one", "call Canvas/FaYan OK");
        app.Wait("Canvas/FaYan/A: n4: one");
        app.Do("type Canvas/FaYan/IF two", "call Canvas/FaYan OK");
        // The second line takes A and moves the first down to B.
        app.Wait("Canvas/FaYan/B: n4: one");
        app.Wait("Canvas/FaYan/A: n4: two");
    }

    [Fact]
    public void TheLobbyGoesOnWhenItsServerGoesAway()
    {
        using TcpListener server = Gone.Listen(20201, 5, 6);
        using App app = new App("lobby", null, "127.0.0.2");
        app.Do("type Canvas/EnterID l4b", "type Canvas/EnterPW pw", "call PlayStart SignIn");
        app.Wait("scene 1");
        Thread.Sleep(1000);
        app.Do("show Canvas");
        app.Wait("Canvas active=True");
    }

    [Fact]
    public void RoomsShowTheirNamesAndRandomRoomsWaitHalfASecond()
    {
        using App app = App.Lobby("l5", "n5");
        using Peer peer = new Peer(20201).Register("l5p", "n5p");
        // Type 5 signs the peer in as l5p.
        peer.Send(5, "l5p,pw");
        app.Do("call Canvas NewRoom");
        app.Wait("Canvas/Room/A/Name: n5");
        peer.Send(13, string.Empty);
        app.Wait("Canvas/Room/B/Name: n5p");
        app.Do("call Canvas OutRoom");
        app.Wait("Canvas/Room hidden");
        // Leaving empties the first field of the type-9 room list sent to the peer, which keeps
        // n5p in the second.
        Assert.Equal("9 ,n5p,,,,,,", peer.Next("9 "));
        app.Do("call Canvas EarlyRendomRoom", "call Canvas NewRendomRoom");
        Assert.Equal("9 n5,n5p,,,,,,", peer.Next("9 "));
        // The two random-room calls yield one list update and no second one within a second.
        Assert.Null(peer.Next("9 ", 1));
        app.Wait("Canvas/Room shown");
    }
}
