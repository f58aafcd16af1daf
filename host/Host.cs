/*
 * Runs the game headless: Scene.Load builds the objects, then a loop steps the engine with the
 * real time since the last frame. A background thread reads standard input into a queue. Each
 * step's callback drains that queue and handles click, wait, look and quit. After each step the
 * screen text is compared with the last frame's, and lines that went or came are printed with "-"
 * or "+". The loop also ends once input has closed, the queue is empty and any wait has run out.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Does Unity's part for the game's scripts: loads the scene, runs the frames in real time, passes
/// on the player's clicks from standard input and prints what the screen shows.
/// </summary>
public static class Host
{
    public static void Main()
    {
        PlayerPrefs.Open(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".reaction-boxing-prefs"));
        Scene.Load();

        ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
        // Set by the reader thread once standard input closes; the main loop reads it only as one
        // condition for ending.
        bool inputEnded = false;
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                commands.Enqueue(line);
            inputEnded = true;
        }) { IsBackground = true }.Start();

        List<string> shown = new List<string>();
        Stopwatch clock = Stopwatch.StartNew();
        float holdUntil = 0f;
        bool quit = false;
        while (!quit)
        {
            // Frame time is capped at 0.1 s, so a 0.5 s stall advances the game by just 0.1 s.
            float deltaTime = Math.Min((float)clock.Elapsed.TotalSeconds, 0.1f);
            clock.Restart();
            Engine.Step(deltaTime, () =>
            {
                // A "wait 2" sets holdUntil two game seconds ahead; until Time.time reaches it,
                // later commands stay queued for later frames, so one frame never runs past a
                // wait.
                while (!quit && Time.time >= holdUntil && commands.TryDequeue(out string line))
                {
                    // Splitting at the first space only keeps the rest whole: "click Spine
                    // Animation" gives "click" and "Spine Animation". Unknown words, or click or
                    // wait without an argument, are dropped without output.
                    string[] words = line.Trim().Split(' ', 2);
                    if (words[0] == "click" && words.Length > 1)
                        Click(words[1]);
                    else if (words[0] == "wait" && words.Length > 1)
                        holdUntil = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture);
                    else if (words[0] == "look")
                        Console.WriteLine(string.Join("\n", ScreenLines()));
                    else if (words[0] == "quit")
                        quit = true;
                }
            });
            // Lines are compared by Contains, so order changes print nothing and duplicate lines
            // count as one.
            List<string> now = ScreenLines();
            foreach (string line in shown)
                if (!now.Contains(line))
                    Console.WriteLine("- " + line);
            foreach (string line in now)
                if (!shown.Contains(line))
                    Console.WriteLine("+ " + line);
            shown = now;
            quit |= inputEnded && commands.IsEmpty && Time.time >= holdUntil;
            Thread.Sleep(15);
        }
    }

    /// <summary>
    /// Clicks the object at that path, or the shown object of that name, as a button or a tap
    /// would: OnClick, or OnMouseDown for the sprite buttons.
    /// </summary>
    public static void Click(string name)
    {
        // An exact path from the top comes first; otherwise each root, in Scene.Roots order, is
        // searched depth-first for a shown object of that name, and the first match wins.
        GameObject target = GameObject.Find("/" + name);
        foreach (string root in Scene.Roots)
            if (target == null && GameObject.Find("/" + root) != null)
                target = Shown(GameObject.Find("/" + root).transform, name);
        if (target == null)
        {
            Console.WriteLine(name + " is not shown");
            return;
        }
        // Both messages go to the target, so one call serves UI buttons with OnClick and sprite
        // buttons with OnMouseDown.
        target.SendMessage("OnClick");
        target.SendMessage("OnMouseDown");
    }

    /// <summary>
    /// An inactive child is skipped with all its descendants; the parent itself is never matched,
    /// only its descendants.
    /// </summary>
    static GameObject Shown(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            if (child.name == name)
                return child.gameObject;
            GameObject found = Shown(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// The screen as text: what is shown under Canvas, the fighters and backgrounds shown, and the
    /// looping sounds that play.
    /// </summary>
    public static List<string> ScreenLines()
    {
        List<string> lines = new List<string>();
        // Canvas is listed whole, the main menu only for fighters and sprite buttons, Background
        // only by its shown direct children, and Sounds only by looping sources that play.
        Describe(GameObject.Find("/Canvas").transform, "Canvas", lines, false);
        Describe(GameObject.Find("/Game/MainMenu").transform, "Game/MainMenu", lines, true);
        Transform background = GameObject.Find("/Background").transform;
        for (int i = 0; i < background.childCount; i++)
            if (background.GetChild(i).gameObject.activeSelf)
                lines.Add("Background/" + background.GetChild(i).name);
        Transform sounds = GameObject.Find("/Game/Sounds").transform;
        for (int i = 0; i < sounds.childCount; i++)
        {
            AudioSource audio = sounds.GetChild(i).GetComponent<AudioSource>();
            if (audio != null && audio.loop && audio.isPlaying)
                lines.Add("playing " + sounds.GetChild(i).name);
        }
        return lines;
    }

    /// <summary>
    /// With onlyFighters, the fighters and the sprite buttons alone.
    /// </summary>
    static void Describe(Transform parent, string path, List<string> lines, bool onlyFighters)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            string childPath = path + "/" + child.name;
            if (!onlyFighters || child.GetComponent<Character>() != null || child.GetComponent<AdUnlockButton>() != null || child.GetComponent<ArrowButton>() != null)
            {
                string line = childPath;
                // Text wins over TextMeshProUGUI; line breaks become spaces so each object stays
                // on one printed line.
                string text = child.GetComponent<Text>() != null ? child.GetComponent<Text>().text : child.GetComponent<TextMeshProUGUI>() != null ? child.GetComponent<TextMeshProUGUI>().text : "";
                if (text != "")
                    line += " \"" + text.Replace("\n", " ") + "\"";
                // A fighter's Animator sits on its "Spine Animation" child, so its last trigger is
                // reported on the fighter's own line.
                Animator animator = child.GetComponent<Character>() != null ? child.FindChild("Spine Animation").GetComponent<Animator>() : child.GetComponent<Animator>();
                if (animator != null && animator.lastTrigger != null)
                    line += " [" + animator.lastTrigger + "]";
                lines.Add(line);
            }
            // Recursion goes on below children whose own line was filtered out, so fighters nested
            // under platforms and shadows are still found.
            Describe(child, childPath, lines, onlyFighters);
        }
    }
}
