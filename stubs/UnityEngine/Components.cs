// Stand-in for the Unity engine's rendering, audio and animation components. Rendering,
// audio, lights and materials only hold data (AudioSource.Play sets isPlaying); nothing is
// drawn or heard. Animator keeps the current state (Play/CrossFade), its normalizedTime
// growing with time, and the Bool/Float/Integer/Trigger parameters; the legacy Animation
// keeps the clip it plays; nothing is animated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;
        public CameraClearFlags clearFlags;
        float[] cullDistances = new float[32];
        public float[] layerCullDistances { get { return (float[])cullDistances.Clone(); } set { cullDistances = (float[])value.Clone(); } }
        public bool layerCullSpherical { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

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
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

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
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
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
        /// <summary>The world point at a pixel, s.z units in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var r = ScreenPointToRay(s);
            return r.origin + r.direction * ((s.z - nearClipPlane) / Vector3.Dot(r.direction, transform.forward));
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
        public void Render() { }
    }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake, mute;
        public float volume = 1, pitch = 1, time, spatialBlend;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1, range = 10, spotAngle = 30, shadowStrength = 1;
        public Color color = Color.white;
        public LightType type = LightType.Point;
        public LightShadows shadows;
    }
    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }

    public class Texture : Object
    {
        public int width = 1, height = 1;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from PNG data; the pixels are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
        public void Apply() { }
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
    }
    public class RenderTexture : Texture { }
    public class Cubemap : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        public int renderQueue;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; foreach (var p in source.props) props[p.Key] = p.Value; }
        internal Material() { }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color c) { props[name] = c; }
        public Color GetColor(string name) { return props.TryGetValue(name, out var v) && v is Color c ? c : Color.white; }
        public void SetFloat(string name, float f) { props[name] = f; }
        public float GetFloat(string name) { return props.TryGetValue(name, out var v) && v is float f ? f : 0; }
        public void SetInt(string name, int i) { props[name] = (float)i; }
        public void SetTexture(string name, Texture t) { props[name] = t; }
        public Texture GetTexture(string name) { return props.TryGetValue(name, out var v) ? v as Texture : null; }
        public void SetTextureOffset(string name, Vector2 o) { props[name + "_ST"] = o; }
        public bool HasProperty(string name) { return true; }
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor = Color.white, ambientLight = Color.white, fogColor = Color.gray, ambientEquatorColor, ambientGroundColor;
        public static Material skybox;
        public static bool fog;
        public static float fogDensity, ambientIntensity = 1;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material material
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return sharedMaterials[0]; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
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
        public Mesh sharedMesh;
        public Transform rootBone;
        public Transform[] bones = new Transform[0];
        readonly Dictionary<int, float> blendShapes = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) { blendShapes[index] = value; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth, endWidth;
        public bool useWorldSpace = true;
        readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
        public void SetPosition(int i, Vector3 p) { points[i] = p; }
        public Vector3 GetPosition(int i) { return points.TryGetValue(i, out var p) ? p : Vector3.zero; }
        public void SetVertexCount(int n) { positionCount = n; }
    }
    public class TrailRenderer : Renderer { public float time; public void Clear() { } }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
    }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool loop;
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Emit(int count) { }
        public void Clear() { }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public struct EmissionModule { internal ParticleSystem system; public bool enabled { get { return system.emitting; } set { system.emitting = value; } } }
        internal bool emitting = true;
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public float length;
        public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
        public int shortNameHash { get { return Animator.StringToHash(state ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (state ?? "")); } }
        public bool loop { get { return false; } }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        public bool applyRootMotion;
        /// <summary>The root's motion in the last frame: nothing is animated, so none.</summary>
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public AnimatorCullingMode cullingMode;
        /// <summary>Seconds each state takes; one unless the host sets a state's length.</summary>
        public readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state the animator enters when it is enabled, as its controller's default.</summary>
        public string defaultState = "";
        string state = "";
        float startTime;

        void OnEnable() { state = defaultState; startTime = Time.time; }

        public string CurrentState { get { return state; } }
        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            startTime = Time.time - normalizedTime * Length(stateName);
        }
        /// <summary>Restarts the current state at that normalized time.</summary>
        public void ForceStateNormalizedTime(float normalizedTime) { Play(state, -1, normalizedTime); }
        public void CrossFade(string stateName, float duration) { Play(stateName); }
        public void CrossFade(string stateName, float duration, int layer) { Play(stateName); }
        public void CrossFade(string stateName, float duration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public void CrossFadeInFixedTime(string stateName, float duration) { Play(stateName); }
        float Length(string s) { return stateLengths.TryGetValue(s, out var l) ? l : 1f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            float len = Length(state);
            return new AnimatorStateInfo { state = state, length = len, normalizedTime = len <= 0 ? 1 : (Time.time - startTime) * speed / len };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = "" }; }
        public bool IsInTransition(int layer) { return false; }

        public void SetBool(string name, bool v) { parameters[name] = v; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float v) { parameters[name] = v; }
        public void SetFloat(string name, float v, float damp, float dt) { parameters[name] = v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }
        public void SetInteger(string name, int v) { parameters[name] = v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetTrigger(string name) { parameters[name] = "trigger"; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public bool IsTriggerSet(string name) { return parameters.TryGetValue(name, out var v) && (v as string) == "trigger"; }
        public void SetLayerWeight(int layer, float w) { }
        public void Rebind() { state = ""; }
        public static int StringToHash(string name) { int h = 0; foreach (var ch in name) h = h * 31 + ch; return h; }

        // IK data, kept for the game's OnAnimatorIK code.
        readonly Dictionary<AvatarIKGoal, (float w, float rw, Vector3 p, Quaternion r)> ik = new Dictionary<AvatarIKGoal, (float, float, Vector3, Quaternion)>();
        public float lookAtWeight { get; private set; }
        public Vector3 lookAtPosition { get; private set; }
        public void SetIKPositionWeight(AvatarIKGoal g, float w) { var v = IK(g); ik[g] = (w, v.rw, v.p, v.r); }
        public void SetIKRotationWeight(AvatarIKGoal g, float w) { var v = IK(g); ik[g] = (v.w, w, v.p, v.r); }
        public void SetIKPosition(AvatarIKGoal g, Vector3 p) { var v = IK(g); ik[g] = (v.w, v.rw, p, v.r); }
        public void SetIKRotation(AvatarIKGoal g, Quaternion r) { var v = IK(g); ik[g] = (v.w, v.rw, v.p, r); }
        public Vector3 GetIKPosition(AvatarIKGoal g) { return IK(g).p; }
        public float GetIKPositionWeight(AvatarIKGoal g) { return IK(g).w; }
        (float w, float rw, Vector3 p, Quaternion r) IK(AvatarIKGoal g) { return ik.TryGetValue(g, out var v) ? v : (0, 0, Vector3.zero, Quaternion.identity); }
        public void SetLookAtWeight(float w) { lookAtWeight = w; }
        public void SetLookAtWeight(float w, float body, float head) { lookAtWeight = w; }
        public void SetLookAtWeight(float w, float body, float head, float eyes, float clamp) { lookAtWeight = w; }
        public void SetLookAtPosition(Vector3 p) { lookAtPosition = p; }
        public Transform GetBoneTransform(HumanBodyBones bone) { return transform.Find(bone.ToString()); }
    }
    /// <summary>The legacy animation component: Play(name) sets what plays; nothing is animated.</summary>
    public class Animation : Behaviour
    {
        public string CurrentClip { get; private set; } = "";
        public bool isPlaying { get; private set; }
        public bool Play(string animation) { CurrentClip = animation; isPlaying = true; return true; }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum HumanBodyBones { Hips, LeftUpperLeg, RightUpperLeg, Spine, Chest, Neck, Head, LeftHand, RightHand, LeftShoulder, RightShoulder }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
        public static ScreenOrientation orientation;
        public static float dpi = 320;
    }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
