// Stand-in for the Unity engine's MonoBehaviour, its Invoke and coroutines, and the engine's frame
// loop (EngineLoop, which the example and the tests drive in place of the engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A Coroutine or nested IEnumerator that a routine yields only waits one frame in this stub,
    /// unlike Unity, which waits for it to finish.
    /// </summary>
    public class MonoBehaviour : Component
    {
        // A pending Invoke (method) or a suspended coroutine (routine), due at a time from a frame on.
        class Pending
        {
            public float time;
            public int frame;
            public string method;
            public IEnumerator routine;
        }

        readonly List<Pending> pending = new List<Pending>();
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            pending.Add(new Pending { time = EngineLoop.time + time, frame = EngineLoop.frame + 1, method = methodName });
        }

        public void CancelInvoke(string methodName)
        {
            pending.RemoveAll(p => p.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
            return new Coroutine();
        }

        void Resume(IEnumerator routine)
        {
            if (!routine.MoveNext())
                return;
            float wait = routine.Current is WaitForSeconds delay ? delay.seconds : 0f;
            pending.Add(new Pending { time = EngineLoop.time + wait, frame = EngineLoop.frame + 1, routine = routine });
        }

        internal void RunDue()
        {
            foreach (Pending due in pending.Where(p => p.frame <= EngineLoop.frame && p.time <= EngineLoop.time).ToList())
            {
                if (destroyed)
                    return;
                pending.Remove(due);
                if (due.routine != null)
                    Resume(due.routine);
                else
                    Call(due.method);
            }
        }

        // Calls a message method (Awake, Start, Update or an invoked one), public or private.
        internal void Call(string methodName)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    // The return value is dropped, so an IEnumerator Start is not run as a
                    // coroutine in this stub, unlike Unity, which starts it.
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public sealed class Coroutine
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The engine's player loop: Step runs one frame, Reset drops the whole scene.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static float time;
        internal static int frame;

        /// <summary>
        /// One frame: Start for the new active behaviours, Update for the active ones, due invokes and
        /// coroutines, then the destroys of the frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Runs(behaviour))
                    behaviour.Call("Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                // Coroutines resume here even when the GameObject is inactive, unlike Unity, which
                // stops a behaviour's coroutines when its GameObject is deactivated.
                if (!behaviour.destroyed)
                    behaviour.RunDue();
            }
            Input.EndFrame();
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        public static void Reset()
        {
            foreach (GameObject obj in objects.ToList())
                DestroyNow(obj);
            toDestroy.Clear();
            time = 0f;
            frame = 0;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj)
                toDestroy.Add(obj);
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static void DestroyNow(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component component in gameObject.components)
                    component.destroyed = true;
                gameObject.transform.SetParent(null);
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }
}
