// The game's jobs, through the example's game program.
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Reads the numbers of a "TYPE TEXT" message. Substring(2) drops a one-digit type and its
    /// space, so "2 0,5.00,0.00,-1.00,1" gives 0, 5, 0, -1, 1. The parse is invariant because the
    /// wire keeps a dot as the decimal mark.
    /// </summary>
    static float[] Numbers(string message)
    {
        return Array.ConvertAll(message.Substring(2).Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
    }

    [Fact]
    public void OnlyAnIdOf1To10CharsSignsInAndItIsRemembered()
    {
        string folder;
        using (App app = new App("game"))
        {
            // An 11-character ID must not sign in. The one-second pause gives a wrong scene change
            // time to print.
            app.Do("call StartP SignIn", "type Canvas/Image/EnterID 12345678901", "call StartP SignIn");
            Thread.Sleep(1000);
            Assert.False(app.Saw("scene 1"));
            app.Do("type Canvas/Image/EnterID g1", "call StartP SignIn");
            app.Wait("scene 1");
            folder = app.Folder;
        }
        // A second run in the same folder reads the first run's PlayerPrefs, so the ID field
        // starts filled.
        using (App again = new App("game", folder))
        {
            again.Wait("Canvas/Image/EnterID: g1");
        }
    }

    [Fact]
    public void OthersShowWhereTheyStandWithTheirNamesAndTheRoom()
    {
        using App app = App.Game("g2");
        using Peer peer = Peer.Game("p2");
        // With the two players in slots 0 and 1, the app holds the other slot: a peer in slot 1
        // leaves 0.
        int own = 1 - peer.Slot;
        app.Wait("Canvas/SHE/names/" + peer.Slot + ": [p2]");
        peer.Send(1, "t,3.00,0.00,4.00,90.00,0");
        app.Wait("GameObject/Play/" + peer.Slot + "/name: p2");
        Assert.Contains("position=(3.00, 0.00, 4.00) euler=(0.00, 90.00, 0.00)", app.Show("GameObject/Play/" + peer.Slot, "(3.00, 0.00, 4.00)"));
        // The objects for the app's own slot and the unused slot 2 stay inactive.
        Assert.Contains("active=False", app.Show("GameObject/Play/" + own));
        Assert.Contains("active=False", app.Show("GameObject/Play/2"));
    }

    [Fact]
    public void RoomsChangeByANumberFrom25001To49999OrAtRandom()
    {
        using App app = App.Game("g3");
        app.Do("click Canvas/She/She");
        // Only 30000 lies inside the range, so 25000 and 50000 must never print a RoomNumber line.
        foreach (string number in new[] { "25000", "50000", "30000" })
        {
            app.Do("type Canvas/SHE/sRoom/roomNumber " + number, "click Canvas/SHE/sRoom");
        }
        app.Wait("Canvas/RoomNumber: 30000");
        // Saw searches every printed line, not just those after the last Wait.
        Assert.False(app.Saw("RoomNumber: 25000") || app.Saw("RoomNumber: 50000"));
        app.Do("click Canvas/RandomRoom");
        app.Wait("Canvas/RoomNumber: 25001");
    }

    [Fact]
    public void ChatOf1To10CharsIsSentAndShowsWhole()
    {
        using App app = App.Game("g4");
        using Peer peer = Peer.Game("p4");
        // Only "ok" reaches the peer, as a type 8 message carrying the sender's slot before the
        // text.
        app.Do("type Canvas/Send/InputField 12345678901", "click Canvas/Send/OK", "type Canvas/Send/InputField ok", "click Canvas/Send/OK");
        Assert.Equal("8 " + (1 - peer.Slot) + ",ok", peer.Next("8 "));
        app.Wait("Canvas/Send/Text/0: g4：ok");
        peer.Send(8, "hi,you");
        // Text/0 holds the newest line, so the peer's reply pushes the app's line down to Text/1,
        // and the comma inside the reply stays.
        app.Wait("Canvas/Send/Text/1: g4：ok");
        app.Wait("Canvas/Send/Text/0: p4：hi,you");
    }

    [Fact]
    public void TheSelectedItemIsThrownExplodesOnEveryClientAndHits()
    {
        using App app = App.Game("g5");
        using Peer peer = Peer.Game("p5");
        app.Do("toggle Canvas/JN/5 on", "click Canvas/KO");
        Thread.Sleep(1200);
        app.Do("toggle Canvas/JN/5 off", "toggle Canvas/JN/1 on", "click Canvas/KO");
        app.Wait("Canvas/JN/1t: 4");
        string boom = peer.Next("2 ");
        float[] at = Numbers(boom);
        // The explosion reads slot, x, y, z, item: thrown from the app's slot, with item 1 as
        // selected and x near 5.
        Assert.Equal(new float[] { 1 - peer.Slot, 1 }, new[] { at[0], at[4] });
        Assert.InRange(at[1], 4.5f, 5.5f);
        Assert.Contains("position=(" + boom.Split(',')[1] + ", ", app.Show("GameObject/B1(Clone)", "position"));
        // A peer's explosion has four fields, x, y, z and item, as the B0(Clone) below shows. This
        // hit costs one life icon.
        peer.Send(2, "1.00,0.00,2.00,3");
        app.Wait("Canvas/love/love1 hidden");
        app.Wait("Canvas/F/atkName: p5");
    }

    [Fact]
    public void TheThirdHitKillsAndTheCountdownRevives()
    {
        using App app = App.Game("g6");
        using Peer peer = Peer.Game("p6");
        int own = 1 - peer.Slot;
        for (int i = 0; i < 3; i++)
        {
            // Three hits at the origin kill. The app then sends type 4 with the peer's slot first
            // and its own second.
            peer.Send(2, "0.00,0.00,0.00,0");
        }
        app.Wait("Canvas/F shown");
        Assert.Equal("4 " + peer.Slot + "," + own, peer.Next("4 "));
        peer.Send(1, "t,0,0,0,0,0");
        // The state reply splits on '=' and '/' so that piece own+1 is the app's. Its last field
        // turns to 4 after the death.
        Assert.EndsWith(",4", peer.Next("1 ").Split('=', '/')[own + 1]);
        app.Wait("Canvas/JN/");
        // This countdown line can take far longer than the default five seconds to appear, so the
        // wait allows 25.
        app.Wait("Canvas/F/60: 10", 25);
        app.Wait("Canvas/love/love1 shown");
        app.Wait("Canvas/F hidden");
    }

    [Fact]
    public void AKillShowsItsNotice()
    {
        using App app = App.Game("g7");
        using Peer peer = Peer.Game("p7");
        peer.Send(4, (1 - peer.Slot).ToString());
        app.Wait("Canvas/FD: g7 放倒(Killed) p7");
    }

    [Fact]
    public void ADragTurnsThePlayerTiltsTheCameraAndAimsTheThrow()
    {
        using App app = App.Game("g8");
        using Peer peer = Peer.Game("p8");
        // A drag of 90 and 10 turns the body's yaw by 90 and tilts only its child by 10.
        app.Do("drag Canvas/RightUI 90 10");
        Assert.Contains("euler=(0.00, 90.00, 0.00)", app.Show("GameObject/peoplo"));
        Assert.Contains("euler=(10.00, 0.00, 0.00)", app.Show("GameObject/peoplo/GameObject"));
        Thread.Sleep(1200);
        peer.Send(1, "t,0,0,0,0,0");
        // 2 - Slot equals own + 1, the app's piece, and its fifth field carries the yaw.
        Assert.Equal("t,0.00,0.00,0.00,90.00,0", peer.Next("1 ").Split('=', '/')[2 - peer.Slot]);
        app.Do("click Canvas/KO");
        float[] at = Numbers(peer.Next("2 "));
        // The turned throw keeps x near 0 and sends z to between -6 and -4.5, unlike the x near 5
        // of the unturned throw.
        Assert.InRange(at[1], -0.5f, 0.5f);
        Assert.InRange(at[3], -6f, -4.5f);
    }

    [Fact]
    public void SoundNamesPanelHealAndGuard()
    {
        using App app = App.Game("g9");
        using Peer peer = Peer.Game("p9");
        app.Do("click Canvas/yin");
        Assert.Contains("mute=True", app.Show("map/GameController"));
        app.Do("click Canvas/She/She");
        app.Wait("Canvas/SHE shown");
        app.Do("click Canvas/She/She");
        app.Wait("Canvas/SHE hidden");
        app.Do("call GameObject/peoplo FYG");
        // FYG prints false. The first hit after it prints true and leaves the life icon showing.
        app.Wait("false");
        peer.Send(2, "0.00,0.00,0.00,0");
        app.Wait("true");
        // The mute set by the sound button carries over to the effect spawned for the hit.
        Assert.Contains("mute=True", app.Show("GameObject/B0(Clone)"));
        Assert.Contains("active=True", app.Show("Canvas/love/love1"));
        peer.Send(2, "0.00,0.00,0.00,0");
        app.Wait("Canvas/love/love1 hidden");
        app.Do("call GameObject/peoplo HFG");
        app.Wait("Canvas/love/love1 shown");
    }

    [Fact]
    public void AServerThatGoesAwayBringsTheReconnectPanelThenSignIn()
    {
        using TcpListener server = Gone.Listen(20202, 15, 15);
        using App app = new App("game", null, "127.0.0.2");
        app.Do("type Canvas/Image/EnterID g10", "call StartP SignIn");
        app.Wait("scene 1");
        app.Wait("Canvas/reconnect shown", 8);
        app.Do("click Canvas/reconnect");
        app.Wait("scene 0");
    }

    [Fact]
    public void AdsShowAndAClosedAdRefillsTheBagAndShortensTheCountdown()
    {
        using App app = App.Game("g11");
        app.Wait("ad: AD_TYPE_BANNER");
        app.Do("call GameObject/peoplo JL");
        app.Wait("ad: AD_TYPE_OFFERWALL");
        app.Wait("Canvas/JN/");
        app.Wait("Canvas/F/60: 2");
        app.Do("click Canvas/RandomRoom");
        app.Wait("ad: AD_TYPE_INTERSTITIAL");
    }
}
