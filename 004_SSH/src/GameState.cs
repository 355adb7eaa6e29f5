/*
 * Abstract base for the screens a GameStateManager stacks. Each state keeps the Game it was built
 * with, and Initialize pulls the IInputHandler service from it. Subclasses supply LoadContent,
 * Update and Draw, and may override the sign-in handlers, which do nothing here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace SSH
{
    public abstract class GameState
    {
        protected enum FadeMethod
        {
            In,Out,Stay
        }
        protected Game Game;
        protected GameStateManager myGSM;
        protected IInputHandler input;

        public GameStateManager MyGSM
        {
            get { return myGSM; }
            set { myGSM = value; }
        }
        
        public bool DrawThru
        {
            get { return drawThru; }
        }
        /// <summary>
        /// Only subclasses can change this; it starts false and is exposed read-only through
        /// DrawThru.
        /// </summary>
        protected bool drawThru = false;

        #region Constructors
        public GameState(Game game)
        {
            Game = game;
            drawThru = false;
        }

        public virtual void Initialize()
        {
            // Overrides must call this, as GameOverScreen does, or input stays null when their
            // Update reads it.
            input = (IInputHandler)Game.Services.GetService(typeof(IInputHandler));
        }
        #endregion

        #region Abstract Methods
        public abstract void LoadContent();
        public abstract void Update(GameTime gameTime);
        public abstract void Draw(GameTime gameTime);
        #endregion

        #region Event Handlers
        public virtual void SignInEventHandler(object sender, SignedInEventArgs e)
        {
        }

        public virtual void SignOutEventHandler(object sender, SignedOutEventArgs e)
        {
        }
        #endregion

    }
}
