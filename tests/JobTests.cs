/*
 * Plays the game through the Play and Host helpers, one scripted scenario per test. Each test
 * opens with Play.Start, then drives the screens by clicks, arrow presses and timed waits, and
 * checks objects found by path, the saved prefs, and the lines the host printed or showed.
 * Play.Until runs frames until its condition holds, sometimes with a larger limit such as 20f, so
 * the order of the Until calls follows the game's states: countingDown, then steady, then fight.
 * All tests share the static Unity world and prefs, and each relies on Play.Start to begin again
 * from a freshly launched game, as the second start at 842 shows.
 */
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void LaunchShowsTheMenu()
    {
        Play.Start();
        Assert.True(Play.Shown("Game/MainMenu/LeftPlatform/LeftShadow/Briggs"));
        Assert.True(Play.Shown("Game/MainMenu/RightPlatform/RightShadow/Bron"));
        Assert.False(Play.Shown("Game/MainMenu/LeftPlatform/LeftShadow/Cannon"));
        Assert.Contains("playing MainThemeLoop", Host.ScreenLines());
        // The four starting fighters are saved as purchased on the first launch, each followed by
        // a pipe, and the games-played count starts at 0.
        Assert.Equal("Briggs|Cannon|Browne|Bron|", PlayerPrefs.GetString("PURCHASED", ""));
        Assert.Equal(0, PlayerPrefs.GetInt("GAMES_PLAYED", -1));
        Assert.Equal(1.25f, GameObject.Find("/Game/MainMenu/Logo").transform.localScale.x);

        Play.Game.StartMainMenuPhase();
        Assert.Equal(STATE.mainMenu, Play.Game.state);
    }

    [Fact]
    public void ArrowsBrowseFightersAndShowUnlockButtons()
    {
        Play.Start();
        // The bottom arrow moves forward from Briggs to Cannon, and two top arrows go back past
        // Briggs to "01". That fighter is not purchased, so its select button hides and the ad
        // unlock button shows.
        Play.Browse("LeftBotButton");
        Assert.Equal("Cannon", Play.Game.left.name);
        Play.Browse("LeftTopButton");
        Assert.Equal("Briggs", Play.Game.left.name);
        Play.Browse("LeftTopButton");
        Assert.Equal("01", Play.Game.left.name);
        Assert.False(Play.Shown("Canvas/MainMenuUI/SelectLeftButton"));
        Assert.True(Play.Shown("Game/MainMenu/CharSelectButtons/AdUnlockLeft"));
        Play.Browse("RightTopButton");
        // On the right, top then two bottoms from Bron lands on "02". The locked "04" is not
        // drawn, and one more top arrow reaches a purchased fighter, so select comes back and the
        // unlock button goes.
        Play.Browse("RightBotButton");
        Play.Browse("RightBotButton");
        Assert.Equal("02", Play.Game.right.name);
        Assert.False(Play.Shown("Game/MainMenu/RightPlatform/RightShadow/04"));
        Assert.True(Play.Shown("Game/MainMenu/CharSelectButtons/AdUnlockRight"));
        Play.Browse("RightTopButton");
        Assert.True(Play.Shown("Canvas/MainMenuUI/SelectRightButton"));
        Assert.False(Play.Shown("Game/MainMenu/CharSelectButtons/AdUnlockRight"));

        // When the AI is the fighter on the browsed side, it follows that side to the new fighter.
        Play.Game.aiPlayer = Play.Game.right;
        Play.Browse("RightTopButton");
        Assert.Same(Play.Game.right, Play.Game.aiPlayer);
        Play.Game.aiPlayer = Play.Game.left;
        Play.Browse("LeftTopButton");
        Assert.Same(Play.Game.left, Play.Game.aiPlayer);
    }

    [Fact]
    public void RewardedVideoUnlocksAFighter()
    {
        // Filled ad requests make the rewarded video pay out, so "01" is added to the purchased
        // list and unlocked on the spot.
        Play.Start(() => AdColony.Ads.FillRequestsForTests = true);
        Play.Browse("LeftTopButton");
        Play.Click("AdUnlockLeft");
        Assert.Equal("Briggs|Cannon|Browne|Bron|01|", PlayerPrefs.GetString("PURCHASED", ""));
        Assert.True(Play.Shown("Canvas/MainMenuUI/SelectLeftButton"));
        Assert.False(Play.Shown("Game/MainMenu/CharSelectButtons/AdUnlockLeft"));

        // After a fresh start without filled ads, the unlock button is drawn grey and clicking it
        // unlocks nothing.
        Play.Start();
        Play.Browse("LeftTopButton");
        Assert.Equal(Color.grey, GameObject.Find("/Game/MainMenu/CharSelectButtons/AdUnlockLeft").GetComponent<SpriteRenderer>().color);
        Play.Click("AdUnlockLeft");
        Assert.Equal("Briggs|Cannon|Browne|Bron|", PlayerPrefs.GetString("PURCHASED", ""));
        Assert.True(Play.Shown("Game/MainMenu/CharSelectButtons/AdUnlockLeft"));
    }

    [Fact]
    public void SinglePlayerRoundWon()
    {
        Play.Start();
        Assert.Contains("Ad banner shown", Play.Printed(() =>
        {
            Play.Click("SelectLeftButton");
            // Selecting a fighter shows the ad banner within the first tenth of a second.
            Play.Wait(0.1f);
        }));
        Play.Until(() => Play.Game.state == STATE.fight);
        // Tapping 0.25 s into the fight gives GREAT with a time starting "0.2".
        Play.Wait(0.25f);
        Play.Click("SingleTap");
        Assert.StartsWith("<size=36>GREAT</size>\n0.2", GameObject.Find("/Canvas/leftPlayerTime/Text").GetComponent<UnityEngine.UI.Text>().text);
        Character computer = Play.Game.right;
        // After a won round, the computer's fighter falls and the next opponent, "02", comes in
        // with MAIN_MENU_DOWN before round 2 begins.
        Play.Until(() => Play.Trigger(computer) == "falling");
        Play.Until(() => Play.Game.right.name == "02" && Play.Trigger(Play.Game.right) == "MAIN_MENU_DOWN");
        Play.Until(() => Play.Game.roundCount == 2 && Play.Shown("Canvas/RoundPVECounter/RoundNumber/2"));
        Play.Until(() => Play.Game.state == STATE.steady);
    }

    [Fact]
    public void SinglePlayerGameLost()
    {
        Play.Start();
        Play.Click("SelectLeftButton");
        Play.WinRound();
        Play.Until(() => Play.Game.state == STATE.steady);
        // A tap during steady marks the player TOO EARLY. Losing the round then ends the game with
        // a top score of 2, saved in prefs and sent to the leaderboard.
        Play.Click("SingleTap");
        Assert.Equal("TOO EARLY!", Play.Text("GameOverUI_PVE/Background/TextLeft"));
        string printed = Play.Printed(Play.LoseRound);
        Assert.Equal("TOO EARLY!", Play.Text("GameOverUI_PVE/Background/TextLeft"));
        Assert.Equal("TOP SCORE \n2", Play.Text("GameOverUI_PVE/Background/TextMiddle"));
        Assert.Equal("2", Play.Text("GameOverUI_PVE/Background/GameOver/CanvasRoundText/RoundNumberText"));
        Assert.Equal(2, PlayerPrefs.GetInt("TOP_SCORE", -1));
        Assert.Contains("LeaderboardSubmitHighestRound 2", printed);

        // Replay shows an interstitial and restarts at round 1. Losing by not tapping reads NO
        // TAP!, and the top score stays 2.
        Assert.Contains("Interstitial ad shown", Play.Printed(() => Play.Click("ReplayButton")));
        Assert.Equal(1, Play.Game.roundCount);
        Assert.False(Play.Shown("Canvas/GameOverUI_PVE/Background"));
        Play.LoseRound();
        Assert.Equal("NO TAP!", Play.Text("GameOverUI_PVE/Background/TextLeft"));
        Assert.Equal("TOP SCORE \n2", Play.Text("GameOverUI_PVE/Background/TextMiddle"));

        printed = Play.Printed(() => Play.Click("BackButton"));
        Assert.Contains("Interstitial ad shown", printed);
        Assert.Contains("Ad banner hidden", printed);
        Assert.Equal(STATE.mainMenu, Play.Game.state);
        Assert.True(Play.Shown("Canvas/MainMenuUI/SelectLeftButton"));
        // Back at the menu, two bottom arrows from Briggs reach Browne. At the next countdown, the
        // top curtain's offsetMin.y is 0.
        Play.Browse("LeftBotButton");
        Play.Browse("LeftBotButton");
        Assert.Equal("Browne", Play.Game.left.name);
        Assert.Equal(STATE.mainMenu, Play.Game.state);

        Play.Click("SelectLeftButton");
        Play.Until(() => Play.Game.state == STATE.countingDown);
        Assert.Equal(0f, GameObject.Find("/Canvas/Curtain/Top").GetComponent<RectTransform>().offsetMin.y);
    }

    [Fact]
    public void SpecialRounds()
    {
        Play.Start();
        Play.Click("SelectRightButton");
        Play.WinRound();
        Play.WinRound();
        // Round 3 zooms the camera, and its steady phase lasts at least 3 seconds of game time.
        Assert.Equal("ROLLING_ZOOMED", Camera.main.GetComponent<Animator>().lastTrigger);
        Play.Until(() => Play.Game.state == STATE.steady);
        float steady = Time.time;
        Play.Until(() => Play.Game.state == STATE.fight);
        Assert.True(Time.time - steady >= 3f);
        Play.Click("SingleTap");
        Play.Until(() => Play.Game.roundCount == 4);

        // Round 4 is the rapid-tap round. The AI taps too, nine player taps put ChargeRight at 0.9
        // to three decimals, and the tenth tap sets off fx_uppercut on the right fighter.
        Assert.Equal("TAP_RAPIDLY_ON_FIGHT", GameObject.Find("/Canvas/FightCountdown").GetComponent<Animator>().lastTrigger);
        Assert.True(Play.Shown("Canvas/Charge/ContainerLeft"));
        Play.Until(() => Play.Game.state == STATE.fight && Play.Shown("Canvas/SingleTap"));
        Assert.Equal(AI.STATE.tapping, Play.Game.ai.state);
        for (int taps = 0; taps < 9; taps++)
            Play.Click("SingleTap");
        Assert.Equal(0.9f, GameObject.Find("/Canvas/Charge/ContainerRight/ChargeRight").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Play.Click("SingleTap");
        Assert.Equal("fx_uppercut", Play.Trigger(Play.Game.right));
        Play.Until(() => Play.Game.roundCount == 5);

        // Winning round 5 switches the scenery to Day and saves it as the last decoration.
        Play.WinRound();
        Assert.Equal("DAY", PlayerPrefs.GetString("LAST_DECORATION", ""));
        Assert.True(Play.Shown("Background/Day"));
        Assert.False(Play.Shown("Background/Ring"));
    }

    [Fact]
    public void ExtraLifeResumesTheLostRoundOnce()
    {
        Play.Start(() => AdColony.Ads.FillRequestsForTests = true);
        Play.Click("SelectLeftButton");
        Play.WinRound();
        // With ads filled, losing round 2 offers an extra life in place of the game over panel.
        // After 1.5 s its ring is about half filled.
        Play.LoseRound();
        Assert.True(Play.Shown("Canvas/GameOverUI_PVE/ExtraLifeButton"));
        Assert.False(Play.Shown("Canvas/GameOverUI_PVE/Background"));
        Play.Wait(1.5f);
        Assert.InRange(GameObject.Find("/Canvas/GameOverUI_PVE/ExtraLifeButton/FillingRingImage").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.4f, 0.6f);
        // The extra life resumes round 2. A second loss goes straight to the game over panel, with
        // no offer.
        Play.Click("ExtraLifeButton");
        Assert.Equal(2, Play.Game.roundCount);
        Assert.False(Play.Shown("Canvas/GameOverUI_PVE/ExtraLifeButton"));
        Play.LoseRound();
        Assert.True(Play.Shown("Canvas/GameOverUI_PVE/Background"));
        Assert.False(Play.Shown("Canvas/GameOverUI_PVE/ExtraLifeButton"));
    }

    [Fact]
    public void TwoPlayerMatch()
    {
        Play.Start();
        Play.Click("PlayVsButton");
        Play.Until(() => Play.Game.state == STATE.fight);
        // The left player taps first, so left gets the star and right's time reads TOO LATE!.
        Play.Click("LeftTap");
        Play.Click("RightTap");
        Play.Until(() => Play.Shown("Canvas/PVP_UI/Left_UI/StarsUI/Star1"));
        Assert.StartsWith("<size=36>TOO LATE!</size>\n0.", GameObject.Find("/Canvas/rightPlayerTime/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Play.Shown("Canvas/PVP_UI/Right_UI/StarsUI/Star1"));

        Play.Until(() => Play.Game.state == STATE.steady);
        // An early left tap marks TOO EARLY!, and right wins that round with a later tap.
        Play.Click("LeftTap");
        Assert.Equal("TOO EARLY!", Play.Text("GameOverUI_PVE/Background/TextLeft"));
        Play.Until(() => Play.Game.state == STATE.fight);
        Play.Click("RightTap");
        Play.Until(() => Play.Shown("Canvas/PVP_UI/Right_UI/StarsUI/Star1"));
        Assert.False(Play.Shown("Canvas/PVP_UI/Left_UI/StarsUI/Star2"));

        // Two more left wins give left three stars, which ends the match with WINNER. Back then
        // clears the winner text.
        for (int star = 2; star <= 3; star++)
        {
            Play.Until(() => Play.Game.state == STATE.fight && Play.Shown("Canvas/LeftTap"), 20f);
            Play.Click("LeftTap");
            Play.Until(() => Play.Shown("Canvas/PVP_UI/Left_UI/StarsUI/Star" + star), 20f);
        }
        Play.Until(() => Play.Shown("Canvas/GameOverUI_PVP"));
        Assert.True(Play.Game.isGameOver);
        Assert.True(Play.Shown("Canvas/PVP_UI/WinnerText"));
        Assert.Equal("WINNER", Play.Text("PVP_UI/WinnerText"));
        Play.Click("Canvas/GameOverUI_PVP/BackButton");
        Assert.Equal(STATE.mainMenu, Play.Game.state);
        Assert.False(Play.Shown("Canvas/PVP_UI/WinnerText"));
    }

    [Fact]
    public void SettingsTurnMusicAndSoundOff()
    {
        Play.Start();
        Play.Click("SettingsButton");
        Assert.True(Play.Shown("Canvas/SettingsUI/Panel"));
        // Music off stops the main theme and shows the disabled mark, and both settings are saved
        // as 0. With them off, the countdown plays neither heartbeat nor arena noise.
        Play.Click("MusicButton");
        Assert.DoesNotContain("playing MainThemeLoop", Host.ScreenLines());
        Assert.Equal(0, PlayerPrefs.GetInt("MUSIC", 1));
        Assert.True(Play.Shown("Canvas/SettingsUI/Panel/MusicButton/Disabled"));
        Play.Click("SoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt("SFX", 1));
        Play.Click("CloseButton");
        Assert.False(Play.Shown("Canvas/SettingsUI"));

        Play.Click("SelectLeftButton");
        Play.Until(() => Play.Game.state == STATE.countingDown);
        Assert.DoesNotContain("playing PVE_HeartBeatBeforeFight", Host.ScreenLines());
        Assert.DoesNotContain("playing Bckg_Arena_Noise", Host.ScreenLines());
    }

    [Fact]
    public void LeaderboardAndShareShowTheTopScore()
    {
        Play.Start();
        Play.Click("SelectLeftButton");
        Play.WinRound();
        Play.LoseRound();
        Play.Click("BackButton");
        // The leaderboard and the share intent both carry the saved top score of 2.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_HIGHEST_ROUND_ID: 2", Play.Printed(() => Play.Click("LeaderboardButton")));
        string shared = Play.Printed(() => Play.Click("ShareButton"));
        Assert.Contains("setAction: android.content.Intent.ACTION_SEND", shared);
        Assert.Contains("putExtra: android.content.Intent.EXTRA_TEXT = I've got to round 2 on", shared);
    }

    [Fact]
    public void SceneryMovesAndFollowsTheMode()
    {
        Play.Start();
        Play.Click("PlayVsButton");
        Assert.True(Play.Shown("Background/Day"));
        Transform sun = GameObject.Find("/Background/Day/sun").transform;
        Transform fin = GameObject.Find("/Background/Day/Water/Fin").transform;
        // In the two-player Day scenery, the water sits at y -5 and the fin moves more than 1
        // while staying within 15 of 0. The sun has moved up and right of (-3.2, -1.6).
        Assert.Equal(-5f, GameObject.Find("/Background/Day/Water").transform.localPosition.y);
        float finStart = fin.position.x;
        Play.Until(() => Mathf.Abs(fin.position.x - finStart) > 1f && Mathf.Abs(fin.position.x) < 15f);
        Assert.True(sun.position.x > -3.2f && sun.position.y > -1.6f);

        for (int round = 1; round <= 2; round++)
        {
            Play.Until(() => Play.Game.state == STATE.fight && Play.Shown("Canvas/LeftTap"), 20f);
            Play.Click("LeftTap");
            Play.Until(() => Play.Game.state == STATE.countingDown, 20f);
        }
        // After two rounds the Day scenery is gone and the sun is back at exactly (-3.2, -1.6).
        Assert.False(Play.Shown("Background/Day"));
        Assert.Equal(-3.2f, sun.position.x);
        Assert.Equal(-1.6f, sun.position.y);
    }
}
