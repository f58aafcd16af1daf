/*
 * Checks game rules against a freshly loaded scene through the Play helpers: reaction-time grade
 * text, the computer's delay per round, background decoration rotation kept in PlayerPrefs, the
 * unlock list, two-player star counting, character name lookup and the round-counter width. Each
 * test begins with Play.Start, which resets the engine and reloads the scene. Because of that
 * shared world, tests run one at a time.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ReactionGrades()
    {
        Play.Start();
        Assert.Equal("SUPER FAST\n0.100", Play.Game.AddTextToTime(0.1f, false));
        Assert.Equal("INCREDIBLE\n0.200", Play.Game.AddTextToTime(0.2f, false));
        // Passing true wraps the grade in a size-36 tag. In every case the time is printed with
        // three decimals under the grade.
        Assert.Equal("<size=36>GREAT</size>\n0.250", Play.Game.AddTextToTime(0.25f, true));
        Assert.Equal("GOOD\n0.500", Play.Game.AddTextToTime(0.5f, false));
        Assert.Equal("<size=36>O.K.</size>\n0.600", Play.Game.AddTextToTime(0.6f, true));
    }

    [Fact]
    public void ComputerDelayFollowsTheRound()
    {
        Play.Start();
        AI ai = Play.Game.ai;
        (int round, float min, float max)[] waits = { (1, 0.6f, 0.8f), (2, 0.6f, 0.8f), (5, 0.48f, 0.72f), (10, 0.36f, 0.54f), (101, 0.08f, 0.12f) };
        foreach ((int round, float min, float max) in waits)
        {
            ai.StartWaiting(round);
            Assert.Equal(AI.STATE.waiting, ai.state);
            Assert.InRange(ai.targetDelay, min - 0.0001f, max + 0.0001f);
        }
        // Round 4 is expected to switch the computer to tapping with a 1.94 delay instead of
        // waiting.
        ai.StartWaiting(4);
        Assert.Equal(AI.STATE.tapping, ai.state);
        Assert.Equal(1.94f, ai.targetDelay, 4);
        ai.StartWaiting(100);
        Assert.Equal(0.5f, ai.targetDelay, 4);
    }

    [Fact]
    public void DecorationsChangeByModeWithoutRepeating()
    {
        Play.Start();
        Play.Click("SelectLeftButton");
        // After SelectLeftButton, a decoration change is expected at rounds 5 and 10 but not at 0,
        // 4 or 12.
        foreach ((int round, bool change) in new[] { (0, false), (4, false), (5, true), (10, true), (12, false) })
        {
            Play.Game.roundCount = round;
            Assert.Equal(change, Play.Game.CheckDecorations());
        }

        // With NIGHT stored last and 5 already shown, starting two-player is expected to pick
        // COLLISEUM and set the count back to 1.
        StartTwoPlayerAfter("NIGHT", 5);
        Assert.Equal("COLLISEUM", PlayerPrefs.GetString("LAST_DECORATION", ""));
        Assert.Equal(1, PlayerPrefs.GetInt("DECORATIONS_SHOWN", 0));
        Assert.True(Play.Shown("Background/Colliseum"));
        Assert.Equal(0.95f, GameObject.Find("/Background/Colliseum").transform.localScale.x);
        // In two-player mode the expected change rounds are 3 and 5, unlike single-player.
        foreach ((int round, bool change) in new[] { (2, false), (3, true), (4, false), (5, true), (10, false) })
        {
            Play.Game.roundCount = round;
            Assert.Equal(change, Play.Game.CheckDecorations());
        }
        // Twenty draws check that SetNextDecoration never stores the same name twice in a row.
        for (int i = 0; i < 20; i++)
        {
            string last = PlayerPrefs.GetString("LAST_DECORATION", "");
            Play.Game.SetNextDecoration();
            Assert.NotEqual(last, PlayerPrefs.GetString("LAST_DECORATION", ""));
        }

        // With only 2 shown, NIGHT is expected to stay and the count to rise to 3.
        StartTwoPlayerAfter("NIGHT", 2);
        Assert.Equal("NIGHT", PlayerPrefs.GetString("LAST_DECORATION", ""));
        Assert.Equal(3, PlayerPrefs.GetInt("DECORATIONS_SHOWN", 0));
        Assert.Equal(-3.35f, GameObject.Find("/Background/Night/Water").transform.localPosition.y);
    }

    static void StartTwoPlayerAfter(string lastDecoration, int decorationsShown)
    {
        // The callback runs before Scene.Load, so the game reads these prefs when it starts.
        Play.Start(() =>
        {
            PlayerPrefs.SetString("LAST_DECORATION", lastDecoration);
            PlayerPrefs.SetInt("DECORATIONS_SHOWN", decorationsShown);
        });
        Play.Click("PlayVsButton");
    }

    [Fact]
    public void UnlockList()
    {
        Play.Start();
        CharacterManager characters = Play.Game.charManager;
        characters.SetUnlocked("02", true);
        // The repeated call must not add a second entry. The stored list is expected to hold the
        // four starting names plus 02, each followed by a pipe.
        characters.SetUnlocked("02", true);
        Assert.Equal("Briggs|Cannon|Browne|Bron|02|", PlayerPrefs.GetString("PURCHASED", ""));
        characters.SetUnlocked("Cannon", false);
        Assert.False(characters.GetUnlocked("Cannon"));
        Assert.True(characters.GetUnlocked("02"));
        // The lookup is case-sensitive, so "cannon" does not match Cannon.
        Assert.False(characters.GetUnlocked("cannon"));

        // The stored entry "Cannon:+" is still expected to count as Cannon.
        Play.Start(() => PlayerPrefs.SetString("PURCHASED", "Cannon:+|Briggs|"));
        Assert.True(Play.Game.charManager.GetUnlocked("Cannon"));
        Assert.True(Play.Game.charManager.GetUnlocked("02"));
        Assert.False(Play.Game.charManager.GetUnlocked("Bron"));
    }

    [Fact]
    public void ThirdStarEndsTheMatchOneStarPerRound()
    {
        Play.Start();
        RoundCounterPVPUI stars = Play.Game.roundCounterPVPUI;
        stars.AddStarLeft();
        // This right star is refused because SetReadyForNewStar has not been called since the left
        // star, so each round awards one star.
        stars.AddStarRight();
        Assert.Equal(1, stars.GetLeftStars());
        Assert.Equal(0, stars.GetRightStars());
        stars.SetReadyForNewStar();
        stars.AddStarLeft();
        Assert.False(Play.Game.isGameOver);
        stars.SetReadyForNewStar();
        stars.AddStarLeft();
        Assert.Equal(3, stars.GetLeftStars());
        Assert.True(Play.Game.isGameOver);
    }

    [Fact]
    public void CharacterNames()
    {
        CharNameLib names = new GameObject().AddComponent<CharNameLib>();
        Assert.Equal("Cannon", names.GetCharacterName("Cannon"));
        Assert.Equal("03_char", names.GetCharacterName("03"));
        Assert.Equal(string.Empty, names.GetCharacterName("Briggs"));
    }

    [Fact]
    public void RoundCounterFitsTheScreenRatio()
    {
        Play.Start();
        Play.Click("SelectLeftButton");
        Play.Until(() => Play.Game.state == STATE.countingDown);
        Assert.Equal(460f, GameObject.Find("/Canvas/RoundPVECounter").GetComponent<RectTransform>().sizeDelta.x);

        Play.Start();
        // The 1080 by 1620 screen is expected to shrink the counter from 460 to 320 wide.
        Screen.SetResolution(1080, 1620, true);
        Play.Click("PlayVsButton");
        Play.Wait(0.2f);
        Assert.Equal(320f, GameObject.Find("/Canvas/RoundPVECounter").GetComponent<RectTransform>().sizeDelta.x);
    }
}
