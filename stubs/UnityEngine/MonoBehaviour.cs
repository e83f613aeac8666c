// Stand-in for UnityEngine: MonoBehaviour, a script whose messages (Awake, Start, Update, ...) the frame loop sends by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal Action update;
        internal Action lateUpdate;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.PendingInvoke { owner = this, method = methodName, due = Time.time + time });
        }

        internal void RunAwake()
        {
            if (awoken)
            {
                return;
            }
            awoken = true;
            update = Message("Update");
            lateUpdate = Message("LateUpdate");
            EngineLoop.behaviours.Add(this);
            SendMessage("Awake");
        }

        internal void RunDestroy()
        {
            EngineLoop.behaviours.Remove(this);
            if (awoken)
            {
                SendMessage("OnDestroy");
            }
        }

        internal void SendMessage(string message, params object[] args)
        {
            var m = FindMessage(GetType(), message, args.Length);
            if (m != null)
            {
                EngineLoop.Run(() => m.Invoke(this, args));
            }
        }

        private Action Message(string message)
        {
            var m = FindMessage(GetType(), message, 0);
            return m == null ? null : (Action)m.CreateDelegate(typeof(Action), this);
        }

        // Unity finds a message on the type or its bases, whatever its access.
        internal static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argCount && !m.IsGenericMethod)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private float resumeAt;
        private int stepFrame;
        private Coroutine waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready
        {
            // Every yield, WaitForEndOfFrame included, resumes on a later frame at the earliest,
            // while Unity resumes WaitForEndOfFrame within the same frame, after rendering.
            get { return EngineLoop.frameCount > stepFrame && Time.time >= resumeAt && (waitingFor == null || waitingFor.done); }
        }

        // Runs the routine up to its next yield; a yielded IEnumerator runs inside it, a yielded Coroutine is waited for.
        internal void Step()
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return;
            }
            waitingFor = null;
            stepFrame = EngineLoop.frameCount;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more = false;
                EngineLoop.Run(() => more = top.MoveNext());
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds wait)
                {
                    resumeAt = Time.time + wait.seconds;
                }
                waitingFor = yielded as Coroutine;
                return;
            }
            done = true;
        }
    }
}
