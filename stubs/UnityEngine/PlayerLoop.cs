// Stand-in for Unity's player loop: the messages, coroutines and end-of-frame destroys of one frame; host/ and tests call Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        private static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static float fixedAccumulator;
        private static int frame;
        private static bool inEndOfFrame;

        public static void Frame(float deltaTime = 1f / 60f)
        {
            frame++;
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                RunStarts();
            }
            // No LateUpdate is broadcast after Update here, unlike Unity, which sends it to every
            // active started script before rendering.
            Broadcast("Update");
            ResumeCoroutines(false);
            foreach (Camera cam in Object.FindObjectsOfType<Camera>())
            {
                cam.gameObject.SendMessage("OnPreRender");
                cam.gameObject.SendMessage("OnPostRender");
            }
            ResumeCoroutines(true);
            foreach (Object obj in pendingDestroys.ToArray())
            {
                DestroyNow(obj);
            }
            pendingDestroys.Clear();
        }

        public static void ApplicationPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Unloads everything, as a fresh start of the player (tests).</summary>
        public static void Clear()
        {
            foreach (GameObject go in GameObjects)
            {
                go.destroyed = true;
            }
            GameObjects.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            fixedAccumulator = 0;
            Time.Clear();
            Input.SetPointer(false, Vector3.zero);
            Input.BeginFrame();
            SceneManager.Clear();
        }

        internal static void Register(GameObject go)
        {
            GameObjects.Add(go);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroys.Contains(obj))
            {
                pendingDestroys.Add(obj);
            }
        }

        /// <summary>
        /// Destroyed objects and components get no OnDestroy message in this stub, unlike Unity,
        /// which sends it to their scripts.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.SetActive(false);
                go.transform.SetParent(null, false);
                MarkDestroyed(go);
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "OnDisable");
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                MarkDestroyed(child.gameObject);
            }
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            GameObjects.Remove(go);
            coroutines.RemoveAll(c => c.owner.gameObject == go);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was != now)
            {
                Propagate(go, now);
            }
        }

        private static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Collider collider && !active)
                {
                    Physics.Forget(collider);
                }
                if (c is Behaviour behaviour && behaviour.enabled)
                {
                    if (active)
                    {
                        Enable(behaviour);
                    }
                    else
                    {
                        Send(behaviour, "OnDisable");
                        StopCoroutines(behaviour);
                    }
                }
                else if (c is Behaviour sleeping && active && !sleeping.awoken)
                {
                    sleeping.awoken = true;
                    Send(sleeping, "Awake");
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Propagate(child.gameObject, active);
                }
            }
        }

        internal static void Enable(Behaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.isActiveAndEnabled)
            {
                Send(behaviour, "OnEnable");
                if (!behaviour.started)
                {
                    pendingStarts.Add(behaviour);
                }
            }
        }

        private static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                Behaviour[] starting = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (Behaviour behaviour in starting)
                {
                    if (!behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                }
            }
        }

        private static void Broadcast(string message, object value = null)
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour behaviour && behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                    {
                        Send(behaviour, message, value);
                    }
                }
            }
        }

        internal static void Send(Component target, string message, object value = null)
        {
            MethodInfo method = Find(target.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a message leaves Frame and skips the rest of the frame,
                // unlike Unity, which logs it and goes on with the next script.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            if (owner.isActiveAndEnabled)
            {
                coroutines.Add(coroutine);
                Step(coroutine);
            }
            else
            {
                Debug.LogWarning("Coroutine couldn't be started because " + owner.name + " is inactive");
                coroutine.done = true;
            }
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner)
                {
                    c.done = true;
                }
            }
            coroutines.RemoveAll(c => c.owner == owner);
        }

        internal static void StopCoroutines(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour owner)
            {
                StopCoroutines(owner);
            }
        }

        private static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.waitingFor = c.routine.Current;
            c.yieldFrame = frame;
            c.yieldedLate = inEndOfFrame;
            if (c.waitingFor is WaitForSeconds wait)
            {
                c.resumeTime = Time.time + wait.seconds;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                bool ready;
                if (c.waitingFor is WaitForEndOfFrame)
                {
                    ready = endOfFrame && (c.yieldFrame < frame || !c.yieldedLate);
                }
                else if (endOfFrame)
                {
                    ready = false;
                }
                else if (c.waitingFor is WaitForSeconds)
                {
                    ready = Time.time >= c.resumeTime;
                }
                else if (c.waitingFor is Coroutine inner)
                {
                    ready = inner.done;
                }
                else
                {
                    ready = c.yieldFrame < frame;
                }
                if (ready)
                {
                    Step(c);
                }
            }
            inEndOfFrame = false;
        }
    }
}
