// Stand-in for the Unity engine's services: Time, Random, Input, Screen, Application, Camera,
// Resources and the assets it loads (TextAsset, Sprite, AudioClip).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)StandIn.time;
        public static float deltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 1f / 60f;
    }

    public static class Random
    {
        static System.Random generator = new System.Random(1);
        internal static void Seed(int seed) => generator = new System.Random(seed);

        /// <summary>The maximum is excluded; bounds in either order.</summary>
        public static int Range(int min, int max) => min == max ? min : generator.Next(Math.Min(min, max), Math.Max(min, max));

        /// <summary>Both bounds included, in either order.</summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && StandIn.tapNow;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject o in StandIn.objects)
                {
                    Camera c = o.GetComponent<Camera>();
                    if (c && o.activeInHierarchy) return c;
                }
                return null;
            }
        }

        /// <summary>The camera's position is the screen's centre, 1080 / (2 x size) pixels a unit.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixels = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + (position.x - transform.position.x) * pixels,
                Screen.height / 2f + (position.y - transform.position.y) * pixels, position.z);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; internal set; }
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>A registered prefab, else a file under Resources/ beside the program: .json or .txt
        /// gives a TextAsset, .png a Sprite (100 pixels a unit), .wav an AudioClip; else null.</summary>
        public static Object Load(string path, Type type)
        {
            Object found = StandIn.Template(path);
            if (found == null && !StandIn.assets.TryGetValue(path, out found))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (File.Exists(file + ".json")) found = new TextAsset { text = File.ReadAllText(file + ".json") };
                else if (File.Exists(file + ".txt")) found = new TextAsset { text = File.ReadAllText(file + ".txt") };
                else if (File.Exists(file + ".png")) found = LoadSprite(file + ".png");
                else if (File.Exists(file + ".wav")) found = new AudioClip();
                if (found is null) return null;
                found.name = path;
                StandIn.assets[path] = found;
            }
            return type.IsInstanceOfType(found) ? found : null;
        }

        static Sprite LoadSprite(string file)
        {
            byte[] png = File.ReadAllBytes(file);
            // The PNG header's IHDR chunk holds width and height, big-endian, at bytes 16 and 20.
            float width = png.Length >= 24 ? (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]) : 0;
            float height = png.Length >= 24 ? (png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]) : 0;
            return new Sprite { bounds = new Bounds { size = new Vector3(width / 100, height / 100, 0) } };
        }
    }
}
