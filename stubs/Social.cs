// Stand-in for the game engine's leaderboard service (Social): sign-in always succeeds, scores are
// kept per board for the process's life, and the board is printed instead of shown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated) boards[board] = score;
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> b in boards) Console.WriteLine($"Leaderboard {b.Key}: {b.Value}");
        }

        public class LocalUser
        {
            public bool authenticated;

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }
    }
}
