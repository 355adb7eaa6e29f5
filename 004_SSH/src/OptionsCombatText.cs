/*
 * Options screen that switches three combat-text flags, which live as static fields on
 * GameOptions, so each change applies globally at once. Up and down move a cursor through four
 * rows that wrap: rows 0 to 2 are the flags and row 3 is a back entry. A toggles the flag under
 * the cursor, left turns it on and right turns it off. B, or A on row 3, pops this state. Each
 * Update then recomputes where the markers sit from the current flag values, and Draw renders them
 * over the screen art.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    class OptionsCombatText : GameState
    {
        private bool damageEnabled
        {
            get { return GameOptions.COMBAT_TEXT_SHOW_DAMAGE; }
            set { GameOptions.COMBAT_TEXT_SHOW_DAMAGE = value; }
        }

        private bool statusEnabled
        {
            get { return GameOptions.COMBAT_TEXT_SHOW_STATUS_MESSAGES; }
            set { GameOptions.COMBAT_TEXT_SHOW_STATUS_MESSAGES = value; }
        }

        private bool attacksEnabled
        {
            get { return GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS; }
            set { GameOptions.COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS = value; }
        }

        /// <summary>
        /// Four choices: 0 to 2 for the flags and 3 for back; the up and down handlers wrap at
        /// these bounds.
        /// </summary>
        private const int MAX_CHOICE_INDEX = 3; // Zero Based        
        /// <summary>
        /// Alpha 175 of 255, so the per-row state markers look dimmer than the fully opaque cursor
        /// drawn over them.
        /// </summary>
        private static Color halfTransparent = new Color(250, 250, 250, 175);

        private int currentChoiceIndex;

        /// <summary>
        /// One marker for each flag row; Y is fixed in Initialize and X is reset every Update from
        /// the flag, 575 when on and 710 when off.
        /// </summary>
        private Vector2 damageSelPos, statusSelPos, attackSelPos;
        private Vector2 currentSelPos;

        public OptionsCombatText(Game game) : base(game) 
        { 
           
        }

        public override void Initialize()
        {
            base.Initialize();

            currentChoiceIndex = 0;
            drawThru = true;

            damageSelPos = new Vector2(0f, 210);
            statusSelPos = new Vector2(0f, 310);
            attackSelPos = new Vector2(0f, 410);
            currentSelPos = new Vector2(0f, 210);
        }

        public override void LoadContent()
        {          
            SpriteManager.AddSpritePair("CombatTextForeground", @"Assets\Sprites\Menu\OptionsCombatText");
            SpriteManager.AddSpritePair("Selector", @"Assets\Sprites\Menu\OptionsScreenSelector");
        }

        public override void Update(GameTime gameTime)
        {
            // This check is not part of the else chain below, so a frame with both B and A pressed
            // pops the state and also handles A; the rest of Update still runs after the pop.
            if (input.ButtonHandler.WasButtonPressed(null, Buttons.B))
            {
                myGSM.RemoveTopState();
            }

            if (input.ButtonHandler.WasButtonPressed(null, Buttons.A))
            {
                AudioManager.Play("menuClick");

                // Row 3 has no flag, so A there acts like B and leaves the screen.
                switch (currentChoiceIndex)
                {
                    case (0):
                        damageEnabled = !damageEnabled;                        
                        break;
                    case (1):
                        statusEnabled = !statusEnabled;
                        break;
                    case (2):
                        attacksEnabled = !attacksEnabled;
                        break;
                    case (3):
                        myGSM.RemoveTopState();
                        break;
                    default:
                        break;
                }

            }
            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadUp) ||
                     input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickUp))
            {
                AudioManager.Play("menuClick");
                // Example: at row 0, up gives -1, which wraps to row 3; at row 3, down gives 4,
                // which wraps to row 0.
                currentChoiceIndex--;
                if (currentChoiceIndex < 0)
                {
                    currentChoiceIndex = MAX_CHOICE_INDEX;
                }
            }
            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadDown) ||
                        input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickDown))
            {
                AudioManager.Play("menuClick");
                currentChoiceIndex++;
                if (currentChoiceIndex > MAX_CHOICE_INDEX)
                {
                    currentChoiceIndex = 0;
                }
            }
            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadLeft) ||
                     input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickLeft))
            {
                // The click plays even on row 3, where left and right change nothing.
                AudioManager.Play("menuClick");

                switch (currentChoiceIndex)
                {
                    case (0):
                        damageEnabled = true;
                        break;
                    case (1):
                        statusEnabled = true;
                        break;
                    case (2):
                        attacksEnabled = true;
                        break;
                    default:
                        break;
                }
            }
            else if (input.ButtonHandler.WasButtonPressed(null, Buttons.DPadRight) ||
                     input.ButtonHandler.WasButtonPressed(null, Buttons.LeftThumbstickRight))
            {
                AudioManager.Play("menuClick");

                switch (currentChoiceIndex)
                {
                    case (0):
                        damageEnabled = false;
                        break;
                    case (1):
                        statusEnabled = false;
                        break;
                    case (2):
                        attacksEnabled = false;
                        break;
                    default:
                        break;
                }
            }

            // Recomputed every frame rather than on input, so the markers also follow flag changes
            // made elsewhere.
            if (damageEnabled)
                damageSelPos.X = 575f;
            else
                damageSelPos.X = 710f;

            if (statusEnabled)
                statusSelPos.X = 575f;
            else
                statusSelPos.X = 710f;

            if (attacksEnabled)
                attackSelPos.X = 575f;
            else
                attackSelPos.X = 710f;

            // Vector2 is a struct, so this copies the marker position set above; on row 3 the
            // cursor uses a fixed spot with no matching marker.
            switch (currentChoiceIndex)
            {
                case (0):
                    currentSelPos = damageSelPos;
                    break;
                case (1):
                    currentSelPos = statusSelPos;
                    break;
                case (2):
                    currentSelPos = attackSelPos;
                    break;
                case (3):
                    currentSelPos = new Vector2(510f, 545f);
                    break;
                default:
                    break;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteManager.Begin();
            SpriteManager.Draw("CombatTextForeground", Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            SpriteManager.Draw("Selector", damageSelPos, null, halfTransparent, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
            SpriteManager.Draw("Selector", statusSelPos, null, halfTransparent, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
            SpriteManager.Draw("Selector", attackSelPos, null, halfTransparent, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
            // The cursor is drawn last, in full white, over the dimmer marker that has the same
            // position on rows 0 to 2.
            SpriteManager.Draw("Selector", currentSelPos, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
            SpriteManager.End();
        }
    }
}
