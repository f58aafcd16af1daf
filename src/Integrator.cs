/*
 * Connects the game to Google Play Games and to Android sharing. Init finds the GameController and
 * starts a Play Games connection. A successful connection loads the leaderboards, and only a
 * successful load sets isLeaderboardLoaded; until then, showing leaderboards and submitting scores
 * return without doing anything. Share builds a plain-text ACTION_SEND intent containing the high
 * score and starts it from Unity's current activity.
 */
using UnityEngine;
using SA.Common.Pattern;

public class Integrator : Singleton<Integrator>
{
    GameController controller;

    string leaderboardHighestRoundID = "YOUR_LEADERBOARD_HIGHEST_ROUND_ID";
    string leaderboardReactionTimeID = "YOUR_LEADERBOARD_REACTION_TIME_ID"; // Number that are not bigger than a Long type 

    /// <summary>
    /// Gates every leaderboard call; it is set only in OnLeaderBoardsLoaded and is never cleared.
    /// </summary>
    bool isLeaderboardLoaded;

    public void Init()
    {
        controller = GameObject.Find("/Game").GetComponent<GameController>();

        InitAndroid();
    }

    public void Share()
    {
        // A zero or negative high score is shown as 0.
        int score = controller.hiscore <= 0 ? 0 : controller.hiscore;
        string messageText = "I've got to round " + score + " on Clash of Champs!";

        string mailSubject = "Champs";
        // Uses the Android Java bridge, so this works only in an Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), mailSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), messageText);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Passes the intent to the system, which routes the text to an app that handles
        // ACTION_SEND.
        currentActivity.Call("startActivity", intentObject);
    }

    public void ShowLeaderboards()
    {
        if (!isLeaderboardLoaded)
            return;

        GooglePlayManager.Instance.ShowLeaderBoardsUI();
    }

    public void LeaderboardSubmitHighestRound(int round)
    {
        Debug.Log("LeaderboardSubmitHighestRound 1");

        if (!isLeaderboardLoaded)
            return;

        Debug.Log("LeaderboardSubmitHighestRound 2");

        GooglePlayManager.Instance.SubmitScoreById(leaderboardHighestRoundID, round);
    }

    public void LeaderboardSubmitReactionTime(float time)
    {
        Debug.Log("LeaderboardSubmitReactionTime 1");

        if (!isLeaderboardLoaded)
            return;

        Debug.Log("LeaderboardSubmitReactionTime 2");

        // Get rid of comma values due to the limitation of Google Leaderboard
        long timeToLong = Mathf.FloorToInt(time * 10000);
        // Leaderboard scores are integers, so the time is scaled by 10000 and floored above:
        // 0.23456 becomes 2345.
        GooglePlayManager.Instance.SubmitScoreById(leaderboardReactionTimeID, timeToLong);
    }

    #region AndroidOnly
    void InitAndroid()
    {
        //init

        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayConnection.Instance.Connect();
    }

    /// <summary>
    /// Requests leaderboards only after a successful connection; a failed connection leaves the
    /// flag false.
    /// </summary>
    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
            GooglePlayManager.Instance.LoadLeaderBoards();
        }
    }

    void OnLeaderBoardsLoaded(GooglePlayResult result)
    {
        // Unsubscribes first, so a repeated load event does not call this handler again.
        GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;

        if (result.IsSucceeded)
        {
            isLeaderboardLoaded = true;
        }
    }
    #endregion
}
