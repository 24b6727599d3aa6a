// Stand-in for the master server and its client (Barebones.MasterServer): an in-process master
// server that the host starts and registers rooms with, as a game server would; guest log-in, the
// room list and room access as the menu calls them.
using System;
using System.Collections.Generic;

namespace Barebones.MasterServer
{
    public class AccountInfoPacket
    {
        public string Username;
    }

    public class GameInfoPacket
    {
        public int Id, Players, MaxPlayers;
        public string Address;
        public Dictionary<string, string> Properties = new Dictionary<string, string>();
    }

    public class RoomAccessPacket
    {
        public string Address, Token;
    }

    // The server's side, for the host.
    public static class MasterServer
    {
        public static bool Running;
        public static readonly List<GameInfoPacket> Rooms = new List<GameInfoPacket>();

        internal static void Reset()
        {
            Running = false;
            Rooms.Clear();
            Msf.Client.Auth.LogOut();
        }
    }

    public static class Msf
    {
        public static class Client
        {
            public static class Auth
            {
                public static bool IsLoggedIn { get; private set; }

                public static void LogInAsGuest(Action<AccountInfoPacket, string> callback)
                {
                    if (!MasterServer.Running)
                    {
                        callback(null, "Not connected to the master server");
                        return;
                    }
                    IsLoggedIn = true;
                    callback(new AccountInfoPacket { Username = "Guest" }, null);
                }

                public static void LogOut() => IsLoggedIn = false;
            }

            public static class Matchmaker
            {
                public static void FindGames(Action<List<GameInfoPacket>> callback) =>
                    callback(MasterServer.Running ? new List<GameInfoPacket>(MasterServer.Rooms) : new List<GameInfoPacket>());
            }

            public static class Rooms
            {
                // Grants a place in a room that has space: its address and a one-time token.
                public static void GetAccess(int roomId, Action<RoomAccessPacket, string> callback)
                {
                    GameInfoPacket room = MasterServer.Rooms.Find(r => r.Id == roomId);
                    if (room == null || room.Players >= room.MaxPlayers)
                    {
                        callback(null, "Room is full");
                        return;
                    }
                    room.Players++;
                    RoomAccessPacket packet = new RoomAccessPacket { Address = room.Address, Token = Guid.NewGuid().ToString("N") };
                    Console.WriteLine($"Access granted: {packet.Address} token {packet.Token}");
                    callback(packet, null);
                }
            }
        }
    }
}
