// Stand-in for the Android Native plug-in's Google Play services (sign-in and leaderboards): the
// connection signs in at once, the leaderboards load, each submitted score is kept under its
// board's id, and the leaderboard screen prints every board with its scores.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>
    /// The plug-in's own singleton base for its non-scene services.
    /// </summary>
    public abstract class Singleton<T> where T : class, new()
    {
        static T _instance;

        static Singleton()
        {
            Engine.Resetting += () => _instance = null;
        }

        public static T Instance
        {
            get { return _instance ?? (_instance = new T()); }
        }
    }
}

public class GooglePlayConnectionResult
{
    public bool IsSuccess;
}

public class GooglePlayResult
{
    public bool IsSucceeded;
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

    static GooglePlayConnection()
    {
        Engine.Resetting += () => ActionConnectionResultReceived = delegate { };
    }

    public void Connect()
    {
        ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true });
    }
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded = delegate { };

    readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

    static GooglePlayManager()
    {
        Engine.Resetting += () => ActionLeaderboardsLoaded = delegate { };
    }

    public void LoadLeaderBoards()
    {
        ActionLeaderboardsLoaded(new GooglePlayResult { IsSucceeded = true });
    }

    public void SubmitScoreById(string leaderboardId, long score)
    {
        if (!boards.ContainsKey(leaderboardId))
            boards[leaderboardId] = new List<long>();
        boards[leaderboardId].Add(score);
    }

    public void ShowLeaderBoardsUI()
    {
        foreach (KeyValuePair<string, List<long>> board in boards)
            Debug.Log("Leaderboard " + board.Key + ": " + string.Join(", ", board.Value));
    }
}
