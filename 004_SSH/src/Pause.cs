using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;


namespace SSH
{
    /// <summary>
    /// Handles the display of the pause menu.
    /// </summary>
    class Pause : GameState
    {
        protected enum RightWindowState { DetailedStats, MiniMap };

        /// <summary>
        /// Structure holds all the information for each selection on the Pause menu
        /// </summary>
        protected struct MenuSelection
        {

            public Rectangle myRect;

            // Holds X & Y (relative to the top-left corner of the unscaled image
            public Vector2 location;

            // Continue, Options, Exit Level, Quit Game, Stats, Map
            public string selection;

            public MenuSelection(
                float xLocationIn,
                float yLocationIn,
                string nameIn
                )
            {

                // Each entry is a fixed 255x72 box at its location. Draw uses that box to place
                // the selector graphic over the entry.
                myRect = new Rectangle((int)xLocationIn, (int)yLocationIn, 255, 72);
                location = new Vector2(xLocationIn, yLocationIn);
                selection = nameIn;
            }
        }

        static bool isLoaded = false;

        private bool waitingForConfirmation = false;
        private bool confirmedYes = false;

        Rectangle displayArea;
        LinkedList<MenuSelection> menuSelections = new LinkedList<MenuSelection>();
        LinkedListNode<MenuSelection> currentMenuSelection = new LinkedListNode<MenuSelection>(new MenuSelection());
        private DetailedPlayerStats[] playerStats = new DetailedPlayerStats[4];
        private RightWindowState rightWindowState;

        private Minimap miniMap; 


        /// <summary>
        /// Necessary to initialize the pause menu
        /// </summary>
        /// <param name="game"></param>
        public Pause(Game game, PlayerCharacter player1, PlayerCharacter player2,
            PlayerCharacter player3, PlayerCharacter player4, Dungeon dungeon)
            : base(game)
        {
            // The flag is static, so resetting it here makes LoadSprites register every sprite
            // pair again for each new pause menu, even if an earlier Pause already loaded them.
            isLoaded = false;

            waitingForConfirmation = false;
            confirmedYes = false;

            // The four stat panels share x = 500 and sit 180 pixels apart (0, 180, 360, 540),
            // filling the 720-pixel-high area to the right of the menu.
            playerStats[0] = new DetailedPlayerStats(player1, new Vector2(500, 0));
            playerStats[1] = new DetailedPlayerStats(player2, new Vector2(500, 180));
            playerStats[2] = new DetailedPlayerStats(player3, new Vector2(500, 360));
            playerStats[3] = new DetailedPlayerStats(player4, new Vector2(500, 540));

            miniMap = new Minimap(dungeon);

            rightWindowState = RightWindowState.DetailedStats;


            // Play a funny sound!
            AudioManager.Play("mainMenuEntry");

        }

        /// <summary>
        /// Initialize the pause menu
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The menu occupies the left 500 x 720 pixels. The side panel starts at x = 500.
            displayArea = new Rectangle(0, 0, 500, 720);

            // The selector starts on "Continue" because the node built here replaces the
            // placeholder node from the field initializer. That placeholder never belongs to the
            // list, so its Previous and Next are null.
            menuSelections.AddLast(currentMenuSelection = new LinkedListNode<MenuSelection>(new MenuSelection(120, 50, "Continue")));
            menuSelections.AddLast(new MenuSelection(120, 150, "Options"));
            menuSelections.AddLast(new MenuSelection(120, 250, "Exit Level"));
            menuSelections.AddLast(new MenuSelection(120, 350, "Quit Game"));

            // These options are selectable to choose what the right area shows
            menuSelections.AddLast(new MenuSelection(490 - 470, 550, "Stats"));
            menuSelections.AddLast(new MenuSelection(220, 550, "Map"));




        }

        /// <summary>
        /// Load all my content
        /// </summary>
        public override void LoadContent()
        {
            LoadSprites();
        }

        /// <summary>
        /// To be called outside the state, before it's added to the stack
        /// </summary>
        public static void LoadSprites()
        {
            if (isLoaded == false)
            {
                // Gets really confused if you try to load the whole directory and all the
                //  files get treated like one when you ask for e.g. "selectionText" so I load each
                //  image separately.
                SpriteManager.AddSpritePair("PauseSelectionBackground", @"Assets\Menu\PauseSelectionBackground");
                SpriteManager.AddSpritePair("PauseSelectionText", @"Assets\Menu\PauseSelectionText");
                SpriteManager.AddSpritePair("PauseSelectionConfirmationText", @"Assets\Menu\PauseSelectionConfirmationText");

                SpriteManager.AddSpritePair("PauseSelectionSelector", @"Assets\Sprites\Menu\PauseSelectionSelector");
                SpriteManager.AddSpritePair("WhiteSquare", @"Assets\Sprites\Misc\WhiteSquare");


                SpriteManager.AddSpritePair("MiniMapBackground", @"Assets\Minimap\MiniMapBackground");
                SpriteManager.AddSpritePair("VisitedRoomSquare", @"Assets\Minimap\DarkRoom");
                SpriteManager.AddSpritePair("CurrentRoomSquare", @"Assets\Minimap\CurrentRoom");
                SpriteManager.AddSpritePair("BossRoomSquare", @"Assets\Minimap\BossRoom");
                SpriteManager.AddSpritePair("HorizontalConnector", @"Assets\Minimap\HorizontalBridge");
                SpriteManager.AddSpritePair("VerticalConnector", @"Assets\Minimap\VerticalBridge");

                isLoaded = true;
            }
        }



        /// <summary>
        /// Used to handle menu cycling and selection
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // Update the four player stats things

            for (int i = 0; i < 4; i++)
            {
                // Stats update every frame, even while a confirmation is open or the minimap is
                // showing.
                playerStats[i].Update(gameTime);
            }
            // Move the selector, select somthing

            if (!waitingForConfirmation)
            {

                if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadUp)||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickUp) || 
                    input.ButtonHandler.WasButtonPressed(null, Buttons.DPadLeft)||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickLeft))
                {

                    // Move the currently selected menu selection up one (if necsessary)
                    currentMenuSelection = currentMenuSelection.Previous;
                    // Moving up from the first entry wraps to the last entry ("Map"). Left and up
                    // both step backwards through the list.
                    if (currentMenuSelection == null)
                        currentMenuSelection = menuSelections.Last;

                    AudioManager.Play("menuClick");
                }
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadDown) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickDown) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.DPadRight) ||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickRight))
                {
                    // Move the currently selected menu selection down one (if necesary)
                    currentMenuSelection = currentMenuSelection.Next;
                    // Moving down from the last entry wraps back to "Continue". Right and down
                    // both step forwards.
                    if (currentMenuSelection == null)
                        currentMenuSelection = menuSelections.First;

                    AudioManager.Play("menuClick");
                }
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.A))
                {
                    // Make a selection
                    switch (currentMenuSelection.Value.selection)
                    {

                        case "Continue":
                            // Continue playing
                            MyGSM.RemoveTopState();
                            break;
                        case "Options":
                            MyGSM.AddState(new OptionsMenu(this.Game), true);
                            break;
                        case "Exit Level":
                            // The selected node stays on "Exit Level" while confirming, and the
                            // confirmation branch switches on that node to decide what to do.
                            waitingForConfirmation = true;


                            break;

                        case "Quit Game":
                            // Quit the game entirely
                            waitingForConfirmation = true;
                            break;
                        case "Stats":
                            rightWindowState = RightWindowState.DetailedStats;

                            break;
                        case "Map":
                            rightWindowState = RightWindowState.MiniMap;
                            break;


                    }

                    // Whenever anything is selected much like normal menus, make a sound
                    AudioManager.Play("menuClick");
                    
                }
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.Start) || input.ButtonHandler.WasButtonPressed(null, Buttons.B))
                {
                    // start cancels and returns to the level normally
                    MyGSM.RemoveTopState();
                   
                }

            }
            else
            {


                // Waiting for confirmation
                if (input.ButtonHandler.WasButtonPressed(null, Buttons.A)) 
                    {

                    // confirmedYes starts false and is not reset when a confirmation is cancelled.
                    // Pressing A before toggling it at least once just closes the prompt.
                    if (confirmedYes == true)
                    {
                            switch (currentMenuSelection.Value.selection)
                            {

                                case ("Exit Level"):
                                    // Quit the current level to the main menu
                                    MyGSM.RemoveTopState();
                                    if (MyGSM.TopState is PlayGame)
                                    {
                                        (MyGSM.TopState as PlayGame).StopMusic();
                                    }
                                    // The second pop removes the level itself. Its music is
                                    // stopped first, while it is still reachable as TopState.
                                    MyGSM.RemoveTopState();
                                    break;

                                case ("Quit Game"):
                                    // Quit the game entirely
                                    this.Game.Exit();
                                    
                                    break;


                            }
                        }
                        else
                            waitingForConfirmation = false;
                }
                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.B))
                    waitingForConfirmation = false;

                else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadLeft)||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickLeft) || 
                    input.ButtonHandler.WasButtonPressed(null, Buttons.DPadRight)||
                    input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickRight))
                {

                
                    
                    AudioManager.Play("menuClick");

                    // Any horizontal press flips between the two answers, so there is no clamping
                    // at either end.
                    if (confirmedYes == true)
                        confirmedYes = false;
                    else
                        confirmedYes = true;
                    
                }

            }
        }

        /// <summary>
        /// Draw the Pause menu and background-ish things
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {

            SpriteManager.Begin();

            // Draw the actual menu options
            if (!waitingForConfirmation)
            {
                // Layer depths order the layers. The text is at 1.0, the selector at 0.99, the
                // menu background at 0.98 and the dark side fill at 0.01.
                SpriteManager.Draw("PauseSelectionText", displayArea, null,
                     Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 1.0f);

                // Draw the dude that moves downwards
                SpriteManager.Draw("PauseSelectionSelector", currentMenuSelection.Value.myRect, null,
                 Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.99f);

                // Draw the menu bg on top
                SpriteManager.Draw("PauseSelectionBackground", displayArea, null,
                                 Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.98f);
            }
            else
            {
                SpriteManager.Draw("PauseSelectionConfirmationText", displayArea, null,
                    Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 1.0f);

                // Draw the dude that moves sideways
                if (confirmedYes == true)
                    SpriteManager.Draw("PauseSelectionSelector", new Rectangle(0, 575, 255, 72), null,
                     Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.99f);
                else
                    SpriteManager.Draw("PauseSelectionSelector", new Rectangle(255 - 10, 575, 255, 72), null,
                             Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.99f);

                // Draw the menu bg on top
                SpriteManager.Draw("PauseSelectionBackground", displayArea, null,
                                 Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.98f);
            }
            // Draw BLACK everywhere else


            SpriteManager.Draw("WhiteSquare", new Rectangle(500, 0, 780, 720), null,
                                             new Color(30, 30, 30, 255), 0.0f, Vector2.Zero, SpriteEffects.None, 0.01f);


            // Show the player statistics or the minimap in the right area
            if (rightWindowState == RightWindowState.DetailedStats)
            {
                for (int i = 0; i < 4; i++)
                {
                    playerStats[i].Draw();
                }
            }
            else if (rightWindowState == RightWindowState.MiniMap)
            {
                miniMap.Draw();
            }


            SpriteManager.End();

        }


    }

    public class Oncologist : PlayerCharacter
    {
        #region Fields

        private float science;
        private float research;
        private bool isBeaming;
        public bool isGhostMode;
        private bool isReading;
        private bool switchedToReadingSprite;
        private int timeAHeld;
        private int timeSinceLastResearch;
        private float xRayCooldown;

        #endregion

        #region Properties

        public float Science
        {
            get
            {
                return science;
            }
            set
            {
                // Values outside 0 to 100 are ignored rather than clamped, so an assignment that
                // would overshoot leaves Science unchanged.
                if (value <= 100 && value >= 0) science = value;
            }
        }

        public bool IsReading
        {
            get { return isReading; }
        }


        #region Resource Functions

        /// <summary>
        /// Increment Science by 1
        /// </summary>
        /// <returns>True if science was incremented or false if Science is not increment due to full Science</returns>
        public bool incScience()
        {
            return incScience(1);
        }

        /// <summary>
        /// Increment Science by variable amount
        /// </summary>
        /// <returns>True if science was incremented or false if Science is not increment due to full Science</returns>
        public bool incScience(float value)
        {
            // The whole increment is refused if it would pass 100. For example, with Science at
            // 99.5, incScience(1) returns false and Science stays 99.5.
            if (science + value <= 100)
            {
                science += value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decrement Science by 1
        /// </summary>
        /// <returns>True if science was decremented or false if Science is not increment due to the ability not being able to use</returns>
        public bool decScience()
        {
            return decScience(1);
        }

        /// <summary>
        /// Decrement Science by variable amount
        /// </summary>
        /// <returns>True if science was decremented or false if Science is not increment due to the ability not being able to use</returns>
        public bool decScience(float value)
        {
            // The whole decrement is refused if it would go below 0, and the caller receives
            // false.
            if (science - value >= 0)
            {
                science -= value;
                return true;
            }
            return false;
        }

        public float Research
        {
            get
            {
                return research;
            }
            set
            {
                // Research is held between 0 and 3. Out-of-range assignments are dropped, the same
                // way as for Science.
                if (value <= 3 && value >= 0) research = value;
            }
        }

        /// <summary>
        /// Increment Research by 1
        /// </summary>
        /// <returns>True if Research was incremented or false if Research is not increment due to full Research</returns>
        public bool incResearch()
        {
            return incResearch(1);
        }

        /// <summary>
        /// Increment Research by variable amount
        /// </summary>
        /// <returns>True if Research was incremented or false if Research is not increment due to full Research</returns>
        public bool incResearch(float value)
        {
            if (research + value <= 3)
            {
                research += value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decrement Research by 1
        /// </summary>
        /// <returns>True if Research was decremented or false if Research is not increment due to there being 0 Research</returns>
        public bool decResearch()
        {
            return decResearch(1);
        }

        /// <summary>
        /// Decrement Research by variable amount
        /// </summary>
        /// <returns>True if Research was decremented or false if Research is not decremented due to there not being enough Research</returns>
        public bool decResearch(float value)
        {
            if (research - value >= 0)
            {
                research -= value;
                return true;
            }
            return false;
        }

        #endregion

        public bool IsBeaming
        {
            get
            {
                return isBeaming;
            }
            set
            {
                isBeaming = value;
            }
        }

        public override float calculatedMoveSpeed
        {
            get 
            { 
                float speed = base.calculatedMoveSpeed;
                // Ghost mode doubles movement speed on top of every other modifier the base
                // calculation applies.
                if (isGhostMode) speed *= 2;
                return speed;
            }
        }

        public override float calculatedArmor
        {
            get
            {
                float as_armor = base.calculatedArmor;
                // Ghost mode also doubles armor.
                if (isGhostMode) as_armor *= 2;
                return as_armor;
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Creates an Oncologist object with the given partner name
        /// </summary>
        /// <param name="game">Reference to the main game</param>
        /// <param name="name">Name of the given partner</param>
        public Oncologist(Microsoft.Xna.Framework.Game game, string name)
            : base(game, name)
        {
            mySprite = new AnimatedSprite(false, true, true, 4, 40, 5, "OncologistDown");

            // These assignments go through the range-checked setters, and both values are the
            // maximums (3 and 100).
            Research = 3;
            Science = 100;

            timeAHeld = 0;
            timeSinceLastResearch = 60;

            isGhostMode = false;
            isReading = false;
            switchedToReadingSprite = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the physics values and data of the character
        /// </summary>
        /// <param name="gameTime">Current frame timing</param>
        public override void Update(GameTime gameTime)
        {
            Entity.timing = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (IsBeaming)
            {
                // The beam drains 0.2 Science per Update call and ends once a full 0.2 can no
                // longer be paid.
                if (!decScience(.2f))
                {
                    endXRayBeam();
                }
            }
            
            if (isGhostMode)
            {
                AudioManager.Play("Oncologist_Xray");
                // Ghost mode drains 0.5 Science per Update call. When it can no longer be paid,
                // the mode ends and the looping sound is stopped at once.
                if (!decScience(.5f))
                {
                    this.endGhostMode();
                    AudioManager.GetCue("Oncologist_Xray").Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                }
            }
            // This counts Update calls, not seconds. The constructor starts it at 60, so the first
            // refill is allowed once it exceeds 60.
            timeSinceLastResearch++;
            // Scared or stunned characters lose the beam and any progress on a held A.
            if (this.HasBuff(BuffsDebuffs.Scared) || this.HasBuff(BuffsDebuffs.Stun))
            {
                this.IsBeaming = false;
                this.endXRayBeam();
                this.timeAHeld = 0;
            }

            // The reading sprite is created only once per reading spell, so its animation is not
            // restarted every frame.
            if (isReading && !switchedToReadingSprite)
            {      
                mySprite = new AnimatedSprite(false, true, true, 4, 40, 3, "OncologistReading");
                switchedToReadingSprite = true;
            }
            else if (!isReading)
            {
                switchedToReadingSprite = false;
            }

            // The cooldown is in seconds and only counts down while no beam is active. For
            // example, 2.0 seconds at 60 frames per second clears after about 120 frames.
            if (xRayCooldown > 0 && !isBeaming)
            {
                xRayCooldown -= Entity.timing;
            }

            base.Update(gameTime);
        }


        /// <summary>
        /// Handles user input, overrides PlayerCharacter HandleInput method because need to handle button held, button released
        /// </summary>
        /// <param name="gameTime">Current frame timing</param>
        /// <param name="controllerNumber">Controller input (Player controller number) to check</param>
        public override void HandleInput(GameTime gameTime, PlayerIndex controllerNumber)
        {
            base.HandleInput(gameTime, controllerNumber);//calls the Base Player Character Handle Input method

            // A released X or A is only forwarded while beaming or reading, so stray releases do
            // not end those actions.
            if (IsBeaming && input.ButtonHandler.WasButtonReleased(controllerNumber, Buttons.X))
            {
                ButtonNegativeEdge(Buttons.X);
            }
            if (isReading && input.ButtonHandler.WasButtonReleased(controllerNumber, Buttons.A))
            {
                ButtonNegativeEdge(Buttons.A);
            }
            
        }


        /// <summary>
        /// Starts an Oncologist Attack if the button is pressed
        /// </summary>
        /// <param name="buttonPressed">Button that was pressed</param>
        protected override void ButtonPressedAction(Buttons buttonPressed)
        {
            if (!isGhostMode)
            {
                if (buttonPressed == Buttons.A)//Science Hurl
                {
                    if (Science >= 0)
                    {
                        Attack attack = new OncologistScienceHurl(this, "OncologistHurl", AttackStartLocation4Way, facing);

                        myEM.AddEntity(attack, true);//adds a science hurl to the entity manager

                        isAttacking = true;// everything below this is used for animations
                        atkTime = 0.4f;

                        switch (FourWayFacing)
                        {
                            case Direction.Left:
                                mySprite = new AnimatedSprite(false, false, true, 4, 40, 15f, "OncologistHurlRight", true, false);
                                break;
                            case Direction.Right:
                                mySprite = new AnimatedSprite(false, false, true, 4, 40, 15f, "OncologistHurlRight");
                                break;
                            case Direction.Up:
                                mySprite = new AnimatedSprite(false, false, true, 4, 40, 15f, "OncologistHurlUp");
                                break;
                            default:
                                mySprite = new AnimatedSprite(false, false, true, 4, 40, 15f, "OncologistHurlDown");
                                break;
                        }
                        decScience(0f);
                    }
                }
                else if (buttonPressed == Buttons.B)//reticule
                {
                    // targetingButton == 0 means no other targeting is in progress. More than 15
                    // Science is required because releasing B spends 15.
                    if (Science > 15 && targetingButton == 0)
                    {
                        isTargeting = true;
                        targetingButton = Buttons.B;
                        myReticule.ScreenOrigin = ScreenOrigin;
                        myReticule.MyDisplayMode = Reticule.DisplayMode.Green;
                        myReticule.BaseColor = Color.Purple;
                    }
                }
                else if(buttonPressed == Buttons.X)//xray
                {
                    // Starting the beam needs more than one frame's drain (0.2) and an expired
                    // cooldown. The cooldown is set to 2 seconds again at once.
                    if(Science > .2 && xRayCooldown <= 0)
                    {
                        if(GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS) myEM.AddCombatText(GameOptions.ONCOLOGIST_TEXT_COLOR, "X-Ray", CombatTextStartLocation);
                        Attack attack = new OncologistXRay(this, "OncologistXRayBeam", AttackStartLocation4Way, FourWayFacing);

                        myEM.AddEntity(attack, true);//adds a xray to the entity manager

                        isAttacking = true;
                        isBeaming = true;
                        // The attack animation lasts as long as the beam entity lives.
                        atkTime = attack.LifeTime;
                        xRayCooldown = 2.0f;
                        //everything below this is used for animations
                        switch (FourWayFacing)
                        {
                            case Direction.Left:
                                mySprite = new AnimatedSprite(false, false, true, 2, 40, 15f, "OncologistXRayRight", true, false);
                                break;
                            case Direction.Right:
                                mySprite = new AnimatedSprite(false, false, true, 2, 40, 15f, "OncologistXRayRight");
                                break;
                            case Direction.Up:
                                mySprite = new AnimatedSprite(false, false, true, 2, 40, 15f, "OncologistXRayUp");
                                break;
                            default:
                                mySprite = new AnimatedSprite(false, false, true, 2, 40, 15f, "OncologistXRayDown");
                                break;
                        }
                    }
                }
                else if (buttonPressed == Buttons.Y)
                {
                    // Ghost mode needs more than one frame's drain (0.5) to start.
                    if (!isGhostMode && Science > .5)
                    {
                        AudioManager.Play("oncologistGhostMode");
                        if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS) myEM.AddCombatText(GameOptions.ONCOLOGIST_TEXT_COLOR, "Ghost Mode", CombatTextStartLocation);
                        startGhostMode();
                    }
                }
            }
        }

        /// <summary>
        /// Handles a held button; holding A reads to restore Science
        /// </summary>
        /// <param name="buttonHeld"></param>
        protected override void ButtonHeldAction(Buttons buttonHeld)
        {
            // Holding A only does something while Science is below 100. Releasing A, or holding
            // another button, resets the hold counter.
            if (buttonHeld == Buttons.A && Science < 100)
            {
                timeAHeld++;
                // The reading pose appears only if a refill is possible: either Research remains,
                // or Science is low enough (2 or less) for the fallback refill.
                if (Research != 0 || Science <= 2)
                {
                    isReading = true;
                }
                // A refill needs A held for 120 consecutive calls and more than 60 calls since the
                // last refill.
                if (timeAHeld >= 120 && timeSinceLastResearch > 60)
                {
                    if (Research > 0)
                    {  
                        Science = 100;
                        // Each full refill spends one Research charge.
                        research--;
                        timeAHeld = 0;
                        timeSinceLastResearch = 0;

                        isReading = false;
                        mySprite.SpritePairname = "OncologistDown";
                    }
                    else if (Research == 0 && Science <= 2)
                    {
                        // With no Research left, the fallback restores only 25 Science, and only
                        // when Science is at 2 or less.
                        Science = 25;
                        timeAHeld = 0;
                        timeSinceLastResearch = 0;

                        isReading = false;
                        mySprite.SpritePairname = "OncologistDown";
                    }
                }
            }
            else
            {
                timeAHeld = 0;
            }
        }


        /// <summary>
        /// Called when a button is released
        /// </summary>
        /// <param name="buttonPressed">Button that was released</param>
        protected override void ButtonNegativeEdge(Buttons buttonPressed)
        {
            if (buttonPressed == Buttons.A)
            {
                isReading = false;
            }
            else if (buttonPressed == Buttons.B)
            {
                // The potion is thrown only if the reticule is green, meaning more than 40 pixels
                // from the character, as set in TargetingAction, and its 15 Science can still be
                // paid. Targeting is cleared either way.
                if (myReticule.MyDisplayMode == Reticule.DisplayMode.Green && Science >= 15)
                {
                    Science -= 15;
                    Attack potion = new OncologistHealingPotion(this, "OncologistPotion", AttackStartLocation8Way, FourWayFacing, myReticule.ScreenOrigin);
                    myEM.AddEntity(potion, true);
                    isAttacking = true;
                    atkTime = 0.25f;
                    if (GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS) myEM.AddCombatText(GameOptions.ONCOLOGIST_TEXT_COLOR, "Potion", CombatTextStartLocation);
                }
                isTargeting = false;
                targetingButton = 0;
            }

            else if (buttonPressed == Buttons.X)
            {
                endXRayBeam();
            }
        }


        protected override void TargetingAction(Buttons buttonHeld, PlayerIndex controllerNumber)
        {
            if (buttonHeld == Buttons.B)
            {
                // The reticule is pulled back onto a 200-pixel circle around the character. For
                // example, at 300 pixels away it is moved along the same direction to exactly 200.
                if (Vector2.Distance(myReticule.ScreenOrigin, ScreenOrigin) >= 200)
                {
                    Vector2 newPos = myReticule.ScreenOrigin - ScreenOrigin;
                    newPos.Normalize();
                    newPos *= 200;
                    myReticule.ScreenOrigin = ScreenOrigin + newPos;
                }
                // Within 40 pixels the reticule turns red, and releasing B then throws nothing.
                if (Vector2.Distance(myReticule.ScreenOrigin, ScreenOrigin) <= 40)
                {
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Red;
                }
                else
                {
                    myReticule.MyDisplayMode = Reticule.DisplayMode.Green;
                }

            }

        }

        private void endXRayBeam()
        {
            // The beam is found by its entity name, "OncologistXRayBeam", the same name it was
            // created with.
            myEM.QueueRemoval(myEM.getEntity("OncologistXRayBeam"));
            IsBeaming = false;
            // The short attack time lets the beam animation end quickly after the beam stops.
            atkTime = 0.1f;
        }
        private void startGhostMode()
        {
            this.isGhostMode = true;
            this.mySprite = new AnimatedSprite(false, true, true, 2, 60, 15, "OncologistGhostMode");
            AudioManager.Play("Oncologist_XrayGhost");
        }
        private void endGhostMode()
        {
            this.isGhostMode = false;
            // The walking sprite name is built from the class name plus "Down", and the same frame
            // settings are used as in the constructor.
            mySprite = new AnimatedSprite(false, true, true, 4, 40, 5, this.MyClass.ToString() + "Down");
        }

        /// <summary>
        /// Called when the entity has collided
        /// </summary>
        /// <param name="otherEntity">Entity that is is colliding with</param>
        public override void DoCollision(Entity otherEntity)
        {
            base.DoCollision(otherEntity);
            // In ghost mode, touching an enemy deals magic damage of magic + 10 on each collision.
            if(otherEntity is Enemy && isGhostMode)
            {
                 DealMagicDamage(otherEntity, (magic + 10));
            }
        }


        /// <summary>
        /// Only handles object specific calculations
        /// </summary>
        /// <param name="amountOfMana">How much is going to be restored</param>
        public override void RestoreMana(int amountOfMana)
        {
            // Each point restored is worth 10 Science.
            amountOfMana = amountOfMana * 10;
            // The gap to a full 100 is truncated to an int. For example, Science 85.5 gives a gap
            // of 14.
            int dif = (int)(100 - science);//the size of the gap in the mana and gives the amount of mana needed to fill it

            if (amountOfMana > dif)
            {
                // Overflow becomes a Research charge when one is free. For example, restoring 3 at
                // Science 85 gives 30 against a gap of 15, so Research goes up by 1 and Science
                // becomes the leftover 15, at most 100.
                if (research < 3)
                {
                    research++;

                    amountOfMana = amountOfMana - dif;
                    science = Math.Min(amountOfMana, 100);
                }
                else
                {
                    // With Research already at 3, the overflow is dropped and Science is simply
                    // filled.
                    science = 100;
                }
            }
            else
            {
                science += amountOfMana;
            }
        }


        /// <summary>
        /// Removes the entity from the game, also removes beam which is attached to 
        /// </summary>
        /// <param name="fromRoomChange"></param>
        public override void Die(bool fromRoomChange)
        {
            // The beam is a separate entity, so it is queued for removal before the character
            // itself dies.
            if(isBeaming)
            {
                endXRayBeam();
            }
            base.Die(fromRoomChange);
        }
        #endregion

    }
}
