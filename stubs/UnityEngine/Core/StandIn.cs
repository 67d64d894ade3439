// Stand-in entry point (not in Unity): runs frames, registers scenes and prefabs, feeds input, resets the world. Not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        public const float DefaultDeltaTime = 1f / 30f;

        private static List<Action> s_nextFrame = new List<Action>();
        private static bool s_inFrame;

        public static event Action<Component, string> TextChanged;

        internal static event Action FixedStep;
        internal static event Action AfterUpdate;
        internal static event Action OnReset;

        public static void Frame(float deltaTime = DefaultDeltaTime)
        {
            if (s_inFrame)
            {
                throw new InvalidOperationException("StandIn.Frame called from inside a frame.");
            }
            s_inFrame = true;
            try
            {
                // 1. a pending LoadScene
                SceneManager.RunPendingLoad();
                // 2. time
                Time.Advance(deltaTime);
                // 3. actions queued for this frame
                RunNextFrameActions();
                // 4. physics, FixedUpdate, WaitForFixedUpdate (a script enabled since the last frame starts first, as in Unity)
                Engine.RunStarts();
                // Each frame runs exactly one fixed step whatever deltaTime is, unlike Unity,
                // which runs FixedUpdate zero or more times per frame to keep pace with
                // Time.fixedDeltaTime, so a large deltaTime here still gives one physics step and
                // one FixedUpdate.
                Raise(FixedStep);
                Engine.Registries[Engine.FixedUpdateSlot].Run();
                Scheduler.RunFixedWaiters();
                // 5. Start, Update
                Engine.RunStarts();
                Engine.Registries[Engine.UpdateSlot].Run();
                // 6. navigation
                Raise(AfterUpdate);
                // 7. Invokes, coroutines waiting on null or WaitForSeconds
                Scheduler.RunDueInvokes();
                Scheduler.RunFrameWaiters();
                // 8. LateUpdate, WaitForEndOfFrame
                Engine.Registries[Engine.LateUpdateSlot].Run();
                Scheduler.RunEndOfFrameWaiters();
                // 9. destroys, keys released
                Engine.RunPendingDestroys();
                Input.EndFrame();
            }
            finally
            {
                s_inFrame = false;
            }
        }

        public static void Play(float seconds, float deltaTime = DefaultDeltaTime)
        {
            if (deltaTime <= 0f)
            {
                throw new ArgumentOutOfRangeException("deltaTime");
            }
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Frame(deltaTime);
            }
        }

        public static void Reset()
        {
            Engine.DestroyEverything();
            Object.s_generation++;
            Engine.Clear();
            Scheduler.Clear();
            s_nextFrame = new List<Action>();
            SceneManager.Clear();
            Time.Clear();
            Input.Clear();
            LayerMask.Clear();
            Application.quitRequested = false;
            Random.InitState(0);    // a fresh start draws the same numbers, so a test replays the same game
            Raise(OnReset);
        }

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.Register(name, build);
        }

        public static GameObject MakePrefab(GameObject root)
        {
            Engine.MakeAsset(root);
            return root;
        }

        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        public static void SetAxis(string name, float value)
        {
            Input.SetAxis(name, value);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.SetMousePosition(position);
        }

        public static string persistentDataPath
        {
            get { return Application.persistentDataPathValue; }
            set { Application.persistentDataPathValue = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return Application.systemLanguageValue; }
            set { Application.systemLanguageValue = value; }
        }

        public static bool quitRequested
        {
            get { return Application.quitRequested; }
        }

        internal static void RaiseTextChanged(Component text, string value)
        {
            Action<Component, string> handler = TextChanged;
            if (handler != null)
            {
                handler(text, value);
            }
        }

        // Runs at step 3 of the next frame.
        internal static void NextFrame(Action action)
        {
            if (action != null)
            {
                s_nextFrame.Add(action);
            }
        }

        // To every MonoBehaviour on target that has the method (enabled or not), in its 1-argument or 0-argument form.
        internal static void SendMessage(GameObject target, string method, object argument)
        {
            if (Object.IsNullOrDead(target))
            {
                return;
            }
            // When no behaviour on the target has the method, nothing at all is logged, unlike
            // Unity's SendMessage with its default RequireReceiver option, which logs an error
            // that the message has no receiver.
            Component[] components = target.m_components.ToArray();
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour is null || behaviour.IsDead)
                {
                    continue;
                }
                MethodInfo[] receivers = behaviour.Info.GetReceivers(method);
                MethodInfo withArgument = receivers[0];
                object[] arguments = null;
                MethodInfo chosen = null;
                if (withArgument != null)
                {
                    Type parameterType = withArgument.GetParameters()[0].ParameterType;
                    if (argument == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(argument))
                    {
                        chosen = withArgument;
                        arguments = new object[] { argument };
                    }
                }
                if (chosen == null)
                {
                    chosen = receivers[1];
                }
                if (chosen == null)
                {
                    continue;
                }
                try
                {
                    chosen.Invoke(behaviour, arguments);
                }
                catch (TargetInvocationException exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private static void RunNextFrameActions()
        {
            if (s_nextFrame.Count == 0)
            {
                return;
            }
            List<Action> actions = s_nextFrame;
            s_nextFrame = new List<Action>();
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate handler in handlers.GetInvocationList())
            {
                try
                {
                    ((Action)handler)();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }
}
