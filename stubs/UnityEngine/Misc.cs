// Stand-in for Unity's UnityEngine Time, Input, LayerMask, Renderer, MeshRenderer, Material, AudioClip, AudioSource and AudioListener.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Advanced by Engine.Frame: time is the game time at the frame's start. Nothing scales time, so timeScale is 1.</summary>
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float timeScale { get { return 1f; } }
    }

    /// <summary>Set by the host (Engine.MousePosition, MouseDown, MouseUp, KeyDown); the Down/Up edges last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.MousePosition; } }
        public static bool GetMouseButtonDown(int button) { return Engine.mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return Engine.mouseUp[button]; }
        public static bool GetKeyDown(string name) { return Engine.keysDown.Contains(name); }

        /// <summary>By the key's name in lower case: KeyCode.Space is "space".</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key.ToString().ToLowerInvariant()); }
    }

    public struct LayerMask
    {
        /// <summary>The index of the layer in Engine.LayerNames, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(Engine.LayerNames, layerName);
        }
    }

    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;

        /// <summary>Stand-in only: the mesh's local size (centred on the object), giving bounds.</summary>
        public Vector3 localSize { get; set; } = Vector3.one;

        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
        }

        /// <summary>The world axis-aligned box of the mesh, scaled by the transform.</summary>
        public Bounds bounds { get { return transform.WorldBox(Vector3.zero, localSize); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Keeps the texture offsets and scales it is given.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 offset; return offsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>No sound is played.</summary>
    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    /// <summary>No sound is played; the volume is kept.</summary>
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
