using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH {
    /// <summary>
    /// Displays a player's more detailed stats in the lower left corner of the screen.
    /// </summary>
    class DetailedPlayerStats {
        #region Sub-Methods and Sub-Properties -- of those Use(d) in Constructor


        private static bool isLoaded = false;
        /// <summary>
        /// Each panel keeps its own timer, so panels updated every frame advance their buffs
        /// together, once a second.
        /// </summary>
        private float timing = 0f;

        /// <summary>
        /// Loads sprites associated with this DetailedPlayerStats, if they are not yet loaded.
        /// </summary>
        public void LoadSprites() {
            if (!isLoaded) {
                SpriteManager.AddSpritePair("BeekeeperPortrait", @"Assets\Sprites\Menu\BeekeeperPortrait");
                SpriteManager.AddSpritePair("LumberjackPortrait", @"Assets\Sprites\Menu\LumberjackPortrait");
                SpriteManager.AddSpritePair("OncologistPortrait", @"Assets\Sprites\Menu\OncologistPortrait");
                SpriteManager.AddSpritePair("ScubadiverPortrait", @"Assets\Sprites\Menu\ScubadiverPortrait");
                isLoaded = true;
            }
        }

        /// <summary>
        /// Shared by all panels.
        /// </summary>
        private static RetroFont myRetroFont = new RetroFont();

        /// <summary>
        /// Returns the screen positions of each displayed element, relative to the top left corner.
        /// </summary>
        private Vector2 portraitPos { get { return topLeft + new Vector2(0, 0); } }
        private Vector2 tagPos { get { return topLeft + new Vector2(193, 12); } }
        private Vector2 lvPos { get { return topLeft + new Vector2(492, 12); } }
        private Vector2 hpPos { get { return topLeft + new Vector2(193, 48); } }
        private Vector2 xpPos { get { return topLeft + new Vector2(492, 48); } }
        private Vector2 atkPos { get { return topLeft + new Vector2(193, 84); } }
        private Vector2 magPos { get { return topLeft + new Vector2(492, 84); } }
        private Vector2 armPos { get { return topLeft + new Vector2(193, 120); } }
        private Vector2 resPos { get { return topLeft + new Vector2(492, 120); } }
        private Vector2 spdPos { get { return topLeft + new Vector2(193, 156); } }
        private Vector2 buffPos { get { return topLeft + new Vector2(492, 156); } }

        public Vector2 TopLeft { get { return topLeft; } }

        #endregion


        #region Fields





        Vector2 topLeft;
        string portraitName;
        string gamerTag;
        int level;
        int currentHp;
        int maxHp;
        int currentXp;
        int xpToNextLvl;
        int baseAtk;
        int baseMag;
        int baseArm;
        int baseRes;
        int baseSpd;
        int changeAtk;
        int changeMag;
        int changeArm;
        int changeRes;
        int changeSpd;

        /// <summary>
        /// False when built with a null player. In that case Update and Draw do nothing.
        /// </summary>
        private bool isValid = false;

        /// <summary>
        /// Names of the active buffs, cycled one per second in the buff slot.
        /// </summary>
        private LinkedList<string> buffs = new LinkedList<string>();
        private LinkedListNode<string> displayBuff = null;
        #endregion
        #region Constructor
        public DetailedPlayerStats(PlayerCharacter representedPlayer, Vector2 topLeft) {
            if (representedPlayer != null) {
                isValid = true;

                this.topLeft = topLeft;
                this.portraitName = representedPlayer.MyClass.ToString() + "Portrait";
                this.gamerTag = representedPlayer.Name;
                // Names longer than 10 characters are cut to 10 to fit between the tag and level
                // columns.
                if (this.gamerTag.Length > 10) { this.gamerTag = this.gamerTag.Remove(10); }
                this.level = representedPlayer.Level;
                this.currentHp = GameOptions.ROUND_TO_INT(representedPlayer.Hp);
                this.maxHp = GameOptions.ROUND_TO_INT(representedPlayer.MaxHp);
                // XP is shown relative to the current level. For example, if level 3 needs 100 and
                // level 4 needs 250, a player at 160 shows 60/150.
                int? requiredXpCurr = GameOptions.PLAYER_XP_REQUIRED(this.level);
                int? requiredXpNext = GameOptions.PLAYER_XP_REQUIRED(this.level + 1);
                if (requiredXpCurr != null && requiredXpNext != null) {
                    this.currentXp = representedPlayer.Experience - (int)requiredXpCurr;
                    this.xpToNextLvl = (int)requiredXpNext - (int)requiredXpCurr;
                }
                else {
                    currentXp = 0;
                    xpToNextLvl = 0;
                }
                this.baseAtk = GameOptions.ROUND_TO_INT(representedPlayer.Atk);
                this.baseMag = GameOptions.ROUND_TO_INT(representedPlayer.Magic);
                this.baseArm = GameOptions.ROUND_TO_INT(representedPlayer.Armor);
                this.baseRes = GameOptions.ROUND_TO_INT(representedPlayer.Resistance);
                this.baseSpd = GameOptions.ROUND_TO_INT(representedPlayer.MoveSpeed);
                // A positive change means a buff and shows in green; a negative change means a
                // debuff and shows in red. The stats are rounded before subtracting, so small
                // buffs can round to 0.
                this.changeAtk = GameOptions.ROUND_TO_INT(representedPlayer.calculatedAtk - baseAtk);
                this.changeMag = GameOptions.ROUND_TO_INT(representedPlayer.calculatedMagic - baseMag);
                this.changeArm = GameOptions.ROUND_TO_INT(representedPlayer.calculatedArmor - baseArm);
                this.changeRes = GameOptions.ROUND_TO_INT(representedPlayer.calculatedResistance - baseRes);
                this.changeSpd = GameOptions.ROUND_TO_INT(representedPlayer.calculatedMoveSpeed - baseSpd);

                // Only the first six BuffsDebuffs values are checked.
                for (int i = 0; i < 6; i++) {
                    if (representedPlayer.HasBuff(i))
                        buffs.AddLast(((BuffsDebuffs)i).ToString());
                }
                // With no buffs, displayBuff stays null and the buff slot is not drawn.
                if (buffs.Count > 0)
                    this.displayBuff = buffs.First;
                else
                    displayBuff = null;
            }
            // The portrait sprites are loaded even for an invalid panel.
            if ( !isLoaded) LoadSprites();
        }

        #endregion
        #region Methods
        public void Update(GameTime gameTime) {
            timing += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Subtracting one second instead of resetting keeps any extra time, so a long frame
            // does not drift the one-per-second rotation.
            if (timing >= 1) {
                timing -= 1;
                if (isValid) {
                    if (displayBuff != null) {
                        // After the last buff the display wraps to the first.
                        displayBuff = displayBuff.Next;
                        if (displayBuff == null)
                            displayBuff = buffs.First;
                    }
                }
            }
        }
        public void Draw() {
            if (isValid) {
                // draw the player's portrait Sprite
                SpriteManager.Draw(portraitName, portraitPos, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .9f);

                // draw the player's gamer tag
                myRetroFont.DrawString(gamerTag, tagPos, .93f, Color.White);

                // draw the player's level
                myRetroFont.DrawString("Lv:" + level.ToString(), lvPos, .93f, Color.White);

                // draw the player's current hp and max hp
                myRetroFont.DrawString("HP:" + currentHp + "/" + maxHp, hpPos, .95f, Color.White);

                // draw the player's current and required xp
                myRetroFont.DrawString("XP:" + currentXp + "/" + xpToNextLvl, xpPos, .95f, Color.White);

                // draw the player's base attack
                myRetroFont.DrawString("ATK:" + baseAtk.ToString(), atkPos, .93f);
                // if the player has a buff to attack, draw that next to the player's base attack
                if (changeAtk > 0)
                    myRetroFont.DrawString("+" + changeAtk.ToString(), atkPos + new Vector2(myRetroFont.MeasureString("ATK:" + baseAtk.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Green);
                else if (changeAtk < 0)
                    myRetroFont.DrawString("-" + (-changeAtk).ToString(), atkPos + new Vector2(myRetroFont.MeasureString("ATK:" + baseAtk.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Red);

                // draw the player's base magic
                myRetroFont.DrawString("MAG:" + baseMag.ToString(), magPos, .93f);
                // if the player has a buff to magic, draw that next to the player's base magic
                if (changeMag > 0)
                    myRetroFont.DrawString("+" + changeMag.ToString(), magPos + new Vector2(myRetroFont.MeasureString("MAG:" + baseMag.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Green);
                else if (changeMag < 0)
                    myRetroFont.DrawString("-" + (-changeMag).ToString(), magPos + new Vector2(myRetroFont.MeasureString("MAG:" + baseMag.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Red);

                // draw the player's base armor
                myRetroFont.DrawString("ARM:" + baseArm.ToString(), armPos, .93f);
                // if the player has a buff to armor, draw that next to the player's base armor
                if (changeArm > 0)
                    myRetroFont.DrawString("+" + changeArm.ToString(), armPos + new Vector2(myRetroFont.MeasureString("ARM:" + baseArm.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Green);
                else if (changeArm < 0)
                    myRetroFont.DrawString("-" + (-changeArm).ToString(), armPos + new Vector2(myRetroFont.MeasureString("ARM:" + baseArm.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Red);

                // draw the player's base resistance
                myRetroFont.DrawString("RES:" + baseRes.ToString(), resPos, .93f);
                // if the player has a buff to resistance, draw that next to the player's base resistance
                if (changeRes > 0)
                    myRetroFont.DrawString("+" + changeRes.ToString(), resPos + new Vector2(myRetroFont.MeasureString("RES:" + baseRes.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Green);
                else if (changeRes < 0)
                    myRetroFont.DrawString("-" + (-changeRes).ToString(), resPos + new Vector2(myRetroFont.MeasureString("RES:" + baseRes.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Red);

                // draw the player's base move speed
                myRetroFont.DrawString("SPD:" + baseSpd.ToString(), spdPos, .93f);
                // if the player has a buff to move speed, draw that next to the player's base move speed
                if (changeSpd > 0)
                    myRetroFont.DrawString("+" + changeSpd.ToString(), spdPos + new Vector2(myRetroFont.MeasureString("SPD:" + baseSpd.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Green);
                else if (changeSpd < 0)
                    myRetroFont.DrawString("-" + (-changeSpd).ToString(), spdPos + new Vector2(myRetroFont.MeasureString("SPD:" + baseSpd.ToString()).X + myRetroFont.Kerning, 0), .93f, Color.Red);
                // displayBuff is null when there are no buffs, so nothing is drawn in this slot.
                if (displayBuff != null)
                    myRetroFont.DrawString(displayBuff.Value, buffPos, .93f, Color.LightBlue);

            }
        }
        #endregion
    }
}
