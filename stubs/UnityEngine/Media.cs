// Stand-in for the game engine's assets and I/O: text assets, sprites and textures with real pixels
// (decoded and encoded with StbImageSharp / StbImageWriteSharp), a plain software render texture,
// audio (logged: there is no sound device), canvases, and WWW, a real HTTP GET that goes through the
// machine's proxy setting (http_proxy).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Texture data is kept as plain RGBA byte arrays: LoadImage decodes into them, EncodeToPNG
    /// writes them out, Blit and ReadPixels copy between them through RenderTexture.active, and WWW
    /// fetches bytes on a background task whose end isDone reports.
    /// </summary>
    public class TextAsset : Object
    {
        public TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Texture : Object
    {
        // RGBA, one row after the other.
        internal byte[] pixels;
        private int w, h;

        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }

        internal void resize(int width, int height)
        {
            w = width;
            h = height;
            pixels = new byte[width * height * 4];
        }
    }

    public class Texture2D : Texture
    {
        internal bool applied;

        public Texture2D(int width, int height)
        {
            resize(width, height);
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                resize(image.Width, image.Height);
                pixels = image.Data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        // Marks the pixels as uploaded; there is no graphics device to send them to.
        public void Apply()
        {
            applied = true;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height && y + destY < height; y++)
            {
                for (int x = 0; x < (int)source.width && x + destX < width; x++)
                    Array.Copy(from.pixels, (((int)source.y + y) * from.width + (int)source.x + x) * 4, pixels, ((y + destY) * width + x + destX) * 4, 4);
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// Each call allocates a new texture, with none of Unity's pooling, and ReleaseTemporary
        /// drops its pixels, so a released texture cannot be read again.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height)
        {
            RenderTexture rt = new RenderTexture();
            rt.resize(width, height);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temp.pixels = null;
        }
    }

    // A software renderer for the one call the game makes: a nearest-neighbour copy.
    public static class Graphics
    {
        /// <summary>
        /// The source's filterMode is ignored here, while Unity samples the source with it.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            for (int y = 0; y < dest.height; y++)
            {
                for (int x = 0; x < dest.width; x++)
                    Array.Copy(source.pixels, ((y * source.height / dest.height) * source.width + x * source.width / dest.width) * 4, dest.pixels, (y * dest.width + x) * 4, 4);
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot and pixelsPerUnit are ignored, unlike Unity, which keeps them on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, name = "sprite" };
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    // No sound device: each sound the game plays is logged.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        private static void play(AudioClip sound, string how)
        {
            Debug.Log("[audio] " + how + " " + (sound == null ? "(no clip)" : sound.name));
        }

        public void PlayOneShot(AudioClip sound)
        {
            play(sound, "play");
        }

        public void PlayOneShot(AudioClip sound, float volumeScale)
        {
            play(sound, "play at " + volumeScale);
        }

        public void PlayDelayed(float delay)
        {
            play(clip, "play after " + delay + " s");
        }

        public void Stop()
        {
            play(clip, "stop");
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task task;
        private byte[] body;
        private Texture2D image;

        public string error { get; private set; }

        public WWW(string url)
        {
            Engine.networkStarted();
            task = Task.Run(() => fetch(url));
        }

        private async Task fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                error = ex.GetBaseException().Message;
            }
            finally
            {
                Engine.networkEnded();
            }
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public string text
        {
            get { return body == null ? string.Empty : System.Text.Encoding.UTF8.GetString(body); }
        }

        public Texture2D texture
        {
            get
            {
                if (image == null && body != null)
                {
                    Texture2D decoded = new Texture2D(1, 1);
                    if (decoded.LoadImage(body))
                        image = decoded;
                }
                return image;
            }
        }

        public static string EscapeURL(string s)
        {
            return HttpUtility.UrlEncode(s);
        }

        public void Dispose()
        {
            body = null;
            image = null;
        }
    }
}
