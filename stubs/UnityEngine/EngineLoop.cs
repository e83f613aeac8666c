// Stand-in for the Unity player loop: the host drives it one frame at a time (this type is not part of Unity's API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's player loop, time advances only by the delta the host passes to Step, and no
    /// FixedUpdate or physics step runs.
    /// </summary>
    public static class EngineLoop
    {
        internal struct PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        // Exceptions thrown by scripts: Unity logs them and goes on; they are kept here for the host to inspect.
        public static readonly List<Exception> errors = new List<Exception>();

        public static int frameCount { get; private set; }

        // One frame: Start for new scripts, Update, due Invokes, coroutines, LateUpdate.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frameCount++;
            var current = behaviours.ToArray();
            foreach (var b in current)
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    b.SendMessage("Start");
                }
            }
            foreach (var b in current)
            {
                if (b.update != null && b.started && Live(b))
                {
                    Run(b.update);
                }
            }
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due <= Time.time)
                {
                    invokes.Remove(inv);
                    if (Live(inv.owner))
                    {
                        inv.owner.SendMessage(inv.method);
                    }
                }
            }
            foreach (var co in coroutines.ToArray())
            {
                if (!co.done && co.Ready)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var b in current)
            {
                if (b.lateUpdate != null && b.started && Live(b))
                {
                    Run(b.lateUpdate);
                }
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Unity sends this itself when the application pauses or resumes; here only the host's
        /// call sends it.
        /// </summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
            {
                b.SendMessage("OnApplicationPause", paused);
            }
        }

        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                errors.Add(inner);
                Debug.LogError(inner);
            }
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }
    }
}
