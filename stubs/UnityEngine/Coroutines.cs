// Stand-in for the Unity engine (no engine here): coroutines, their yield instructions and Invoke,
// run by Engine.Frame in virtual time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal int waitFrame;
        internal double waitTime = -1;
        internal Func<bool> until;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static List<Coroutine> endOfFrame = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double time)> invokes =
            new List<(MonoBehaviour, string, double)>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine until it waits for something.</summary>
        private static void Step(Coroutine c)
        {
            c.until = null;
            c.waitFor = null;
            c.waitTime = -1;
            c.endOfFrame = false;
            c.waitFrame = Time.frameCount + 1;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        c.waitTime = Time.timeAsDouble + w.seconds;
                        return;
                    // This waits on the same game clock as WaitForSeconds; in Unity it counts
                    // unscaled real time.
                    case WaitForSecondsRealtime w:
                        c.waitTime = Time.timeAsDouble + w.seconds;
                        return;
                    case WaitForEndOfFrame:
                        c.endOfFrame = true;
                        endOfFrame.Add(c);
                        return;
                    case WaitUntil w:
                        if (w.predicate())
                            continue;
                        c.until = w.predicate;
                        return;
                    case Coroutine other:
                        if (other.done)
                            continue;
                        c.waitFor = other;
                        return;
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        private static bool Alive(Coroutine c) => !c.done && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy;

        private static bool Ready(Coroutine c)
        {
            if (c.endOfFrame || Time.frameCount < c.waitFrame)
                return false;
            if (c.waitFor != null)
                return c.waitFor.done;
            if (c.until != null)
            {
                try
                {
                    return c.until();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    c.done = true;
                    return false;
                }
            }
            if (c.waitTime >= 0)
                return Time.timeAsDouble >= c.waitTime - 1e-9;
            return true;
        }

        /// <summary>The frame's Invoke calls, then the coroutines' next steps.</summary>
        internal static void RunFrame()
        {
            foreach (var invoke in invokes.ToArray())
            {
                if (Time.timeAsDouble < invoke.time - 1e-9)
                    continue;
                invokes.Remove(invoke);
                if (!invoke.owner.destroyed && invoke.owner.gameObject.activeInHierarchy)
                    Engine.Call(invoke.owner, invoke.method);
            }
            foreach (Coroutine c in running.ToArray())
                if (Alive(c) && Ready(c))
                    Step(c);
            running.RemoveAll(c => !Alive(c));
        }

        internal static void RunEndOfFrame()
        {
            List<Coroutine> waiting = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (Coroutine c in waiting)
                if (Alive(c))
                    Step(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            if (Engine.FindMethod(owner.GetType(), method) == null)
                Debug.LogError($"Trying to Invoke method: {owner.GetType().Name}.{method} couldn't be called.");
            else
                invokes.Add((owner, method, Time.timeAsDouble + time));
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
                if (ReferenceEquals(c.owner, owner))
                    c.done = true;
        }

        internal static void Clear()
        {
            running.Clear();
            endOfFrame.Clear();
            invokes.Clear();
        }
    }
}
