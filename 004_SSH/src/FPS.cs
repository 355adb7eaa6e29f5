/*
 * Sets up frame timing, that is vertical sync, fixed time step and the target frame time, when it
 * is constructed, and then measures the draw rate. Each Draw call counts a frame and adds up the
 * elapsed game time. Once more than a second has built up, it writes frames per second to the
 * window title.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    public sealed class FPS : DrawableGameComponent
    {
        /// <summary>
        /// Defaults to vertical sync off and a variable time step, which leaves the draw rate
        /// uncapped.
        /// </summary>
        public FPS(Game game)
            : this(game, false, false, game.TargetElapsedTime) { }

        public FPS(Game game, bool synchWithVerticalRetrace, bool isFixedTimeStep)
            : this(game, synchWithVerticalRetrace, isFixedTimeStep, game.TargetElapsedTime) { }

        public FPS(Game game, bool synchWithVerticalRetrace, bool isFixedTimeStep, TimeSpan targetElapsedTime)
            : base(game) {
            // Fetches the graphics device manager from the game's services to change its vertical
            // sync setting.
            GraphicsDeviceManager graphics = (GraphicsDeviceManager)Game.Services.GetService(typeof(IGraphicsDeviceManager));
            graphics.SynchronizeWithVerticalRetrace = synchWithVerticalRetrace;
            Game.IsFixedTimeStep = isFixedTimeStep;
            Game.TargetElapsedTime = targetElapsedTime;
        }

        public sealed override void Initialize()
        {
            base.Initialize();
        }

        public sealed override void Update(GameTime gameTime)
        {
            base.Update(gameTime); // Update last, so we get accurate values in Draw.
        }

        private float fps = 0f;
        private float updateInterval = 1f;
        private float timeSinceLastUpdate = 0f;
        private float framecount = 0f;

        public sealed override void Draw(GameTime gameTime)
        {
            // Elapsed game time is used (MonoGame's GameTime has no real time), so the reading counts
            // frames per second of game time.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            framecount++;
            timeSinceLastUpdate += elapsed;

            // For example, 61 draws at 1/60 s each add up to about 1.0167 s, and 61 / 1.0167 gives
            // about 60. Subtracting only the interval keeps the remaining 0.0167 s toward the next
            // reading.
            if (timeSinceLastUpdate > updateInterval)
            {
                fps = framecount / timeSinceLastUpdate;

                // Give it to the title bar:
                Game.Window.Title = "FPS: " + fps.ToString();

                framecount = 0;
                timeSinceLastUpdate -= updateInterval;
            }
            base.Draw(gameTime);
        }
    }

}
