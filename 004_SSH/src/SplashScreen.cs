/*
 * The opening game state. It plays an intro video once, draws each decoded frame stretched over a
 * 1280 by 720 rectangle, and moves on to the story intro three seconds of game time after the
 * video stops. Pressing Start skips ahead, replacing the top state and asking for sign-in when a
 * connected gamepad has no signed-in gamer. The splash background sprite is registered only once
 * per process, through a static flag.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace SSH
{
    class SplashScreen : GameState
    {
        /// <summary>
        /// Shared by every instance, so a second SplashScreen or a direct LoadSprites call does not
        /// register the sprite again.
        /// </summary>
        private static bool isLoaded = false;

        Video video;
        VideoPlayer player;
        Texture2D currentFrame;
        bool playedOnce = false;

        bool timerStarted;
        TimeSpan timeVideoEnded;

        Rectangle fullscreen;

        public SplashScreen(Game game)
            : base(game)
        {
            fullscreen = new Rectangle(0, 0, 1280, 720);
            timerStarted = false;
            timeVideoEnded = new TimeSpan();
        }

        public override void Initialize()
        {
            AudioManager.Play("splashSound");
            base.Initialize();
        }

        public override void LoadContent()
        {
            LoadSprites();
            video = Game.Content.Load<Video>(@"Assets\Video\entropy");
            player = new VideoPlayer();
        }

        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("SplashBackground", @"Assets\Menu\SSHSplash");
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (input.ButtonHandler.WasButtonPressed(null, Buttons.Start))
            {
                MoveToNextScreen();
                this.MyGSM.ReplaceTopStateWith(new MainMenu(this.Game), true);

                Boolean playerNotSignedIn = false;

                for (int i = 0; i < 4; i++)
                {
                    if (input.GamePads[i].IsConnected)
                    {
                        // A connected pad counts as unsigned when the signed-in list has no entry
                        // at its index, or the entry at its index is null.
                        if (Gamer.SignedInGamers.Count <= i || Gamer.SignedInGamers[i] == null)
                        {
                            playerNotSignedIn = true;
                        }
                    }
                }

                if (playerNotSignedIn)
                {
                    // Requests up to four sign-in panes, with false for the online-only flag.
                    Guide.ShowSignIn(4, false);
                }
            }

            // Play video
            if (!playedOnce && player.State == MediaState.Stopped)
            {
                // Because of the else-if chain, the update that starts playback fetches no
                // texture; frames are pulled from the next update on.
                player.Play(video);
                playedOnce = true;
            }

            // Update play time
            else if (player.State != MediaState.Stopped)
            {
                currentFrame = player.GetTexture();
            }


            else if (player.State == MediaState.Stopped && playedOnce && !timerStarted)
            {
                // timerStarted ensures the end time is recorded only once, on the first update
                // that sees the finished video.
                timerStarted = true;
                // Game time is used (MonoGame's GameTime has no real time), so the three-second hold is
                // measured in game time.
                timeVideoEnded = gameTime.TotalGameTime;
            }

            if (timerStarted)
            {
                TimeSpan temp = gameTime.TotalGameTime;
                temp = temp.Subtract(timeVideoEnded);
                // Seconds is the whole-seconds part of the span, so 3.4 seconds after the video
                // ended gives 3 and moves on.
                if (temp.Seconds >= 3)
                {
                    MoveToNextScreen();
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteManager.Begin();

            // Until the player returns its first frame, nothing is drawn between Begin and End.
            if (currentFrame != null)
                SpriteManager.Draw(currentFrame, fullscreen, Color.White);

            SpriteManager.End();
        }

        private void MoveToNextScreen()
        {

            Boolean playerNotSignedIn = false;

            for (int i = 0; i < 4; i++)
            {
                if (input.GamePads[i].IsConnected)
                {
                    if (Gamer.SignedInGamers.Count <= i + 1 || Gamer.SignedInGamers[i] == null)
                    {
                        playerNotSignedIn = true;
                    }
                }
            }

            if (playerNotSignedIn)
            {

            }

            this.MyGSM.ReplaceTopStateWith(new StoryIntro(this.Game), true);
        }
    }
}
