// Stand-in for the Unity engine (headless, nothing is drawn): scenes, resources, camera, audio that
// prints each play, UI components and events.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXPlayer, LinuxPlayer }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EndlessRunner");
        /// <summary>The player of the OS it runs on, never an editor.</summary>
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object { }

    public class Material : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>Stand-in driver: makes an object loadable under path, as a prefab out of any scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject obj)
            {
                obj.m_Asset = true;
                Engine.s_Roots.Remove(obj);
            }
            s_Assets[path] = asset;
        }

        /// <summary>A registered object, else a file under the Resources folder beside the game.</summary>
        public static Object Load(string path)
        {
            if (s_Assets.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0) return null;
            string ext = Path.GetExtension(files[0]);
            asset = ext == ".json" || ext == ".txt" ? new TextAsset { text = File.ReadAllText(files[0]) } : new AudioClip();
            asset.name = Path.GetFileName(path);
            return s_Assets[path] = asset;
        }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => Array.Find(Object.FindObjectsOfType<Camera>(), c => c.tag == "MainCamera");

        /// <summary>A flat mapping onto a 720 x 1280 screen; z is the distance.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * 720 + 360, d.y * 720 + 640, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 360) / 720, (p.y - 640) / 720, p.z);
    }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool value) && value;
    }

    /// <summary>The speaker's stand-in: prints a line for each play.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float volume = 1, pitch = 1;

        public void Play()
        {
            isPlaying = true;
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip sound) => Console.WriteLine($"[audio] {sound?.name}{(loop ? " (loop)" : "")} volume {volume:0.##} pitch {pitch:0.##}");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static string s_Active, s_LoadingName;
        internal static AsyncOperation s_Loading;

        /// <summary>Stand-in driver: registers the builder that makes a scene's objects.</summary>
        public static void AddScene(string name, Action builder) => s_Builders[name] = builder;

        public static Scene GetActiveScene() => new Scene { name = s_Active };

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in Engine.s_Roots.ToArray())
                if (!root.m_DontDestroy) Engine.DestroyNow(root);
            s_Active = name;
            Engine.Build(s_Builders[name]);
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            s_LoadingName = name;
            return s_Loading = new AsyncOperation();
        }

        /// <summary>Progress waits at 0.9 while activation is held; once allowed the scene loads.</summary>
        internal static void EndFrame()
        {
            if (s_Loading == null) return;
            s_Loading.progress = 0.9f;
            if (!s_Loading.allowSceneActivation) return;
            AsyncOperation op = s_Loading;
            s_Loading = null;
            LoadScene(s_LoadingName);
            op.progress = 1;
            op.isDone = true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners run in the order they were added.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Fires onValueChanged in a frame in which its content has moved.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
        Vector3 m_Last;

        void Update()
        {
            Vector3 p = content.localPosition;
            if (p.x == m_Last.x && p.y == m_Last.y) return;
            m_Last = p;
            onValueChanged.Invoke(new Vector2(p.x, p.y));
        }
    }
}
