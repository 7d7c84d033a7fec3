// Stand-in for Unity's engine components and assets: cameras, canvases, renderers, physics
// bodies and colliders, audio, animation, particles, text meshes, textures and the immediate GUI.
// All are plain data holders: nothing is rendered, simulated or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    // Assets
    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        internal TextAsset(byte[] data) { bytes = data; }
    }
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public Texture2D() { }
    }
    public class RenderTexture : Texture { }
    public class Sprite : Object
    {
    }
    public class Shader : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetFloat(string property, float value) { }
        public void SetTextureOffset(string property, Vector2 offset) { }
    }
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    // Rendering
    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Each call returns the same blank Material, made on first use; Unity instead copies the
        /// shared material into an instance for this renderer.
        /// </summary>
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
        /// <summary>
        /// Holds a single material: the getter returns a one-element array and a set keeps only the
        /// first element, where Unity keeps every slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) mat = value[0]; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera found, whereas Unity gives the camera that is rendering at that moment and
        /// null outside rendering.
        /// </summary>
        public static Camera current { get { return FindObjectOfType<Camera>(); } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }
        public int cullingMask { get; set; } = -1;
        /// <summary>
        /// The point is ignored: every ray starts at the camera and runs along its forward axis,
        /// while Unity casts through the given screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.forward); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }
    public sealed class CanvasGroup : Component
    {
        public bool interactable { get; set; } = true;
    }
    public sealed class CanvasRenderer : Component
    {
        public float alpha { get; private set; } = 1f;
        public void SetAlpha(float a) { alpha = a; }
    }

    // Physics bodies
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 centerOfMass { get; set; }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Velocity changes at once, not at the next physics step as in Unity; with mass 2 and
        /// fixedDeltaTime 0.02, a Force of (10,0,0) adds (0.1,0,0).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * dt / mass; break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += mode == ForceMode.VelocityChange ? torque : torque * Time.fixedDeltaTime / mass; }
        /// <summary>
        /// Full force anywhere inside the radius, and upwards added as a plain upward push; Unity
        /// weakens the force with distance.
        /// </summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwards)
        {
            Vector3 d = transform.position - position;
            if (radius > 0 && d.magnitude > radius) return;
            AddForce(d.normalized * force + Vector3.up * upwards, ForceMode.Impulse);
        }
        public bool detectCollisions { get; set; } = true;
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float rpm { get; set; }
    }
    public struct ContactPoint
    {
        public Vector3 point { get; set; }
    }
    /// <summary>What a collision message receives; built by whoever reports the collision.</summary>
    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }

    // Audio
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>One-shot clips played, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop or Pause, since no time passes here; Unity clears it
        /// when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; time = 0f; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
    }

    // Animation
    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state ?? ""; }
        /// <summary>True for the state's name with or without its layer ("Base Layer.Done" or "Done").</summary>
        public bool IsName(string name) { return state == name || "Base Layer." + state == name || state == "Base Layer." + name; }
        public int nameHash { get { return Animator.StringToHash(state.StartsWith("Base Layer.") ? state : "Base Layer." + state); } }
    }
    /// <summary>Reports the state it was told to play and keeps the parameters it was given.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        public float speed { get; set; } = 1f;
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(state); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }
    public class AnimationState
    {
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; } = 1f;
    }
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool isPlaying { get; private set; }
        public AnimationState this[string name]
        {
            get { if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name }; return s; }
        }
        public bool Play() { isPlaying = true; return true; }
    }

    // Particles
    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; }
        public int maxParticles { get; set; } = 1000;
    }

    // Text in the world
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
    }

    // Immediate GUI (nothing is drawn; a test may press a GUI button by its text)
    public class GUIStyle
    {
        public int fontSize { get; set; }
    }
    public static class GUI
    {
        /// <summary>The GUI button texts pressed in the next OnGUI pass.</summary>
        public static readonly HashSet<string> pressed = new HashSet<string>();
        /// <summary>The labels drawn in the last OnGUI pass.</summary>
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text) { labels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
        public static bool Button(Rect position, string text) { return pressed.Remove(text); }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
