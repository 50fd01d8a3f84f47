// Stand-in for Unity's renderers, camera, particles, animator, colliders and assets: plain holders
// of the values the scripts set and read; nothing is drawn or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Texture : Object { }
    public sealed class Texture2D : Texture { }
    public sealed class MovieTexture : Texture
    {
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { return m_colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetTextureOffset(string name, Vector2 value) { }
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public void EnableKeyword(string keyword) { }
    }

    public class Renderer : Component
    {
        Material m_material;
        public bool enabled = true;
        // Each renderer gets its own material, as Unity's .material makes an instance.
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
        public Material sharedMaterial { get { return material; } set { m_material = value; } }
    }
    public class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour
    {
        // Unity sets this while a camera renders; nothing renders here, so a test sets it (stand-in only).
        public static Camera current { get; set; }
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        // No projection: screen space is the camera's local space, so the two calls invert each other.
        public Vector3 WorldToScreenPoint(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - transform.position); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + transform.rotation * p; }
    }

    public sealed class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float startLifetime = 5f;
        public float playbackSpeed = 1f;
        public float emissionRate = 10f;
        // Plays on awake; a system that does not loop has particles until their lifetime ends.
        readonly float m_start = Time.time;
        public int particleCount { get { return loop || Time.time < m_start + startLifetime ? 1 : 0; } }
        public bool loop = true;
        public bool isPlaying { get; private set; } = true;
        public bool IsAlive() { return particleCount > 0; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        public float speed = 1f;
        public void SetBool(string name, bool value) { m_params[name] = value; }
        public void SetInteger(string name, int value) { m_params[name] = value; }
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
    }

    public sealed class Canvas : Behaviour { }

    public class Collider : Component { public bool enabled = true; }
    public sealed class BoxCollider : Collider { public Vector3 center; public Vector3 size = Vector3.one; }
    public class Collider2D : Behaviour { }
    public class Collision { public GameObject gameObject { get; internal set; } }
    public class Collision2D { public GameObject gameObject { get; internal set; } }
}
