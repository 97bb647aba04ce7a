// Stand-in for the Unity engine's rendering, audio and animation components. Rendering,
// audio, lights and materials only hold data (AudioSource.Play sets isPlaying); nothing is
// drawn or heard. Animator keeps the current state (Play/CrossFade), its normalizedTime
// growing with time, and the Bool/Float/Integer parameters; the legacy Animation
// keeps the clip it plays; nothing is animated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
        public bool orthographic;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags;
        float[] cullDistances = new float[32];
        public float[] layerCullDistances { get { return (float[])cullDistances.Clone(); } set { cullDistances = (float[])value.Clone(); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled Camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        /// <summary>A perspective projection of a world point to pixels, from the camera's pose.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic)
                return new Vector3(Screen.width / 2f + local.x / (orthographicSize * aspect) * Screen.width / 2f, Screen.height / 2f + local.y / orthographicSize * Screen.height / 2f, local.z);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Math.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            return new Vector3(Screen.width / 2f + local.x / z * f, Screen.height / 2f + local.y / z * f, local.z);
        }
        /// <summary>The ray through a pixel, starting on the near clip plane, as in Unity.</summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic)
            {
                var o = transform.position + transform.right * ((s.x - Screen.width / 2f) / (Screen.width / 2f) * orthographicSize * aspect) + transform.up * ((s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize);
                return new Ray(o + transform.forward * nearClipPlane, transform.forward);
            }
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var d = new Vector3(s.x - Screen.width / 2f, s.y - Screen.height / 2f, f);
            return new Ray(transform.position + transform.rotation * (d * (nearClipPlane / f)), transform.rotation * d.normalized);
        }
    }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake;
        public float volume = 1, pitch = 1, time;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing is heard, so isPlaying stays true until Stop, unlike Unity, where a non-looping
        /// clip stops by itself at its end.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
        public LightType type = LightType.Point;
    }
    public enum LightType { Spot, Directional, Point, Area }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from PNG data; the pixels are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Accepts only PNG and reads just the width and height from its header, unlike Unity,
            // which also decodes JPG and loads the pixels.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new Shader with that name, unlike Unity, which returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; foreach (var p in source.props) props[p.Key] = p.Value; }
        internal Material() { }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color c) { props[name] = c; }
        public Color GetColor(string name) { return props.TryGetValue(name, out var v) && v is Color c ? c : Color.white; }
        public void SetFloat(string name, float f) { props[name] = f; }
        public float GetFloat(string name) { return props.TryGetValue(name, out var v) && v is float f ? f : 0; }
        public void SetInt(string name, int i) { props[name] = (float)i; }
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor = Color.white;
        public static Material skybox;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public int sortingOrder;
        /// <summary>
        /// True whenever the renderer is enabled and its object active, unlike Unity, where it
        /// means some camera actually sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material material
        {
            // Returns the shared material itself, unlike Unity, which hands each renderer its own
            // copy. A change here reaches every renderer that shares it.
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return sharedMaterials[0]; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        /// <summary>
        /// Centred on the position and sized by the lossy scale, unlike Unity, whose bounds enclose
        /// the mesh as drawn.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> blendShapes = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) { blendShapes[index] = value; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }



    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public float length;
        public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
        /// <summary>
        /// Always false, unlike Unity, which reports whether the state's clip loops.
        /// </summary>
        public bool loop { get { return false; } }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public bool applyRootMotion;
        /// <summary>The root's motion in the last frame: nothing is animated, so none.</summary>
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        /// <summary>Seconds each state takes; one unless the host sets a state's length.</summary>
        public readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state the animator enters when it is enabled, as its controller's default.</summary>
        public string defaultState = "";
        /// <summary>The controller's transitions at a state's end, taken while a bool parameter is set: state → (next state, parameter).</summary>
        public readonly Dictionary<string, (string next, string when)> endTransitions = new Dictionary<string, (string, string)>();
        string state = "";
        float startTime;

        void OnEnable() { state = defaultState; startTime = Time.time; }

        public string CurrentState { get { Advance(); return state; } }
        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            startTime = Time.time - normalizedTime * Length(stateName);
        }
        /// <summary>Restarts the current state at that normalized time.</summary>
        public void ForceStateNormalizedTime(float normalizedTime) { Play(state, -1, normalizedTime); }
        /// <summary>
        /// Switches at once with no blend, unlike Unity, which blends between the states over the
        /// duration.
        /// </summary>
        public void CrossFade(string stateName, float duration) { Play(stateName); }
        public void CrossFade(string stateName, float duration, int layer) { Play(stateName); }
        public void CrossFade(string stateName, float duration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        float Length(string s) { return stateLengths.TryGetValue(s, out var l) ? l : 1f; }

        void Advance()
        {
            if (endTransitions.TryGetValue(state, out var t) && GetBool(t.when) && speed > 0 && (Time.time - startTime) * speed >= Length(state))
            {
                startTime += Length(state) / speed;
                state = t.next;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            Advance();
            float len = Length(state);
            return new AnimatorStateInfo { state = state, length = len, normalizedTime = len <= 0 ? 1 : (Time.time - startTime) * speed / len };
        }

        public void SetBool(string name, bool v) { parameters[name] = v; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float v) { parameters[name] = v; }
        /// <summary>
        /// The damping is ignored and the value is set at once, unlike Unity, which moves it toward
        /// the value over the damp time.
        /// </summary>
        public void SetFloat(string name, float v, float damp, float dt) { parameters[name] = v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }
        public void SetInteger(string name, int v) { parameters[name] = v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }

        // IK data, kept for the game's OnAnimatorIK code.
        readonly Dictionary<AvatarIKGoal, (float w, float rw, Vector3 p, Quaternion r)> ik = new Dictionary<AvatarIKGoal, (float, float, Vector3, Quaternion)>();
        public float lookAtWeight { get; private set; }
        public Vector3 lookAtPosition { get; private set; }
        public void SetIKPositionWeight(AvatarIKGoal g, float w) { var v = IK(g); ik[g] = (w, v.rw, v.p, v.r); }
        public void SetIKRotationWeight(AvatarIKGoal g, float w) { var v = IK(g); ik[g] = (v.w, w, v.p, v.r); }
        public void SetIKPosition(AvatarIKGoal g, Vector3 p) { var v = IK(g); ik[g] = (v.w, v.rw, p, v.r); }
        public void SetIKRotation(AvatarIKGoal g, Quaternion r) { var v = IK(g); ik[g] = (v.w, v.rw, v.p, r); }
        (float w, float rw, Vector3 p, Quaternion r) IK(AvatarIKGoal g) { return ik.TryGetValue(g, out var v) ? v : (0, 0, Vector3.zero, Quaternion.identity); }
        public void SetLookAtWeight(float w) { lookAtWeight = w; }
        public void SetLookAtWeight(float w, float body, float head) { lookAtWeight = w; }
        public void SetLookAtWeight(float w, float body, float head, float eyes, float clamp) { lookAtWeight = w; }
        public void SetLookAtPosition(Vector3 p) { lookAtPosition = p; }
    }
    /// <summary>The legacy animation component: Play(name) sets what plays; nothing is animated.</summary>
    public class Animation : Behaviour
    {
        public string CurrentClip { get; private set; } = "";
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Always returns true, and isPlaying never turns false again. In Unity, Play returns false
        /// for an unknown clip and isPlaying ends with the clip.
        /// </summary>
        public bool Play(string animation) { CurrentClip = animation; isPlaying = true; return true; }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public static class Screen
    {
        /// <summary>
        /// Fixed fields the host may set, unlike Unity, where these are read-only and report the
        /// real resolution.
        /// </summary>
        public static int width = 1280, height = 720;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
