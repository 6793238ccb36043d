// Stand-in for Unity's built-in components and assets the scripts use: Camera, Physics2D with BoxCollider2D,
// SpriteRenderer, Sprite, Texture2D, audio, Animator and ParticleSystem (state only, plus the clip events a
// scene gives an Animator), and AssetBundle over placeholder packs (a text file naming the sprites it holds).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic: a screen point is the world point in x and y.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.AllComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera"); }
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        internal bool Holds(Vector2 point)
        {
            Vector3 center = transform.position + (Vector3)offset;
            return Math.Abs(point.x - center.x) <= size.x / 2 && Math.Abs(point.y - center.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>The enabled box collider on an active object whose box holds the point (the latest made first).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = Engine.AllComponents().OfType<BoxCollider2D>().Reverse()
                .FirstOrDefault(b => b.enabled && b.gameObject.activeInHierarchy && b.Holds(origin));
            return new RaycastHit2D { collider = hit };
        }
    }

    public class Renderer : Component { public bool enabled = true; public int sortingOrder; }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public class Material : Object { }
    public class Texture : Object { public FilterMode filterMode; public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A blank sprite: a name and, when made from a texture, its size.</summary>
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip shot) { lastOneShot = shot; }
    }
    public static class AudioListener { public static bool pause; }

    /// <summary>Keeps its parameters. A clip event (scene data) sends a method to the object a time after a parameter takes a value.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public readonly List<ClipEvent> clipEvents = new List<ClipEvent>();

        public class ClipEvent { public string parameter; public object value; public float time; public string method; }

        void Set(string name, object value)
        {
            parameters[name] = value;
            foreach (ClipEvent e in clipEvents.Where(e => e.parameter == name && Equals(e.value, value)))
                Engine.After(e.time, () => { if (this != null && enabled && gameObject.activeInHierarchy) gameObject.SendMessage(e.method); });
        }
        public void SetBool(string name, bool value) { Set(name, value); }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetTrigger(string name) { Set(name, true); }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void Play(string state) { Set("state", state); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>A placeholder pack: each line of its file names a sprite, or a sprite sheet as "name count".</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Sprite[]> sprites = new Dictionary<string, Sprite[]>();

        /// <summary>The Android APK form "&lt;dataPath&gt;!assets/&lt;name&gt;" reads &lt;dataPath&gt;/assets/&lt;name&gt;; null when the file is not there.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            path = Engine.PackagePath(path);
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Trim().Split(' ');
                if (parts[0].Length == 0) continue;
                int count = parts.Length > 1 ? int.Parse(parts[1]) : 0;
                bundle.sprites[parts[0]] = count == 0
                    ? new[] { new Sprite { name = parts[0] } }
                    : Enumerable.Range(0, count).Select(i => new Sprite { name = parts[0] + "_" + i }).ToArray();
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return sprites.TryGetValue(name, out Sprite[] found) ? found[0] as T : null;
        }
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
        {
            return sprites.TryGetValue(name, out Sprite[] found) ? found.OfType<T>().ToArray() : new T[0];
        }
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

namespace UnityEngine
{
    /// <summary>No download cache is kept here: nothing to clean.</summary>
    public static class Caching { public static bool CleanCache() { return true; } }
}
