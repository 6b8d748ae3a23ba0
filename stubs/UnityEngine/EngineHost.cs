// Stand-in for Unity's engine: the host surface (not Unity API). The start program and the tests drive the
// engine through it: scenes, frames, application events, input, and a reset between tests.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        // SceneManager.LoadScene(name) destroys every object not kept with DontDestroyOnLoad, then calls build.
        public static void RegisterScene(string name, Action build) => PlayerLoop.s_scenes[name] = build;

        // One frame: advances Time, runs Start for new components, Update, coroutines, invokes, LateUpdate, then the
        // deferred Destroys (and a scene load asked for during the frame).
        public static void Step(float deltaTime = 1f / 60f) => PlayerLoop.Step(deltaTime);

        public static void StepFrames(int n) { for (int i = 0; i < n; i++) Step(); }

        // No coroutine is running and no Invoke is pending.
        public static bool IsIdle => PlayerLoop.s_coroutines.Count == 0 && PlayerLoop.s_invokes.Count == 0;

        public static void SendApplicationPause(bool paused) => PlayerLoop.SendToAll("OnApplicationPause", paused);
        public static void SendApplicationFocus(bool focused) => PlayerLoop.SendToAll("OnApplicationFocus", focused);

        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);

        // The device's screen, in pixels and dots per inch.
        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        // An asset the host built, which Resources.Load answers under path. A prefab is a GameObject kept under an
        // inactive parent, so that it does not run itself while its copies do.
        public static void RegisterAsset(string path, Object asset) => Resources.s_assets[path] = asset;

        // Destroys every object (calling OnDestroy), forgets the registered scenes and assets, and sets Time back to 0.
        public static void Reset()
        {
            PlayerLoop.Reset();
            Resources.s_assets.Clear();
            Time.Reset();
            Input.Reset();
            SetScreen(1080, 1920, 420f);
        }
    }
}
