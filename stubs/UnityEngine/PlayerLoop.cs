// Заменитель цикла кадров движка Unity и его служб: PlayerLoop (кадр), Time, Input, Application,
// Debug, PlayerPrefs (простой файл), AudioSource и Animator (только запоминают), Sprite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Кадр сцены: Awake, Start, шаг физики, Update, затем нажатые клавиши отпускаются
    public static class PlayerLoop
    {
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();

        public static void Frame()
        {
            foreach (Behaviour behaviour in Behaviours().Where(awoken.Add))
            {
                Send(behaviour, "Awake");
            }
            foreach (Behaviour behaviour in Behaviours().Where(started.Add))
            {
                Send(behaviour, "Start");
            }
            Physics.Simulate(Time.deltaTime);
            foreach (Behaviour behaviour in Behaviours())
            {
                Send(behaviour, "Update");
            }
            Input.keys.Clear();
        }

        static List<Behaviour> Behaviours() => SceneManager.Active<Behaviour>();

        // Сообщение скрипту по имени метода, закрытые методы тоже; исключение печатается, кадр идёт дальше
        internal static void Send(Behaviour behaviour, string message, object argument = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log($"{e.InnerException.GetType().Name}: {e.InnerException.Message} ({behaviour.GetType().Name}.{message})");
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here, unlike Unity, which reports the measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        E,
        F,
        I,
        C,
        Escape,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // Хост нажимает клавишу на следующий кадр
        public static void Press(KeyCode key) => keys.Add(key);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting here and the process goes on, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Empty body: nothing is drawn, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // Настройки хранятся строками "ключ=значение" в файле path
    public static class PlayerPrefs
    {
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "PlayerPrefs.txt");
        /// <summary>
        /// Only float values are kept here, unlike Unity's PlayerPrefs, which also stores ints and
        /// strings.
        /// </summary>
        static Dictionary<string, float> prefs;

        public static string path
        {
            get => file;
            set
            {
                file = value;
                prefs = null;
            }
        }

        static Dictionary<string, float> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out float value) ? value : 0f;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    // Звук не слышен: источник только помнит, что играл
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    // Аниматор не анимирует: только хранит флаги
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => flags[name] = value;
        public bool GetBool(string name) => flags.TryGetValue(name, out bool value) && value;
    }

    public class Sprite : Object
    {
    }
}
