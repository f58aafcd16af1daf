// Stand-in for the Unity engine's Animator, AudioSource, SpriteRenderer and Camera components.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class Clip
        {
            public float length;
            public (float time, string method)[] events;
        }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        readonly List<string> pending = new List<string>();
        Clip playing;
        float clipTime;
        int nextEvent;
        int run;

        /// <summary>
        /// The last trigger set, for the host's screen.
        /// </summary>
        public string lastTrigger { get; private set; }

        /// <summary>
        /// Not Unity API: what the animator controller would hold, a clip for a trigger with its
        /// animation events, in time order.
        /// </summary>
        public void AddClip(string trigger, float length, params (float time, string method)[] events)
        {
            clips[trigger] = new Clip { length = length, events = events };
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            pending.Add(name);
            if (live)
                Consume();
        }

        public void ResetTrigger(string name)
        {
            pending.Remove(name);
        }

        // A trigger ends the clip that is playing and starts its own, if it has one.
        void Consume()
        {
            foreach (string trigger in pending)
            {
                clips.TryGetValue(trigger, out playing);
                clipTime = 0f;
                nextEvent = 0;
                run++;
            }
            pending.Clear();
        }

        internal void Advance(float deltaTime)
        {
            Consume();
            if (playing == null)
                return;
            Clip clip = playing;
            int thisRun = run;
            clipTime += deltaTime;
            while (run == thisRun && nextEvent < clip.events.Length && clip.events[nextEvent].time <= clipTime)
                gameObject.SendMessage(clip.events[nextEvent++].method);
            if (run == thisRun && clipTime >= clip.length)
                playing = null;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        bool playing;
        int playFrame;

        /// <summary>
        /// There is no clip: a looping source plays until Stop, a one-shot for one frame.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && (loop || Time.frameCount == playFrame); }
        }

        public void Play()
        {
            playing = true;
            playFrame = Time.frameCount;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return (Camera)Object.FindObjectOfType(typeof(Camera)); }
        }
    }
}
