// Stand-in for the Unity engine's player loop. Not Unity API: the host-facing entry that runs
// one frame (Start, the host's input, Update, coroutines, animators) and resets the world.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Raised at the end of every frame, for the stand-ins that run over time (tweens, ad loads).
        /// </summary>
        public static event Action FrameEnded;

        /// <summary>
        /// Raised by Reset, so the other stand-ins clear their state.
        /// </summary>
        public static event Action Resetting;

        /// <summary>
        /// Runs one frame of deltaTime seconds; input runs after the frame's Start calls and
        /// before the Updates, as Unity's event system does.
        /// </summary>
        public static void Step(float deltaTime, Action input = null)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            for (int i = 0; i < behaviours.Count; i++)
            {
                if (behaviours[i] is MonoBehaviour m && m.live && !m.started)
                {
                    m.started = true;
                    Invoke(m, "Start");
                }
            }
            if (input != null)
                input();
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour m && m.live && m.started)
                    Invoke(m, "Update");
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour m && m.gameObject.activeInHierarchy)
                    m.StepCoroutines();
            foreach (Behaviour b in behaviours.ToArray())
                if (b is Animator a && a.live)
                    a.Advance(Time.deltaTime);
            if (FrameEnded != null)
                FrameEnded();
        }

        /// <summary>
        /// Destroys every object and clears time, prefs and the other stand-ins' state.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            PlayerPrefs.Open(null);
            if (Resetting != null)
                Resetting();
        }

        // Unity finds Start, Update, OnEnable and the animation events by name, private or not.
        internal static object Invoke(object target, string methodName)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, methodName)] = method;
            }
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
