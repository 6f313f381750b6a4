// Stand-in for the sign-in and leaderboard service behind Unity's Social API, which can't be had here:
// the local user's sign-in succeeds, and each leaderboard keeps the best score reported to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            leaderboards[board] = leaderboards.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            callback(true);
        }
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            callback(true);
        }
    }
}
