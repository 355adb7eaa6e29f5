/*
 * Runs the four-slot character selection screen: each gamepad slot cycles through the four classes
 * with up and down, locks one in with A, backs out with B, and Start moves on to the world map
 * with every slot's pick. Per-slot state lives in PlayerChoice structs, while availableClasses is
 * shared so two slots can't lock the same class. Update changes this state from button presses and
 * advances each slot's scroll animation. Draw reads the state and, through DrawSingleSelect,
 * slides the outgoing card away as the new one slides in. Sign-in and sign-out events rebuild a
 * slot so its level badges match the gamer now on that pad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace SSH
{
    class CharacterSelect : GameState
    {
        /// <summary>
        /// Selection state for one gamepad slot. selection and lastSelection are the incoming and
        /// outgoing cards of the scroll animation; null stands for the empty "NoSelect" card.
        /// </summary>
        protected struct PlayerChoice
        {
            public PlayerClass? selection;
            public PlayerClass? lastSelection;
            public int[] characterLevels;
            public bool lockedIn;
            /// <summary>
            /// Set to 0 on each move and raised back to 100 by Update; DrawSingleSelect scales it
            /// by 3.61 into a pixel offset.
            /// </summary>
            public float scrollPct;     // This is between 0 and 100
            /// <summary>
            /// True after an up press and false after a down press; it picks which way
            /// DrawSingleSelect slides the cards.
            /// </summary>
            public bool goingUp;
            /// <summary>
            /// The cue played when this slot locks in, kept so it can be stopped on a new lock-in,
            /// on unlock or when the screen is left.
            /// </summary>
            public Cue mySpeech;

            public PlayerChoice(string gamerTag, PlayerClass? charClass) : this(gamerTag, charClass, false) { }
            /// <summary>
            /// Builds a slot for the named gamer with both selection fields set to the same class
            /// and scrollPct at 100, so no slide plays. Levels come from stored XP for each class
            /// when data loads; otherwise every class shows level 1. The array is indexed by the
            /// class's integer value, 0 to 3.
            /// </summary>
            public PlayerChoice(string gamerTag, PlayerClass? charClass, bool lockedIn)
            {
                this.selection = charClass;
                this.lastSelection = charClass;
                this.lockedIn = lockedIn;
                this.scrollPct = 100;
                this.goingUp = true;
                this.mySpeech = null;
                characterLevels = new int[4];
                PlayerData? loadedData = StorageManager.LoadPlayerData(gamerTag);
                if (loadedData.HasValue)
                {
                    characterLevels[(int)PlayerClass.Beekeeper] = GameOptions.PLAYER_LEVEL_FROM_XP(loadedData.Value.beekeeperXp);
                    characterLevels[(int)PlayerClass.Lumberjack] = GameOptions.PLAYER_LEVEL_FROM_XP(loadedData.Value.lumberjackXp);
                    characterLevels[(int)PlayerClass.Oncologist] = GameOptions.PLAYER_LEVEL_FROM_XP(loadedData.Value.oncologistXp);
                    characterLevels[(int)PlayerClass.Scubadiver] = GameOptions.PLAYER_LEVEL_FROM_XP(loadedData.Value.scubadiverXp);
                }
                else
                {
                    for(int i = 0; i < 4; i++)
                    {
                        characterLevels[i] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by all instances so the sprite names are registered only once per run.
        /// </summary>
        static bool isLoaded = false;

        Rectangle fullscreen;
        /// <summary>
        /// One entry per gamepad slot, indexed by the PlayerIndex value.
        /// </summary>
        PlayerChoice[] playerChoices = new PlayerChoice[4];
        /// <summary>
        /// Indexed by class value; false once some slot has locked that class in, which blocks
        /// other slots from locking it and greys its card.
        /// </summary>
        bool[] availableClasses = new bool[4];

        public CharacterSelect(Game game) : base(game) { }

        public override void Initialize()
        {
            base.Initialize();
            // For each slot, the gamertag of the gamer signed in on that pad is looked up; temp is
            // cleared after each slot so an empty slot does not inherit the previous slot's tag.
            string temp = "";
            for (int i = 0; i < 4; i++)
            {
                foreach (SignedInGamer g in Gamer.SignedInGamers)
                {
                    if ((int)g.PlayerIndex == i)
                    {
                        temp = g.Gamertag;
                    }
                }
                playerChoices[i] = new PlayerChoice(temp, null);
                temp = "";
                availableClasses[i] = true;
            }
            // Drawing rectangle for the background image, sized to a 1280 by 720 screen.
            fullscreen = new Rectangle(0, 0, 1280, 720);
        }

        public override void LoadContent()
        {
            LoadSprites();
        }

        public static void LoadSprites()
        {
            // Registers each menu sprite name with its asset path. The class card names are
            // PlayerClass names plus "Select", and the level badges run from Lv1 to Lv7, matching
            // the names DrawSingleSelect builds.
            if (!isLoaded)
            {
                SpriteManager.AddSpritePair("BackgroundImage", "Assets\\Menu\\PlayerSelectionScreen");
                SpriteManager.AddSpritePair("BeekeeperSelect", "Assets\\Sprites\\Menu\\BeekeeperSelect");
                SpriteManager.AddSpritePair("LumberjackSelect", "Assets\\Sprites\\Menu\\LumberjackSelect");
                SpriteManager.AddSpritePair("OncologistSelect", "Assets\\Sprites\\Menu\\OncologistSelect");
                SpriteManager.AddSpritePair("ScubadiverSelect", "Assets\\Sprites\\Menu\\ScubadiverSelect");
                SpriteManager.AddSpritePair("NoSelect", "Assets\\Sprites\\Menu\\NoSelect");
                SpriteManager.AddSpritePair("LvSymbol", "Assets\\Sprites\\Menu\\LvSymbol");
                SpriteManager.AddSpritePair("Lv1", "Assets\\Sprites\\Menu\\Lv1");
                SpriteManager.AddSpritePair("Lv2", "Assets\\Sprites\\Menu\\Lv2");
                SpriteManager.AddSpritePair("Lv3", "Assets\\Sprites\\Menu\\Lv3");
                SpriteManager.AddSpritePair("Lv4", "Assets\\Sprites\\Menu\\Lv4");
                SpriteManager.AddSpritePair("Lv5", "Assets\\Sprites\\Menu\\Lv5");
                SpriteManager.AddSpritePair("Lv6", "Assets\\Sprites\\Menu\\Lv6");
                SpriteManager.AddSpritePair("Lv7", "Assets\\Sprites\\Menu\\Lv7");
                isLoaded = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            // For each button check, who receives the pad that pressed it, and that index picks
            // the slot to change.
            PlayerIndex who;
            if (input.ButtonHandler.WasButtonPressed(null, Microsoft.Xna.Framework.Input.Buttons.DPadUp, out who) || input.ButtonHandler.WasButtonPressed(null, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickUp, out who))
            {
                int num = (int)who;
                if (!playerChoices[num].lockedIn)
                {
                    AudioManager.Play("menuClick");
                    playerChoices[num].scrollPct = 0;
                    playerChoices[num].goingUp = true;
                    playerChoices[num].lastSelection = playerChoices[num].selection;
                    // Up steps from null to Beekeeper, then up through the class values to
                    // Scubadiver, and back to null once the value reaches 4. The old selection is
                    // kept in lastSelection so the slide can show it leaving.
                    if (playerChoices[num].selection != null)
                    {
                        ++playerChoices[num].selection;
                    }
                    else
                    {
                        playerChoices[num].selection = PlayerClass.Beekeeper; // First item
                    }
                    if (playerChoices[num].selection >= (PlayerClass)4)
                        playerChoices[num].selection = null;
                }
            }
            if (input.ButtonHandler.WasButtonPressed(null, Microsoft.Xna.Framework.Input.Buttons.DPadDown, out who) || input.ButtonHandler.WasButtonPressed(null, Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickDown, out who))
            {
                int num = (int)who;
                if (!playerChoices[num].lockedIn)
                {
                    AudioManager.Play("menuClick");
                    playerChoices[num].scrollPct = 0;
                    playerChoices[num].goingUp = false;
                    playerChoices[num].lastSelection = playerChoices[num].selection;
                    // Down runs the same cycle backwards: null goes to Scubadiver, and stepping
                    // below Beekeeper gives null.
                    if (playerChoices[num].selection != null)
                    {
                        --playerChoices[num].selection;
                    }
                    else
                    {
                        playerChoices[num].selection = PlayerClass.Scubadiver; // Last item
                    }
                    if (playerChoices[num].selection < 0)
                        playerChoices[num].selection = null;
                }
            }
            if (input.ButtonHandler.WasButtonPressed(null, Microsoft.Xna.Framework.Input.Buttons.A, out who))
            {
                int num = (int)who;
                // Locking needs an unlocked slot, a real class and that class still free.
                if (!playerChoices[num].lockedIn && playerChoices[num].selection != null && availableClasses[(int)playerChoices[num].selection])
                {
                    if(playerChoices[num].mySpeech != null && !playerChoices[num].mySpeech.IsStopped)
                        playerChoices[num].mySpeech.Stop(AudioStopOptions.Immediate);

                    // Next(0, 4) gives 0 to 3, choosing one of the four phrases for the chosen
                    // class.
                    int randPhrase = RandomManagement.randomizer.Next(0, 4);
                    switch (playerChoices[num].selection)
                    {
                        case PlayerClass.Beekeeper:
                            playerChoices[num].mySpeech = AudioManager.GetCue(GetBKCue(randPhrase));
                            break;
                        case PlayerClass.Lumberjack:
                            playerChoices[num].mySpeech = AudioManager.GetCue(GetLJCue(randPhrase));
                            break;
                        case PlayerClass.Oncologist:
                            playerChoices[num].mySpeech = AudioManager.GetCue(GetOCCue(randPhrase));
                            break;
                        case PlayerClass.Scubadiver:
                            playerChoices[num].mySpeech = AudioManager.GetCue(GetSDCue(randPhrase));
                            break;
                    }
                    playerChoices[num].mySpeech.Play();
                    playerChoices[num].lockedIn = true;
                    // Marks the class taken so no other slot can lock it until this slot presses
                    // B.
                    availableClasses[(int)playerChoices[num].selection] = false;
                        
                }
            }
            if (input.ButtonHandler.WasButtonPressed(null, Microsoft.Xna.Framework.Input.Buttons.B, out who))
            {
                int num = (int)who;
                // B first undoes a lock-in and frees the class. An unlocked slot leaves the screen
                // only when no slot at all is locked, so one locked player keeps the others from
                // backing out.
                if(playerChoices[num].lockedIn)
                {
                    if(playerChoices[num].mySpeech != null && !playerChoices[num].mySpeech.IsStopped)
                        playerChoices[num].mySpeech.Stop(AudioStopOptions.Immediate);
                    playerChoices[num].lockedIn = false;
                    if(playerChoices[num].selection != null)
                        availableClasses[(int)playerChoices[num].selection] = true;
                }
                else
                {
                    if(!playerChoices[0].lockedIn && !playerChoices[1].lockedIn && !playerChoices[2].lockedIn && !playerChoices[3].lockedIn)
                    {
                        for(int i = 0; i < 4; i++)
                        {
                            if (playerChoices[i].mySpeech != null && !playerChoices[i].mySpeech.IsStopped)
                                playerChoices[i].mySpeech.Stop(AudioStopOptions.Immediate);
                        }
                        myGSM.RemoveTopState();
                    }
                        
                }
            }
            if (input.ButtonHandler.WasButtonPressed(null, Microsoft.Xna.Framework.Input.Buttons.Start))
            {
                // Start is allowed when at least one slot has locked a class and no slot is still
                // browsing a class without locking it; empty slots are ignored. For example, slot
                // 0 locked as Lumberjack and slot 1 showing Beekeeper unlocked gives false, and
                // setting i to 5 ends the loop there.
                bool allowStart = false;
                for(int i = 0; i < 4; i++)
                {
                    if (playerChoices[i].selection != null && playerChoices[i].lockedIn)
                        allowStart = true;
                    else if (playerChoices[i].selection != null && !playerChoices[i].lockedIn)
                    {
                        allowStart = false;
                        i = 5;
                    }

                }
                if(allowStart)
                {
                    // Slots that chose nothing pass null, so the world map gets one entry per pad
                    // slot.
                    PlayerClass?[] allPlayerClasses = new PlayerClass?[4];
                    allPlayerClasses[0] = playerChoices[0].selection;
                    allPlayerClasses[1] = playerChoices[1].selection;
                    allPlayerClasses[2] = playerChoices[2].selection;
                    allPlayerClasses[3] = playerChoices[3].selection;

                    for (int i = 0; i < 4; i++)
                    {
                        // All speech is stopped before the state changes so no cue keeps playing.
                        if (playerChoices[i].mySpeech != null && !playerChoices[i].mySpeech.IsStopped)
                            playerChoices[i].mySpeech.Stop(AudioStopOptions.Immediate);
                    }
                    MyGSM.AddState(new WorldMap(this.Game, allPlayerClasses), true);
                }
            }
            // scrollPct rises at 250 per second, so a slide from 0 takes 0.4 seconds; the clamp
            // keeps the last step from passing 100.
            for(int i = 0; i < 4; i++)
            {
                if (playerChoices[i].scrollPct < 100)
                    playerChoices[i].scrollPct += (float)gameTime.ElapsedGameTime.TotalSeconds * 250;
                if (playerChoices[i].scrollPct > 100)
                    playerChoices[i].scrollPct = 100;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Layer depths are 0.5 for the background, 0.6 for cards and 0.61 for level badges.
            // The four columns are drawn at fixed x positions, one per slot in index order.
            SpriteManager.Begin();
            SpriteManager.Draw("BackgroundImage", fullscreen, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            DrawSingleSelect(new Vector2(40, 180), playerChoices[0]);
            DrawSingleSelect(new Vector2(345, 180), playerChoices[1]);
            DrawSingleSelect(new Vector2(645, 180), playerChoices[2]);
            DrawSingleSelect(new Vector2(950, 180), playerChoices[3]);
            SpriteManager.End();
        }

        /// <summary>
        /// Draws one slot as a window 302 pixels wide and 361 high, in which the incoming card
        /// replaces the outgoing one as scrollPct goes from 0 to 100.
        /// </summary>
        private void DrawSingleSelect(Vector2 topLeft, PlayerChoice choice)
        {
            string currSpriteName = String.Empty;
            string lastSpriteName = String.Empty;

            string currLevel = "";
            string lastLevel = "";

            Color currColor = Color.White;
            Color lastColor = Color.White;

            if (choice.selection != null)
            {
                currSpriteName = choice.selection.ToString() + "Select";
                currLevel = choice.characterLevels[(int)choice.selection].ToString();
                // A locked card is green, and a card for a class another slot has taken is grey. A
                // slot's own locked class is also marked unavailable, so the lock check has to
                // come first.
                if (choice.lockedIn)
                {
                    currColor = Color.LightGreen;
                }
                else if (!availableClasses[(int)choice.selection])
                {
                    currColor = Color.Gray;
                }
            }
            else
            {
                currSpriteName = "NoSelect";
                currLevel = "";
            }
            
            if (choice.lastSelection != null)
            {
                lastSpriteName = choice.lastSelection.ToString() + "Select";
                lastLevel = choice.characterLevels[(int)choice.lastSelection].ToString();
                // The outgoing card is grey whenever its class is taken, including by this slot.
                if (!availableClasses[(int)choice.lastSelection])
                {
                    lastColor = Color.Gray;
                }
            }
            else
            {
                lastSpriteName = "NoSelect";
                lastLevel = "";
            }
            

            // Pixel rows the incoming card covers; for example, scrollPct 50 gives 180 of 361
            // rows.
            int textPortion = (int)(choice.scrollPct * 3.61f); // 0 to 361
            if (textPortion > 361)
                textPortion = 361;
            // Going up, the bottom textPortion rows of the new card show at the top of the window
            // while the top of the old card is pushed down by the same amount. At scrollPct 50,
            // new rows 181 to 360 draw at y 180 and old rows 0 to 180 draw at y 360.
            if (choice.goingUp)
            {
                int lastYPos = (int)(topLeft.Y + choice.scrollPct * 3.61f);
                Rectangle currSource = new Rectangle(0, 361 - textPortion, 302, textPortion); // x, y, width, height
                Rectangle lastSource = new Rectangle(0, 0, 302, 361 - textPortion);
                Vector2 currPosition = topLeft;
                Vector2 lastPosition = new Vector2(topLeft.X, (float)lastYPos);

                Vector2 currLevelPos = currPosition + new Vector2(252f, (float)(textPortion - 50));
                Vector2 lastLevelPos = lastPosition + new Vector2(252f, (float)(textPortion - 50));

                SpriteManager.Draw(currSpriteName, currPosition, currSource, currColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.6f);
                SpriteManager.Draw(lastSpriteName, lastPosition, lastSource, lastColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.6f);

                // Level badges use the card's position and source rectangle, so they slide and
                // clip with the card; none is drawn for the empty card.
                if (choice.selection != null)
                    SpriteManager.Draw("Lv" + currLevel, currPosition, currSource, currColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.61f);
                if (choice.lastSelection != null)
                    SpriteManager.Draw("Lv" + lastLevel, lastPosition, lastSource, lastColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.61f);
            }
            else
            {
                // Going down mirrors this: the top rows of the new card rise from the window's
                // bottom edge while the old card's lower rows stay at topLeft. At scrollPct 50,
                // new rows 0 to 179 draw from y 360 and old rows 180 to 360 stay at y 180.
                int currYPos = (int)(topLeft.Y - choice.scrollPct * 3.61f + 361);
                Rectangle currSource = new Rectangle(0, 0, 302, textPortion); // x, y, width, height
                Rectangle lastSource = new Rectangle(0, textPortion, 302, 361 - textPortion);
                Vector2 currPosition = new Vector2(topLeft.X, (float)currYPos);
                Vector2 lastPosition = topLeft;

                Vector2 currLevelPos = currPosition + new Vector2(252f, (float)(361 - 50));
                Vector2 lastLevelPos = lastPosition + new Vector2(252f, (float)(361 - textPortion - 50));

                SpriteManager.Draw(currSpriteName, currPosition, currSource, currColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.6f);
                SpriteManager.Draw(lastSpriteName, lastPosition, lastSource, lastColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.6f);

                if (choice.selection != null)
                    SpriteManager.Draw("Lv" + currLevel, currPosition, currSource, currColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.61f);
                if (choice.lastSelection != null)
                    SpriteManager.Draw("Lv" + lastLevel, lastPosition, lastSource, lastColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.61f);
            }
        }

        /// <summary>
        /// A gamer change on a pad reloads that slot's levels from the new gamer's data.
        /// </summary>
        public override void SignInEventHandler(object sender, SignedInEventArgs e)
        {
            PlayerIndex who = e.Gamer.PlayerIndex;
            ResetPlayerChoice(who);
        }

        public override void SignOutEventHandler(object sender, SignedOutEventArgs e)
        {
            PlayerIndex who = e.Gamer.PlayerIndex;
            ResetPlayerChoice(who);
        }

        public void ResetAllPlayerChoices()
        {
            for (int i = 0; i < 4; ++i)
            {
                ResetPlayerChoice((PlayerIndex)i);
            }
        }

        /// <summary>
        /// Rebuilds the slot for whoever is now signed in on that pad, or with an empty tag if no
        /// one is, keeping its selection and lock state. lastSelection becomes the same class and
        /// scrollPct 100, so no slide plays. availableClasses is left unchanged.
        /// </summary>
        private void ResetPlayerChoice(PlayerIndex index)
        {
            bool previouslyLocked = playerChoices[(int)index].lockedIn;
            PlayerClass? prevSelection = playerChoices[(int)index].selection;
            string temp = "";
            foreach (SignedInGamer g in Gamer.SignedInGamers)
            {
                if ((int)g.PlayerIndex == (int)index)
                {
                    temp = g.Gamertag;
                }
            }
            playerChoices[(int)index] = new PlayerChoice(temp, prevSelection, previouslyLocked);
        }

        /// <summary>
        /// Each cue getter maps phrase numbers 0 to 3 to cue names for one class; any other number
        /// gives an empty string.
        /// </summary>
        private string GetBKCue(int soundIndex)
        {
            string result = "";
            switch(soundIndex)
            {
                case 0:
                    result = "beekeeperDouble";
                    break;
                case 1:
                    result = "beekeeperShout";
                    break;
                case 2:
                    result = "beekeeperToBees";
                    break;
                case 3:
                    result = "beekeeperQuestion";
                    break;
            }
            return result;
        }

        private string GetLJCue(int soundIndex)
        {
            string result = "";
            switch (soundIndex)
            {
                case 0:
                    result = "lumberjackAxe";
                    break;
                case 1:
                    result = "lumberjackChainsaw";
                    break;
                case 2:
                    result = "lumberjackWoodsman";
                    break;
                case 3:
                    result = "lumberjackHaiku";
                    break;
            }
            return result;
        }

        private string GetOCCue(int soundIndex)
        {
            string result = "";
            switch (soundIndex)
            {
                case 0:
                    result = "oncologistSagan";
                    break;
                case 1:
                    result = "oncologistNye";
                    break;
                case 2:
                    result = "oncologistEinstein";
                    break;
                case 3:
                    result = "oncologistHawking";
                    break;
            }
            return result;
        }

        private string GetSDCue(int soundIndex)
        {
            string result = "";
            switch (soundIndex)
            {
                case 0:
                    result = "Bubbling";
                    break;
                case 1:
                    result = "Bubbling";
                    break;
                case 2:
                    result = "Bubbling";
                    break;
                case 3:
                    result = "Bubbling";
                    break;
            }
            return result;
        }
    }
}
