// Stand-in for the video player, which MonoGame's DesktopGL leaves unimplemented (its Video and
// VideoPlayer throw). A Video is read from a placeholder .xnb holding its frame size and duration;
// the player is Playing from Play until that time has passed (or Stop), and its frames are blank.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace StandIn.Media
{
    public class Video
    {
        internal GraphicsDevice GraphicsDevice;

        public TimeSpan Duration { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
    }

    public class VideoPlayer
    {
        private Video video;
        private Texture2D frame;
        private readonly Stopwatch clock = new Stopwatch();

        public bool IsLooped { get; set; }
        public float Volume { get; set; }

        public VideoPlayer()
        {
            Volume = 1.0f;
        }

        public MediaState State
        {
            get
            {
                if (video == null || !clock.IsRunning)
                    return MediaState.Stopped;
                if (!IsLooped && clock.Elapsed >= video.Duration)
                {
                    clock.Stop();
                    return MediaState.Stopped;
                }
                return MediaState.Playing;
            }
        }

        public void Play(Video _video)
        {
            video = _video;
            clock.Restart();
        }

        public void Stop()
        {
            clock.Stop();
        }

        public void Dispose()
        {
            Stop();
            if (frame != null)
                frame.Dispose();
        }

        public Texture2D GetTexture()
        {
            if (frame == null || frame.Width != video.Width || frame.Height != video.Height)
            {
                frame = new Texture2D(video.GraphicsDevice, video.Width, video.Height);
                Color[] pixels = new Color[video.Width * video.Height];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = Color.Black;
                frame.SetData(pixels);
            }
            return frame;
        }
    }

    /// <summary>
    /// Reads a placeholder movie: width, height and duration in milliseconds, each an Int32.
    /// </summary>
    public class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            Video video = new Video();
            IGraphicsDeviceService service = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            video.GraphicsDevice = service.GraphicsDevice;
            video.Width = input.ReadInt32();
            video.Height = input.ReadInt32();
            video.Duration = TimeSpan.FromMilliseconds(input.ReadInt32());
            return video;
        }
    }
}
