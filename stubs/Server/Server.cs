// Stand-in for the game's server (not the server itself): the lobby on 127.0.0.1:20201 and the game
// on 127.0.0.1:20202, in memory. A message is one type byte, then UTF-8 text.
//   dotnet run --project stubs/Server [ANNOUNCEMENT]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class Server
{
    class Client
    {
        public Socket socket;
        public readonly BlockingCollection<byte[]> outgoing = new BlockingCollection<byte[]>();
        /// <summary>
        /// The game: the ID it signed in with. The lobby: its account's name, once signed in.
        /// </summary>
        public string name = string.Empty;
        public string pose = "t,0,0,0,0,0";
        public Room room;

        public void Send(byte type, string text)
        {
            outgoing.Add(new[] { type }.Concat(Encoding.UTF8.GetBytes(text)).ToArray());
        }
    }

    /// <summary>
    /// A game room (20 slots, numbered from 25001) or a lobby room (8 seats, number 0).
    /// </summary>
    class Room
    {
        public int number;
        public Client[] seats;
    }

    static readonly object gate = new object();
    static readonly List<Room> gameRooms = new List<Room>();
    static readonly List<Room> lobbyRooms = new List<Room>();
    static readonly List<Client> signedIn = new List<Client>();
    static readonly Dictionary<string, string[]> accounts = new Dictionary<string, string[]>();
    static readonly System.Random random = new System.Random();
    static string announcement;

    static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Welcome");
        Console.WriteLine("server stand-in: lobby on 127.0.0.1:20201, game on 127.0.0.1:20202");
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Start(string text)
    {
        announcement = text;
        Listen(20201, Lobby);
        Listen(20202, Game);
    }

    static void Listen(int port, Action<Client, byte, string> handle)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Run(() =>
        {
            while (true)
            {
                Client client = new Client { socket = listener.AcceptSocket() };
                client.socket.NoDelay = true;
                Run(() => Write(client));
                Run(() => Read(client, handle));
            }
        });
    }

    static void Run(ThreadStart work)
    {
        new Thread(work) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Each message is written on its own, 20 ms after the one before, so that each Receive of a
    /// client reads one whole message.
    /// </summary>
    static void Write(Client client)
    {
        try
        {
            foreach (byte[] message in client.outgoing.GetConsumingEnumerable())
            {
                client.socket.Send(message);
                Thread.Sleep(20);
            }
        }
        catch (Exception)
        {
        }
    }

    static void Read(Client client, Action<Client, byte, string> handle)
    {
        byte[] data = new byte[10000];
        try
        {
            int length;
            while ((length = client.socket.Receive(data)) > 0)
            {
                // Messages sent close together may come in one read: a type byte below 32 starts each.
                for (int start = 0, end = 1; end <= length; end++)
                {
                    if (end == length || data[end] < 32)
                    {
                        string text = Encoding.UTF8.GetString(data, start + 1, end - start - 1);
                        lock (gate)
                        {
                            try
                            {
                                handle(client, data[start], text);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("message " + data[start] + " " + text + " left out: " + e.Message);
                            }
                        }
                        start = end;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        lock (gate)
        {
            Leave(client);
            signedIn.Remove(client);
            client.outgoing.CompleteAdding();
        }
        client.socket.Close();
    }

    static void Game(Client client, byte type, string text)
    {
        Room room = client.room;
        int slot = room == null ? -1 : Array.IndexOf(room.seats, client);
        switch (type)
        {
            case 15:
                client.name = text;
                client.Send(15, string.Empty);
                break;
            case 7:
                client.Send(7, string.Empty);
                break;
            case 0:
            case 9:
                GameJoin(client, type == 0 ? 0 : int.Parse(text));
                break;
            case 1:
                client.pose = text;
                if (room != null)
                {
                    client.Send(1, slot + "=" + string.Join("/", room.seats.Select(c => c == null ? "f" : c.pose)));
                }
                break;
            case 8:
            case 2:
                ToRoom(room, type, slot + "," + text);
                break;
            case 4:
                ToRoom(room, 4, text + "," + slot);
                break;
        }
    }

    /// <summary>
    /// Leaves its room and sits in the lowest free slot of room number, or of the first room with a
    /// free slot for number 0. Where there is none, a new room takes that number, or for 0 the
    /// lowest free number from 25001.
    /// </summary>
    static void GameJoin(Client client, int number)
    {
        Leave(client);
        Room room = gameRooms.FirstOrDefault(r => number == 0 ? r.seats.Contains(null) : r.number == number);
        if (room == null)
        {
            room = new Room { number = number == 0 ? 25001 : number, seats = new Client[20] };
            while (gameRooms.Any(r => r.number == room.number))
            {
                room.number++;
            }
            gameRooms.Add(room);
            gameRooms.Sort((a, b) => a.number - b.number);
        }
        if (Sit(client, room))
        {
            Names(room);
        }
    }

    static void Lobby(Client client, byte type, string text)
    {
        string[] fields = text.Split(',');
        switch (type)
        {
            case 0:
                client.Send(0, announcement);
                break;
            case 100:
                client.Send(100, string.Empty);
                break;
            case 1:
                if (accounts.ContainsKey(fields[0]))
                {
                    client.Send(2, string.Empty);
                }
                else if (accounts.Values.Any(a => a[1] == fields[2]))
                {
                    client.Send(3, string.Empty);
                }
                else
                {
                    accounts[fields[0]] = new[] { fields[1], fields[2] };
                    client.Send(1, string.Empty);
                }
                break;
            case 5:
                if (accounts.TryGetValue(fields[0], out string[] account) && fields.Length > 1 && account[0] == fields[1])
                {
                    client.name = account[1];
                    signedIn.Add(client);
                    client.Send(6, string.Empty);
                }
                else
                {
                    client.Send(5, string.Empty);
                }
                break;
            case 8:
                signedIn.ForEach(c => c.Send(8, client.name + ": " + text));
                break;
            case 7:
            case 11:
            case 12:
            case 13:
                Leave(client);
                List<Room> free = lobbyRooms.Where(r => r.seats.Contains(null)).ToList();
                Room room = type == 7 || free.Count == 0 ? null : type == 11 ? free[0] : type == 12 ? free[free.Count - 1] : free[random.Next(free.Count)];
                if (room == null)
                {
                    room = new Room { seats = new Client[8] };
                    lobbyRooms.Add(room);
                }
                Sit(client, room);
                Seats(room, client);
                client.Send(7, string.Empty);
                break;
            case 9:
                client.Send(9, SeatNames(client.room));
                break;
            case 10:
                Leave(client);
                break;
        }
    }

    static bool Sit(Client client, Room room)
    {
        int seat = Array.IndexOf(room.seats, null);
        if (seat >= 0)
        {
            room.seats[seat] = client;
            client.room = room;
        }
        return seat >= 0;
    }

    /// <summary>
    /// Frees its seat; an empty room is dropped, the others in it hear who is left.
    /// </summary>
    static void Leave(Client client)
    {
        Room room = client.room;
        if (room == null)
        {
            return;
        }
        room.seats[Array.IndexOf(room.seats, client)] = null;
        client.room = null;
        if (room.seats.All(c => c == null))
        {
            gameRooms.Remove(room);
            lobbyRooms.Remove(room);
        }
        else if (room.number > 0)
        {
            Names(room);
        }
        else
        {
            Seats(room, null);
        }
    }

    static void Names(Room room)
    {
        ToRoom(room, 3, SeatNames(room) + "," + room.number);
    }

    static void Seats(Room room, Client except)
    {
        foreach (Client c in room.seats.Where(c => c != null && c != except))
        {
            c.Send(9, SeatNames(room));
        }
    }

    static string SeatNames(Room room)
    {
        return string.Join(",", room.seats.Select(c => c == null ? string.Empty : c.name));
    }

    static void ToRoom(Room room, byte type, string text)
    {
        foreach (Client c in room == null ? new Client[0] : room.seats.Where(c => c != null))
        {
            c.Send(type, text);
        }
    }
}
