using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{
    /// <summary>
    /// Purpose of this class is to act as a container that stores all methods used to manipulate
    /// , and work with various gamestates (MainMenuState, CreditsState, PlayingState, PauseState, etc...)
    /// Some Important Notes:
    /// You should ALWAYS try to override the 3 methods of DrawableGameComponent:
    /// LoadContent(), Update(...), Draw(...) to keep in line with the structure of our game
    /// Remember Rule #1: If it is active: Update, Active or Inactive: Draw!!!!
    /// </summary>
    public class GameStateManager : Microsoft.Xna.Framework.DrawableGameComponent
    {

        #region Fields and Default Constructor
        /// <summary>
        /// The last node is the top of the stack. Draw walks from the top down and then back up, so
        /// the order of this list is the draw order.
        /// </summary>
        LinkedList<GameState> myStates;
        #endregion

        #region Properties
        /// <summary>
        /// Returns null when the stack is empty. Every caller checks for that before forwarding.
        /// </summary>
        public GameState TopState
        {
            get
            {
                if (myStates.Count > 0)
                    return myStates.Last.Value;
                return null;
            }
        }

        #endregion


        public GameStateManager(Game game) : base(game)
        {
            this.myStates = new LinkedList<GameState>();
        }

        #region Methods
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Only the top state updates, and only while the game window is active. States
            // underneath are frozen.
            if (base.Game.IsActive) // Rule #1
            {
                if (this.TopState != null) // Indirect Handshake between GSM and States
                    this.TopState.Update(gameTime);

            }


            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            if (this.TopState != null)// Indirect Handshake between GSM and States
            {

                // Walk down while each state has DrawThru set, to find the lowest state that
                // should show. For example, with a stack of [Playing, Pause(DrawThru)], Playing is
                // drawn first and then Pause on top.
                bool drawThru = true;
                LinkedListNode<GameState> current = myStates.Last;
                while (drawThru && current != null)//runs until top element is reached
                {
                    drawThru = current.Value.DrawThru;
                    if (current.Previous != null && drawThru)
                        current = current.Previous;
                    else
                        drawThru = false;
                }
                // Draw bottom to top so higher states paint over lower ones.
                while (current != null)
                {
                    current.Value.Draw(gameTime);
                    current = current.Next;
                }
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Adds a GameState to the State Stack of the GameStateManager
        /// </summary>
        public void AddState(GameState stateToAdd, bool autoInitAndLoad)
        {
            // Pass false when the state was already initialized and loaded, so that loading is not
            // repeated.
            if (autoInitAndLoad)
            {
                stateToAdd.Initialize();
                stateToAdd.LoadContent();
            }
            // MyGSM is set before the state is pushed, so the state can pop itself from its own
            // Update.
            stateToAdd.MyGSM = this;
            myStates.AddLast(stateToAdd);
        }

        /// <summary>
        /// Removes the top level state from the state stack
        /// </summary>
        public void RemoveTopState()
        {
            if (myStates.Count > 0)
            {
                myStates.RemoveLast();
            }
        }

        /// <summary>
        /// Removes the top State and adds stateToAdd in it's place
        /// </summary>
        public void ReplaceTopStateWith(GameState stateToAdd, bool autoInitAndLoad)
        {
            // On an empty stack this just adds the new state.
            this.RemoveTopState();
            this.AddState(stateToAdd, autoInitAndLoad);
        }

        public void SignInEventHandler(object sender, SignedInEventArgs e)
        {
            if (this.TopState != null) // Indirect Handshake between GSM and States
                this.TopState.SignInEventHandler(sender, e);
        }

        public void SignOutEventHandler(object sender, SignedOutEventArgs e)
        {
            if (this.TopState != null) // Indirect Handshake between GSM and States
            {
                this.TopState.SignOutEventHandler(sender, e);
            }
        }
        
    }
        #endregion



}
