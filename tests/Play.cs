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

    public static void Start()
    {
        Engine.Reset();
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

    public static bool Shown(string path)
    {
        return GameObject.Find("/" + path) != null;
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
