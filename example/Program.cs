// The host's part of the two programs, in place of the Unity player: their scenes, with only the
// objects that carry scripts and inspector links, and the start.
//   dotnet run --project example -- game|lobby [ADDRESS]
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Main(string[] args)
    {
        // Any first argument other than game or lobby, or none at all, prints the usage and starts
        // nothing.
        if (args.Length == 0 || (args[0] != "game" && args[0] != "lobby"))
        {
            Console.WriteLine("usage: example game|lobby [ADDRESS]");
            return;
        }
        // The address goes into the Server preference before Engine.Run loads any scene. Without a
        // second argument it is 127.0.0.1.
        PlayerPrefs.SetString("Server", args.Length > 1 ? args[1] : "127.0.0.1");
        if (args[0] == "game")
        {
            // Each mode registers builders for scenes 0 and 1, the numbers that LoadScene picks
            // between. In the game, scene 0 holds only the StartP script.
            Engine.Scenes[0] = () => Add<StartP>("StartP");
            Engine.Scenes[1] = GameRoom;
        }
        else
        {
            Engine.Scenes[0] = LobbyStart;
            Engine.Scenes[1] = Lobby;
        }
        Engine.Run();
    }

    /// <summary>
    /// Attaches a new T to the object found at path and returns it, so the caller can set its
    /// links.
    /// </summary>
    static T Add<T>(string path) where T : Component, new()
    {
        return GameObject.Find(path).AddComponent<T>();
    }

    /// <summary>
    /// Deactivates the object at path and returns it, for links to objects that start hidden.
    /// </summary>
    static GameObject Hidden(string path)
    {
        GameObject g = GameObject.Find(path);
        g.SetActive(false);
        return g;
    }

    static T Get<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    static void GameRoom()
    {
        // Play and move share this object, and other scripts reach Play through this same path.
        Play play = Add<Play>("GameObject/peoplo");
        Add<move>("GameObject/peoplo");
        // Fills eight entries each of play.Z and play.B. Each Z object gets a Rigidbody, so the
        // frame loop makes it fall, and each B object gets an explosion script.
        for (int i = 0; i < 8; i++)
        {
            play.Z[i] = new GameObject("Z" + i);
            play.Z[i].AddComponent<Z>();
            play.Z[i].AddComponent<Rigidbody>();
            play.B[i] = new GameObject("B" + i);
            play.B[i].AddComponent<exampleExplosionEffect>();
        }
        Add<She>("Canvas/She/She");
        Add<Liao>("Canvas/Send/OK");
        Add<Killed>("Canvas/FD");
        Add<RightKO>("Canvas/KO");
        Add<RightUI>("Canvas/RightUI");
        Add<sRoom>("Canvas/SHE/sRoom");
        Add<yin>("Canvas/yin");
        Add<RandomRoom>("Canvas/RandomRoom");
        Add<RoomNumber>("Canvas/RoomNumber");
        Add<reconnect>("Canvas/reconnect");
        // The reconnect object gets its script while it is still active, then is hidden and linked
        // to play.reconnect.
        play.reconnect = Hidden("Canvas/reconnect");
    }

    static void LobbyStart()
    {
        // YES and NO are not hidden themselves, but they sit inside the Register panel, which is.
        PlayStart start = Add<PlayStart>("PlayStart");
        start.Register = Hidden("Canvas/Register");
        start.Learn = Get<Toggle>("Canvas/Learn");
        start.EnterID = Get<InputField>("Canvas/EnterID");
        start.EnterPW = Get<InputField>("Canvas/EnterPW");
        start.error1 = Hidden("Canvas/error1");
        start.ID = Get<InputField>("Canvas/Register/ID");
        start.PW = Get<InputField>("Canvas/Register/PW");
        start.CPW = Get<InputField>("Canvas/Register/CPW");
        start.Name = Get<InputField>("Canvas/Register/Name");
        start.ID1 = Hidden("Canvas/Register/ID1");
        start.PW1 = Hidden("Canvas/Register/PW1");
        start.Name1 = Hidden("Canvas/Register/Name1");
        start.YES = GameObject.Find("Canvas/Register/YES");
        start.NO = GameObject.Find("Canvas/Register/NO");
        start.OK = Hidden("Canvas/Register/OK");
        start.OKon = Hidden("Canvas/Register/OKon");
        start.AnnouncementText = Get<Text>("Canvas/Announcement");
    }

    static void Lobby()
    {
        Parlor parlor = Add<Parlor>("Canvas");
        Send send = Add<Send>("Canvas/FaYan");
        send.IF = Get<InputField>("Canvas/FaYan/IF");
        // Sets Send's public Text fields A through Q (seventeen fields) by name through
        // reflection. For example, letter C gets the Text at Canvas/FaYan/C.
        foreach (char line in "ABCDEFGHIJKLMNOPQ")
        {
            typeof(Send).GetField(line.ToString()).SetValue(send, Get<Text>("Canvas/FaYan/" + line));
        }
        send.Canvas = parlor.gameObject;
        parlor.FaYan = send.gameObject;
        // As with reconnect, the script is added before its object is hidden and linked to
        // parlor.room.
        Add<Room>("Canvas/Room");
        parlor.room = Hidden("Canvas/Room");
    }
}
