// Stand-in for the game engine's assets and device services (UnityEngine): sprites, textures,
// text assets, Resources (a Resources folder shipped beside the game), PlayerPrefs (kept in a
// file), audio, animation, particles and the immediate-mode GUI. What they would show or play
// goes to the player log, one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }

    public class TextMesh : Component { }

    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The asset whose file, of any extension, stands at path under Resources; null if none.
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string folder = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string name = Path.GetFileName(path);
            asset = Path.GetExtension(file) is ".png" or ".jpg" ? new Texture2D { name = name } : new TextAsset { name = name, text = File.ReadAllText(file) };
            return loaded[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite)) return Load(path) as T;
            return Load(path) is Texture2D texture ? (T)(Object)Sprite(path, texture.name) : null;
        }

        static Sprite Sprite(string path, string name)
        {
            if (!loaded.TryGetValue(path + "#sprite", out Object sprite)) loaded[path + "#sprite"] = sprite = new Sprite { name = name };
            return (Sprite)sprite;
        }
    }

    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Open(string path)
        {
            file = path;
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static string GetString(string key) { return values.TryGetValue(key, out string value) ? value : ""; }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteAll() { values.Clear(); }

        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { EngineHost.Write("audio: " + clip.name); }
    }

    public class Animation : Behaviour
    {
        public void Play(string animation) { EngineHost.Write("animation " + name + ": " + animation); }
        public void PlayQueued(string animation) { EngineHost.Write("animation " + name + " queued: " + animation); }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; }
        public void Play(bool withChildren) { EngineHost.Write("particles " + name + ": play"); }
        public void Clear() { EngineHost.Write("particles " + name + ": clear"); }
        public void Stop() { EngineHost.Write("particles " + name + ": stop"); }
    }

    // Draws into the screen's pixels: groups move the origin and clip what is inside them. A frame
    // whose drawing differs from the last one's goes to the log as one line.
    public static class GUI
    {
        static readonly Stack<(float x, float y, Rect clip)> groups = new Stack<(float, float, Rect)>();
        static readonly List<string> drawn = new List<string>();
        internal static string last = "";

        internal static void BeginFrame()
        {
            groups.Clear();
            groups.Push((0, 0, new Rect(0, 0, Screen.width, Screen.height)));
            drawn.Clear();
        }

        internal static void EndFrame()
        {
            string frame = string.Join("; ", drawn);
            if (frame != last && frame != "") EngineHost.Write("gui: " + frame);
            last = frame;
        }

        static Rect Place(Rect r)
        {
            var (x, y, clip) = groups.Peek();
            float left = Math.Max(x + r.x, clip.x), top = Math.Max(y + r.y, clip.y);
            float right = Math.Min(x + r.x + r.width, clip.x + clip.width), bottom = Math.Min(y + r.y + r.height, clip.y + clip.height);
            return new Rect(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
        }

        public static void BeginGroup(Rect position)
        {
            var (x, y, _) = groups.Peek();
            groups.Push((x + position.x, y + position.y, Place(position)));
        }

        public static void EndGroup() { groups.Pop(); }

        public static void Box(Rect position, Texture image)
        {
            Rect r = Place(position);
            drawn.Add("box " + Math.Round(r.x) + "," + Math.Round(r.y) + " " + Math.Round(r.width) + "x" + Math.Round(r.height) + " " + (image == null ? "none" : image.name));
        }
    }
}
