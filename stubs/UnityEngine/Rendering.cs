// Plain stand-in for the Unity engine's camera, renderers, textures, sound and animators, written
// from what src/ and the host call. Nothing is drawn or played: each keeps the state it is given.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, whatever the window; Unity reports the real screen
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        private float TanHalf() { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 local = new Vector3((2 * point.x / Screen.width - 1) * TanHalf() * aspect, (2 * point.y / Screen.height - 1) * TanHalf(), 1);
            return new Ray(transform.position, Transform.Rotate(transform.Rotation(), local));
        }

        /// <summary>Pixels from the bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 local = Transform.Rotate(System.Numerics.Quaternion.Inverse(transform.Rotation()), point - transform.position);
            return new Vector3((local.x / (local.z * TanHalf() * aspect) + 1) * 0.5f * Screen.width, (local.y / (local.z * TanHalf()) + 1) * 0.5f * Screen.height, local.z);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader, even for an unknown name, for which Unity gives null.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public void Apply() { }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        private readonly Dictionary<string, Vector4> values = new Dictionary<string, Vector4>();

        public void SetFloat(string name, float value) { values[name] = new Vector4(value, 0, 0, 0); }
        public float GetFloat(string name) { return values[name].x; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public Vector4 GetVector(string name) { return values[name]; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace;
        public Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        public readonly List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// Only records the clip; volumeScale is ignored and no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { played.Add(clip); }
    }

    /// <summary>The scene's controller for an Animator: setting the bool parameter moves to onTrue or onFalse.</summary>
    public class RuntimeAnimatorController : Object
    {
        public string parameter, onTrue, onFalse;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private string state = string.Empty;
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

        /// <summary>
        /// This uses string.GetHashCode, so the ids are not Unity's hash values.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }

        /// <summary>
        /// The state changes at once; layer and normalizedTime are ignored.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c != null && StringToHash(c.parameter) == id) state = value ? c.onTrue : c.onFalse;
        }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id)
        {
            bool value;
            return bools.TryGetValue(id, out value) && value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }

        /// <summary>
        /// This is always false because state changes here are instant, while Unity's transitions
        /// take time.
        /// </summary>
        public bool IsInTransition(int layer) { return false; }
    }

    public class Canvas : Behaviour { }

    public static class Resources
    {
        /// <summary>Decodes Resources/&lt;path&gt;.png beside the program into a Texture2D; null where there is none.</summary>
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (type != typeof(Texture2D) || !File.Exists(file)) return null;
            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            Color[] pixels = new Color[image.Width * image.Height];
            for (int i = 0; i < pixels.Length; i++)
            {
                // Unity's rows run from the bottom up, the file's from the top down.
                int j = ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width) * 4;
                pixels[i] = new Color32(image.Data[j], image.Data[j + 1], image.Data[j + 2], image.Data[j + 3]);
            }
            Texture2D texture = new Texture2D(image.Width, image.Height) { name = Path.GetFileName(path) };
            texture.SetPixels(pixels);
            return texture;
        }
    }
}
