// Stand-in for the game engine, written from this project's calls: logging, quitting, resources,
// audio, the animator and the editor-only attributes and gizmos. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static bool isPlaying => true;

        /// <summary>The host ends after the frame that asked.</summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Resources
    {
        /// <summary>A WAV file of that name in the Resources folder as a clip, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (typeof(T) != typeof(AudioClip) || !File.Exists(file)) return null;
            byte[] wav = File.ReadAllBytes(file);
            // A plain 44-byte header: bytes per second at 28, the data's size at 40.
            return new AudioClip { name = path, length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28) } as T;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Sprite : Object
    {
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float time;
        private bool playing, paused;
        private float oneShotLeft;

        /// <summary>True while the clip or a one-shot sound plays.</summary>
        public bool isPlaying => playing || oneShotLeft > 0;

        public void Play()
        {
            if (!isActiveAndEnabled || !clip) return;
            time = 0;
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = paused = false;
            time = 0;
            oneShotLeft = 0;
        }

        public void Pause()
        {
            paused = playing;
            playing = false;
        }

        public void UnPause()
        {
            playing |= paused;
            paused = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (isActiveAndEnabled && oneShot) oneShotLeft = Math.Max(oneShotLeft, oneShot.length);
        }

        internal void Advance(float dt)
        {
            if (AudioListener.pause || !enabled) return;
            oneShotLeft -= dt;
            if (!playing) return;
            time += dt;
            if (time < clip.length) return;
            if (loop) time -= clip.length;
            else Stop();
        }
    }

    /// <summary>Keeps the triggers, floats and state that scripts set; nothing moves on its own.</summary>
    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private string state = "";

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool GetBool(string name) => triggers.Contains(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public void Play(string stateName) => state = stateName;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    /// <summary>Gizmos are editor-only: nothing calls OnDrawGizmos here and nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
