// Stand-in for XNA's Microsoft.Xna.Framework.Media.Video and VideoPlayer, for which MonoGame's
// DesktopGL platform throws NotImplementedException. Compiled into the game, whose types take
// precedence over MonoGame's of the same names (warning CS0436). The player shows a blank frame
// for the video's duration; videos reach it through a reader registered for MonoGame's video XNB.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
        internal TimeSpan Duration;
        internal GraphicsDevice GraphicsDevice;
    }

    public sealed class VideoPlayer
    {
        readonly Stopwatch clock = new Stopwatch();
        Video video;
        MediaState state = MediaState.Stopped;
        Texture2D frame;

        public float Volume { get; set; }

        /// <summary>
        /// Playing until the video's duration has passed or Stop is called.
        /// </summary>
        public MediaState State
        {
            get
            {
                if (state == MediaState.Playing && clock.Elapsed >= video.Duration)
                    state = MediaState.Stopped;
                return state;
            }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
            state = MediaState.Playing;
        }

        public void Stop()
        {
            state = MediaState.Stopped;
        }

        /// <summary>
        /// A blank (black) frame.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (frame == null)
            {
                frame = new Texture2D(video.GraphicsDevice, 1, 1);
                frame.SetData(new[] { Color.Black });
            }
            return frame;
        }
    }

    /// <summary>
    /// Reads MonoGame's video XNB: file name, duration in ms, width, height, frames per second and
    /// soundtrack type.
    /// </summary>
    class VideoReader : ContentTypeReader<Video>
    {
        /// <summary>
        /// Registered when the game's assembly loads, before any content is read.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            ContentTypeReaderManager.AddTypeCreator("Microsoft.Xna.Framework.Content.VideoReader", () => new VideoReader());
        }

        protected override Video Read(ContentReader input, Video existingInstance)
        {
            Video video = new Video();
            input.ReadObject<string>();
            video.Duration = TimeSpan.FromMilliseconds(input.ReadObject<int>());
            input.ReadObject<int>();
            input.ReadObject<int>();
            input.ReadObject<float>();
            input.ReadObject<int>();
            video.GraphicsDevice = ((IGraphicsDeviceService)input.ContentManager.ServiceProvider
                .GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            return video;
        }
    }
}
