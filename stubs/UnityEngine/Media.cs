// Stand-in for the Unity engine's animation, sound, rendering and web types. There is no sound
// device or renderer here: what plays or shows is the object's state, and sounds are logged.
// Textures are encoded and decoded as PNG through BigGustave; WWW does real HTTP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using BigGustave;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// This only stores the value, and any name is accepted. No controller or state machine
        /// reads it, unlike Unity, where the Animator's controller drives its states from
        /// parameters.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public sealed class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Nothing is heard and volume is not used. isPlaying stays true until Stop, even for a
            // clip that does not loop, while in Unity it turns false when the clip ends.
            isPlaying = true;
            Debug.Log($"Sound: {gameObject.name} plays {clip?.name}{(loop ? " (loop)" : "")}");
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log($"Sound: {gameObject.name} stops {clip?.name}");
            isPlaying = false;
        }

        /// <summary>
        /// This only logs. volumeScale is not used, where Unity scales the clip's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log($"Sound: {gameObject.name} plays {clip?.name} once");
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static FogMode fogMode = FogMode.ExponentialSquared;
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        // Unity's built-in shaders and the post-processing package's, which ship with them.
        static readonly string[] known = { "Standard", "Unlit/Color", "Unlit/Texture", "Sprites/Default", "UI/Default",
            "Hidden/Post FX/Uber Shader", "Hidden/Post FX/Bloom", "Hidden/Post FX/Blit" };

        /// <summary>
        /// Each call makes a new Shader, so two finds of one name do not compare equal, unlike
        /// Unity, which returns the same shader asset.
        /// </summary>
        public static Shader Find(string name) => known.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public sealed class Sprite : Object { }

    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

    // Pixels run row by row from the bottom left, as in Unity.
    public class Texture2D : Object
    {
        Color[] pixels;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        // The colour at (u, v) in 0..1, blended from the four nearest pixels; the texture repeats beyond its edges.
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int i = (int)Math.Floor(x), j = (int)Math.Floor(y);
            float fx = x - i, fy = y - j;
            Color at(int a, int b) => pixels[((b % height + height) % height) * width + (a % width + width) % width];
            return Color.Lerp(Color.Lerp(at(i, j), at(i + 1, j), fx), Color.Lerp(at(i, j + 1), at(i + 1, j + 1), fx), fy);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
        }

        /// <summary>
        /// This does nothing, where Unity uploads the pixels for rendering. Here pixels already
        /// live in one array, so reads and EncodeToPNG see SetPixels without it.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var png = PngBuilder.Create(width, height, true);
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    Color c = pixels[j * width + i];
                    png.SetPixel(new Pixel(b(c.r), b(c.g), b(c.b), b(c.a), false), i, height - 1 - j);
                }
            return png.Save();
        }

        static byte b(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255);

        internal static Texture2D Decode(byte[] data)
        {
            var png = Png.Open(data);
            var texture = new Texture2D(png.Width, png.Height, TextureFormat.ARGB32, false);
            for (int j = 0; j < png.Height; j++)
                for (int i = 0; i < png.Width; i++)
                {
                    var p = png.GetPixel(i, png.Height - 1 - j);
                    texture.pixels[j * png.Width + i] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return texture;
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        internal HttpContent content => new FormUrlEncodedContent(fields);
    }

    // A GET, or a POST of a form, over real HTTP. The request runs when the WWW is made, so it is done
    // by the time a coroutine waits on it.
    public class WWW
    {
        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone => true;

        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Texture2D.Decode(bytes);

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            (bytes, error) = Networking.UnityWebRequest.Send(url, form?.content);
        }
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequest
    {
        /// <summary>
        /// Requests give up after ten seconds and report the exception message as the error,
        /// whereas Unity's WWW sets no timeout.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal static (byte[], string) Send(string url, HttpContent form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = form };
                using var response = client.Send(request);
                byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                return response.IsSuccessStatusCode ? (body, null) : (body, $"{(int)response.StatusCode} {response.ReasonPhrase}");
            }
            catch (Exception e)
            {
                return (null, e.Message);
            }
        }
    }
}
