using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host's scene with fixed frames and the host's click routine.
/// </summary>
public static class Play
{
    public const float Frame = 1f / 60f;

    public static GameController Game { get { return GameObject.Find("/Game").GetComponent<GameController>(); } }

    /// <summary>
    /// A fresh world; setup runs before the scene loads (prefs, the ad test switch).
    /// </summary>
    public static void Start(Action setup = null)
    {
        Engine.Reset();
        if (setup != null)
            setup();
        Scene.Load();
        Engine.Step(Frame);
    }

    public static void Wait(float seconds)
    {
        for (float t = 0f; t < seconds; t += Frame)
            Engine.Step(Frame);
    }

    /// <summary>
    /// Steps frames until the condition holds; fails after maxSeconds.
    /// </summary>
    public static void Until(Func<bool> condition, float maxSeconds = 10f)
    {
        for (float t = 0f; !condition(); t += Frame)
        {
            Assert.True(t < maxSeconds, "timed out");
            Engine.Step(Frame);
        }
    }

    public static void Click(string name)
    {
        Engine.Step(Frame, () => Host.Click(name));
    }

    /// <summary>
    /// Clicks a menu arrow and waits for the fighter to come down.
    /// </summary>
    public static void Browse(string arrow)
    {
        Click(arrow);
        Wait(0.6f);
    }

    public static bool Shown(string path)
    {
        return GameObject.Find("/" + path) != null;
    }

    public static string Text(string path)
    {
        return GameObject.Find("/Canvas").transform.FindChild(path).GetComponent<TMPro.TextMeshProUGUI>().text;
    }

    public static string Trigger(Character fighter)
    {
        return fighter.animTriggerContoller.animator.lastTrigger;
    }

    /// <summary>
    /// Wins the single-player round: a tap as soon as the fight begins, or ten in a rapid-tap
    /// round; returns when the next round begins.
    /// </summary>
    public static void WinRound()
    {
        int round = Game.roundCount;
        Until(() => Game.state == STATE.fight && Shown("Canvas/SingleTap"));
        for (int taps = 0; taps < (Game.ai.state == AI.STATE.tapping ? Game.tapLimit : 1); taps++)
            Click("SingleTap");
        Until(() => Game.roundCount == round + 1 && Game.state == STATE.countingDown, 20f);
    }

    /// <summary>
    /// Lets the computer win the single-player round; returns when the game is over.
    /// </summary>
    public static void LoseRound()
    {
        Until(() => Game.state == STATE.fight);
        Until(() => Shown("Canvas/GameOverUI_PVE/Background") || Shown("Canvas/GameOverUI_PVE/ExtraLifeButton"));
    }

    /// <summary>
    /// What the host prints while the action runs.
    /// </summary>
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
