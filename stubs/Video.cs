// Stand-in for Video and VideoPlayer, which MonoGame DesktopGL does not implement (they throw
// NotImplementedException). The video is a blank placeholder: Content/Assets/Video/entropy.xnb
// holds only its length, and while it plays GetTexture gives one blank black frame; once the
// length has passed the player stops.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public class Video
    {
        public TimeSpan Duration { get; internal set; }
        internal Texture2D Frame;
    }

    /// <summary>Reads the placeholder video: its length in milliseconds.</summary>
    public class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            var graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            var frame = new Texture2D(graphics.GraphicsDevice, 1, 1);
            frame.SetData(new[] { Color.Black });
            return new Video { Duration = TimeSpan.FromMilliseconds(input.ReadInt32()), Frame = frame };
        }
    }

    public class VideoPlayer
    {
        Video video;
        readonly Stopwatch clock = new Stopwatch();

        public MediaState State
        {
            get { return video != null && clock.Elapsed < video.Duration ? MediaState.Playing : MediaState.Stopped; }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public Texture2D GetTexture()
        {
            return video.Frame;
        }
    }
}
