// Test helpers: each test starts the game afresh through the example's scenes, with its own save
// folder and seed, and reads what the scripts changed.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static StringWriter Log;
    public static string Dir;

    /// <summary>A fresh start: the engine emptied and the game's static state cleared, as in a new process.</summary>
    public static void Start(string save = null, int seed = 1, string dir = null)
    {
        Engine.Reset();
        foreach (Type type in typeof(Ball).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsInitOnly && !field.IsLiteral) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        PlatformSdk.videoReady = false;
        Dir = dir ?? Directory.CreateTempSubdirectory("runner").FullName;
        if (save != null) File.WriteAllText(Path.Combine(Dir, "SaveData.json"), save);
        Log = new StringWriter();
        Console.SetOut(Log);
        Example.Start(Dir, seed);
    }

    public static void Home(string save = null) { Start(save); Do("wait 1.1"); }
    public static void Shop(string save = null) { Home(save); Do("click Shop", "wait 1.5"); }
    public static Ball Game(string save = null, int seed = 1) { Start(save, seed); Do("wait 1.1", "click Play", "wait 2"); return Find<Ball>(); }

    public static void Do(params string[] lines) { foreach (string line in lines) Example.Do(line); }

    /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds = 5)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < seconds / Time.deltaTime, "timed out");
            Engine.Frame();
        }
    }

    public static T Find<T>(string name = null) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);

    public static bool Shown(string name) => Find<Transform>(name) != null;
    public static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;
    public static string Scene => SceneManager.GetActiveScene().name;
    public static SaveData Save => GameSaveData.Instance.SaveData;
    public static bool Logged(string text) => Log.ToString().Contains(text);

    /// <summary>Spawns a prefab on the active track as HitObjectManage does, dz ahead of the ball.</summary>
    public static HitObject Place(string type, float x, float dz)
    {
        Ball ball = Find<Ball>();
        GameObject obj = UnityEngine.Object.Instantiate((GameObject)Resources.Load("HitObject/" + type), Find<HitObjectManage>().transform);
        obj.transform.position = new Vector3(x, 0, ball.transform.position.z + dz);
        HitObject hit = obj.GetComponent<HitObject>();
        hit.Type = type;
        hit.Show();
        return hit;
    }

    /// <summary>Hides what both tracks have spawned and moves their spawning far away.</summary>
    public static void ClearTrack(Ball ball)
    {
        foreach (GameObject track in ball.m_Track)
        {
            HitObjectManage manage = track.transform.GetChild(track.transform.childCount - 1).GetComponent<HitObjectManage>();
            manage.m_StartPos = 10000;
            for (int i = 0; i < manage.transform.childCount; i++) manage.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
