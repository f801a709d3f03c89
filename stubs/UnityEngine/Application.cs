// Stand-in for the game engine's runtime (UnityEngine): scene loading, frames, time, log and sound,
// printed as lines on standard output. A plain replacement, not a rebuild of the engine.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        private static string pendingLevel;

        /// <summary>For the host: builds the scene of that name from code.</summary>
        public static Action<string> sceneBuilder;

        public static string loadedLevelName { get; private set; }

        public static bool isPlaying { get { return true; } }

        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = name;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("url: " + url);
        }

        /// <summary>For the host: runs one frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            EnablePending();
            foreach (var b in Behaviours())
                if (b && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (var b in Behaviours())
                if (b && b.started) b.Call("Update");
            if (pendingLevel == null) return;
            loadedLevelName = pendingLevel;
            pendingLevel = null;
            GameObject.Drop(GameObject.scene.ToList());
            sceneBuilder(loadedLevelName);
            EnablePending();
        }

        private static void EnablePending()
        {
            foreach (var b in Behaviours())
                if (b && !b.enabledCalled)
                {
                    b.enabledCalled = true;
                    b.Call("OnEnable");
                }
        }

        private static MonoBehaviour[] Behaviours()
        {
            return Object.FindObjectsOfType<MonoBehaviour>();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>There is no sound device: a played clip is printed.</summary>
    public class AudioSource : Component
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
