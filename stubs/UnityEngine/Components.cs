// Stand-ins for Unity's built-in components and services that the game calls: renderers and
// materials, Animator, AudioSource, Camera, 2D colliders and raycasts, Time, Input, Debug,
// PlayerPrefs (kept in a plain file) and Resources (text assets read from the Resources folder
// beside the game's library). Animation triggers and sounds are printed, not played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial = new Material();
        private Material own;

        // The renderer's own copy, made on first use, as in Unity.
        public Material material
        {
            get => own ??= new Material(sharedMaterial);
            set => own = value;
        }

        internal override void ClonedFrom(Component source)
        {
            Renderer from = (Renderer)source;
            sharedMaterial = from.own ?? from.sharedMaterial;
            own = null;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger)
        {
            if (gameObject.inScene)
                Engine.Print("anim: " + name + " " + trigger);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Engine.Print("sound: " + clip.name);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A plain field, unlike Unity's property, which looks up the enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main;
        public float orthographicSize = 8;
        public int pixelWidth = 720;
        public int pixelHeight = 1280;

        private float PixelsPerUnit => pixelHeight / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - pixelWidth / 2f) / PixelsPerUnit,
            transform.position.y + (p.y - pixelHeight / 2f) / PixelsPerUnit, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) * PixelsPerUnit + pixelWidth / 2f,
            (p.y - transform.position.y) * PixelsPerUnit + pixelHeight / 2f, 0);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // With a zero direction: the first active box collider that holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored here and only box colliders count, each centred on its
            // object's position with no offset, scale or rotation, unlike Unity, which casts along
            // the direction and tests every 2D collider shape.
            foreach (GameObject go in Engine.SceneObjects.Where(g => g.activeInHierarchy).ToList())
                foreach (BoxCollider2D box in go.components.OfType<BoxCollider2D>())
                {
                    Vector3 c = go.transform.position;
                    if (box.enabled && Math.Abs(origin.x - c.x) <= box.size.x / 2 && Math.Abs(origin.y - c.y) <= box.size.y / 2)
                        return new RaycastHit2D { collider = box };
                }
            return new RaycastHit2D();
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
        public static float time;
    }

    // The pointer: the start and the tests press, move and release it; a press or a release is
    // seen for the one frame that follows it.
    public static class Input
    {
        public static Vector3 mousePosition;
        private static bool down, up;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        public static void Press(Vector3 position) { mousePosition = position; down = true; }
        public static void Release() { up = true; }
        internal static void EndFrame() { down = up = false; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Folder, path + ".txt");
            // Only TextAsset loads, from a .txt file, and any other type gives null, unlike Unity,
            // which loads assets of any type.
            return type == typeof(TextAsset) && File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    // Kept across runs in a plain file of key=value lines.
    public static class PlayerPrefs
    {
        public static string FilePath = "playerprefs.txt";
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every set is written to the file at once, unlike Unity, which writes prefs to disk
            // on Save or on quitting.
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
