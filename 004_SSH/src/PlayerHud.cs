/*
 * Tracks and draws one player's HUD panel: portrait, equipped item, health bar, name, and a
 * resource meter for the player's class. The constructor fixes the panel layout from a screen
 * position and records the player's class. It also registers the shared sprite names with
 * SpriteManager through LoadSprites, once for all instances. Each frame, Update copies values from
 * the PlayerCharacter into the HUD's fields, and Draw renders only from those copies, so Update
 * must run before Draw. The class-specific values share a small pool of private fields through
 * aliasing properties.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SSH
{
    /// <summary>
    /// Holds a snapshot of one player's stats, refreshed by Update and rendered by Draw at
    /// positions relative to the panel origin given to the constructor.
    /// </summary>
    internal class PlayerHud
    {
        /// <summary>
        /// The class-specific properties below are aliases over the same few private fields, so two
        /// properties can share storage (overheatTime and yodelPulse both use classFloatOne). This
        /// is consistent only because playerClass is set once in the constructor, and Update and
        /// Draw touch only the aliases for that class.
        /// </summary>
        bool isOverheating
        {
            get { return classBoolOne; }
            set { classBoolOne = value; }
        }

        float overheatTime
        {
            get { return classFloatOne; }
            set { classFloatOne = value; }
        }

        float yodelPulse
        {
            get { return classFloatOne; }
            set { classFloatOne = value; }
        }

        int currentPressure
        {
            get { return classIntOne; }
            set { classIntOne = value; }
        }

        int maxPressure
        {
            get { return classIntTwo; }
            set { classIntTwo = value; }
        }

        int xValue
        {
            get { return classIntThree; }
            set { classIntThree = value; }
        }

        int maxScience
        {
            get { return classIntOne; }
            set { classIntOne = value; }
        }

        int currentScience
        {
            get { return classIntTwo; }
            set { classIntTwo = value; }
        }

        int maxResearch
        {
            get { return classIntThree; }
            set { classIntThree = value; }
        }

        int currentResearch
        {
            get { return classIntFour; }
            set { classIntFour = value; }
        }

        int aValue
        {
            get { return classIntOne; }
            set { classIntOne = value; }
        }

        int bValue
        {
            get { return classIntTwo; }
            set { classIntTwo = value; }
        }

        int NestBees
        {
            get { return classIntOne; }
            set { classIntOne = value; }
        }

        int LiveBees
        {
            get { return classIntTwo; }
            set { classIntTwo = value; }
        }

        bool yodel
        {
            get { return classBoolOne; }
            set { classBoolOne = value; }
        }
         
        /// <summary>
        /// Shared by every instance so the sprite name and path pairs are registered with
        /// SpriteManager once, whichever HUD is created first.
        /// </summary>
        private static bool isLoaded = false;

        /// <summary>
        /// Generic backing storage whose meaning depends on playerClass; see the aliasing
        /// properties above.
        /// </summary>
        private int classIntOne = 0;
        private int classIntTwo = 0;
        private int classIntThree = 0;
        private int classIntFour = 0;

        private bool classBoolOne = false;

        private float classFloatOne = 0;

        private Vector2 playerStatsLocation;
        private Vector2 playerItemLocation;
        private Vector2 playerHPLocation;
        private Vector2 playerNameLoc;
        private Vector2 hpBarLocation;

        private PlayerClass playerClass;
        private string playerName;
        private string playerIcon;
        private int currentHP;
        private int totalHP;
        private Rectangle innerHpRect;
        private EquipItem currentItem;

        private AnimatedSprite aSprite;
        private AnimatedSprite bSprite;
        private AnimatedSprite xSprite;

        /// <summary>
        /// One font instance is shared by all HUDs and is used only for the Beekeeper nest and live
        /// bee counter.
        /// </summary>
        private static BeekeeperMeterFont beeFont = new BeekeeperMeterFont();

        #region Methods
        /// <summary>
        /// statsLocation is the panel's top-left corner; every other element is placed as a fixed
        /// offset from it after a 20 pixel inset.
        /// </summary>
        public PlayerHud(Vector2 statsLocation, PlayerCharacter player)
        {
            if (!isLoaded)
                PlayerHud.LoadSprites();

            // For example, a statsLocation of (0, 0) gives stats at (20, 20), item icon at (170,
            // 45), HP bar at (20, 190), HP text at (105, 191) and name at (20, 170).
            playerStatsLocation = new Vector2(statsLocation.X + 20, statsLocation.Y + 20);
            playerItemLocation = new Vector2(playerStatsLocation.X + 150, playerStatsLocation.Y + 25);
            playerHPLocation = new Vector2(playerStatsLocation.X + 85, playerStatsLocation.Y + 171);
            hpBarLocation = new Vector2(playerStatsLocation.X, playerStatsLocation.Y + 170);
            playerNameLoc = new Vector2(playerStatsLocation.X, playerStatsLocation.Y + 150);

            playerClass = player.MyClass;
            // The enum name plus "Icon" must match a key registered in LoadSprites, such as
            // "LumberjackIcon" for PlayerClass.Lumberjack.
            playerIcon = playerClass.ToString() + "Icon";
            currentHP = GameOptions.ROUND_TO_INT(player.Hp);
            totalHP = GameOptions.ROUND_TO_INT(player.MaxHp);
            playerName = player.Name;
            // 240 by 20 is the full width of the inner HP bar, and Update shrinks Width in
            // proportion to remaining health.
            innerHpRect = new Rectangle(0, 0, 240, 20);

            //class specific stats
            switch (playerClass)
            {
                // Only the aliases of this player's class are reset, so the shared fields start at
                // zero for that meaning.
                case PlayerClass.Beekeeper:
                    NestBees = 0;
                    LiveBees = 0;
                    break;
                case PlayerClass.Lumberjack:
                    aValue = 0;
                    bValue = 0;
                    xValue = 0;
                    yodel = false;
                    yodelPulse = 0;

                    // The A, B and X button meters are animated sprites whose frame is chosen
                    // directly by the matching counter in Update, not by time.
                    aSprite = new AnimatedSprite(true, false, false, 9, 80, 1f, "LumberjackAbutton");
                    bSprite = new AnimatedSprite(true, false, false, 9, 80, 1f, "LumberjackBbutton");
                    xSprite = new AnimatedSprite(true, false, false, 9, 80, 1f, "LumberjackXbutton");
                    break;
                case PlayerClass.Oncologist:
                    maxScience = 0;
                    currentScience = 0;
                    maxResearch = 0;
                    currentResearch = 0;
                    break;
                case PlayerClass.Scubadiver:
                    currentPressure = 0;
                    maxPressure = 0;
                    break;
            }
        }

        /// <summary>
        /// Can be called directly or from the constructor; the isLoaded check makes repeat calls do
        /// nothing.
        /// </summary>
        public static void LoadSprites()
        {
            if (!isLoaded)
            {
                #region Character/Item Icons/Images
                SpriteManager.AddSpritePair("LumberjackIcon", "Assets\\Sprites\\Icons\\LumberjackIcon");
                SpriteManager.AddSpritePair("BeekeeperIcon", "Assets\\Sprites\\Icons\\BeeKeeperIcon");
                SpriteManager.AddSpritePair("OncologistIcon", "Assets\\Sprites\\Icons\\OncologistIcon");
                SpriteManager.AddSpritePair("ScubadiverIcon", "Assets\\Sprites\\Icons\\ScubaDiverIcon");
                SpriteManager.AddSpritePair("HealthPotion", "Assets\\Sprites\\Icons\\HealthPot");
                SpriteManager.AddSpritePair("ManaPotion", "Assets\\Sprites\\Icons\\ManaPot");
                SpriteManager.AddSpritePair("HpBarOuter", "Assets\\Sprites\\Icons\\HPBarOuter");
                SpriteManager.AddSpritePair("HpBarInner", "Assets\\Sprites\\Icons\\HPBarInner");

                #endregion

                #region CharClass Resource Meters

                //Beekeeper
                SpriteManager.AddSpritePair("NestIcon", "Assets\\Sprites\\Icons\\BeekeeperMeterSymbol");

                //Lumberjack
                SpriteManager.AddSpritePair("LumberjackAsymbol", "Assets\\Sprites\\Icons\\LumberjackMeterAsymbol");
                SpriteManager.AddSpritePair("LumberjackBsymbol", "Assets\\Sprites\\Icons\\LumberjackMeterBsymbol");
                SpriteManager.AddSpritePair("LumberjackXsymbol", "Assets\\Sprites\\Icons\\LumberjackMeterXsymbol");
                SpriteManager.AddSpritePair("LumberjackGrayButton", "Assets\\Sprites\\Icons\\LumberjackMeterBwCircle");
                SpriteManager.AddSpritePair("LumberjackAbutton", "Assets\\Sprites\\Icons\\LumberjackMeterAbutton");
                SpriteManager.AddSpritePair("LumberjackBbutton", "Assets\\Sprites\\Icons\\LumberjackMeterBbutton");
                SpriteManager.AddSpritePair("LumberjackXbutton", "Assets\\Sprites\\Icons\\LumberjackMeterXbutton");
                SpriteManager.AddSpritePair("LumberjackYodelCircle", "Assets\\Sprites\\Icons\\LumberjackYodel2");

                //Oncologist
                SpriteManager.AddSpritePair("OncologistScience", "Assets\\Sprites\\Icons\\OncologistScienceMeter");
                SpriteManager.AddSpritePair("OncologistResearch", "Assets\\Sprites\\Icons\\OncologistResearchBook");

                //Scubadiver
                SpriteManager.AddSpritePair("ScubaGauge", "Assets\\Sprites\\Icons\\ScubadiverGuage");
                SpriteManager.AddSpritePair("ScubaArrow", "Assets\\Sprites\\Icons\\ScubadiverArrow");

                #endregion

                // Set only after every pair is added, so later constructors skip this block.
                isLoaded = true;
            }
        }
        #endregion
        
        #region Public Functions
        /// <summary>
        /// Copies the player's current state into the HUD. The class-specific cast assumes
        /// playerClass matches the player's runtime type; otherwise "as" yields null and the member
        /// access throws.
        /// </summary>
        public void Update(PlayerCharacter player)
        {
            currentHP = GameOptions.ROUND_TO_INT(player.Hp);
            totalHP = GameOptions.ROUND_TO_INT(player.MaxHp);
            currentItem = player.EquippedItem;
            playerName = player.Name;
            // Centres the name within the left bar. For example, if the buffer were 300 and the
            // name measured 80 pixels wide, X would be 150 - 40 + playerStatsLocation.X, so the
            // name starts 110 pixels in.
            playerNameLoc.X = (int)(GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER / 2f - SpriteManager.GetFontByName("Tahoma").MeasureString(playerName).X / 2 + playerStatsLocation.X);
            playerNameLoc.Y = playerStatsLocation.Y + 150;
            // Scales the inner bar's source width by the health fraction, so 75 of 100 HP gives
            // 240 * 0.75 = 180 pixels. Draw uses this rectangle to crop the inner bar image from
            // its left edge.
            innerHpRect.Width = (int)(240 * ((float)currentHP / (float)totalHP));

            //class specific
            switch (playerClass)
            {
                case PlayerClass.Beekeeper:
                    NestBees = (player as Beekeeper).NestBees;
                    LiveBees = (player as Beekeeper).LiveBees;
                    break;
                case PlayerClass.Lumberjack:
                    aValue = (player as Lumberjack).AValue;
                    bValue = (player as Lumberjack).BValue;
                    xValue = (player as Lumberjack).XValue;
                    yodel = (player as Lumberjack).YodelAvailable;
                    // Scaled so the sine in Draw cycles faster; a YodelPulse of 0.2 gives 0.7, and
                    // |sin 0.7| is about 0.64 alpha.
                    yodelPulse = (player as Lumberjack).YodelPulse * 3.5f;
                    // Each counter value is used as the frame index of its button sprite, so a
                    // value of 3 shows frame 3.
                    aSprite.GoToFrame(aValue);
                    bSprite.GoToFrame(bValue);
                    xSprite.GoToFrame(xValue);
                    break;
                case PlayerClass.Oncologist:
                    // The maximums are fixed here rather than read from the player: science runs 0
                    // to 100 and research 0 to 3, matching the four research frames drawn in Draw.
                    maxScience = 100;
                    currentScience = (int)(player as Oncologist).Science;
                    maxResearch = 3;
                    currentResearch = (int)(player as Oncologist).Research;
                    break;
                case PlayerClass.Scubadiver:
                    currentPressure = (player as Scubadiver).CurPressure;
                    maxPressure = 100;
                    isOverheating = (player as Scubadiver).OnCooldown;
                    // Scaled by 20 so the sine tint in Draw pulses several times over a short
                    // cooldown.
                    overheatTime = (player as Scubadiver).CooldownTime * 20;
                    break;
            }
        }

        /// <summary>
        /// Renders only the values cached by Update. currentItem is assigned only in Update, so
        /// Draw before any Update uses the field's default.
        /// </summary>
        public void Draw()
        {
            SpriteManager.Draw(playerIcon, playerStatsLocation);
            // The equipped item's name is used directly as the sprite key.
            SpriteManager.Draw(currentItem.ToString(), playerItemLocation);

            // Outer and inner bars share a position and differ only in layer depth, so one sits
            // over the other while the inner is cropped by innerHpRect.
            SpriteManager.Draw("HpBarOuter", hpBarLocation, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.01f);
            SpriteManager.Draw("HpBarInner", hpBarLocation, innerHpRect, Color.White, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.02f);

            SpriteManager.DrawString("Tahoma", "HP: " + currentHP + " / " + totalHP, playerHPLocation, Color.White);
            SpriteManager.DrawString("Tahoma", playerName, playerNameLoc, Color.Orange);

            switch (playerClass)
            {
                case PlayerClass.Beekeeper:
                    SpriteManager.Draw("NestIcon", playerStatsLocation + new Vector2(-13, 210));
                    // Half the text width, subtracted from 162 to centre the "nest/live" text
                    // there; a 40 pixel wide string is drawn at offset 142.
                    int beeStrLength = (int)PlayerHud.beeFont.MeasureString(NestBees.ToString() + "/" + LiveBees.ToString()).X / 2;
                    PlayerHud.beeFont.DrawString(NestBees.ToString() + "/" + LiveBees.ToString(), playerStatsLocation + new Vector2(162 - beeStrLength, 235), GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.1f);
                    break;
                case PlayerClass.Lumberjack:
                    // Each of the X, A and B meters stacks three layers at the same spot: the
                    // symbol, the animated button at depth MAX - 0.01, and the gray circle at MAX
                    // - 0.02.
                    SpriteManager.Draw("LumberjackXsymbol", playerStatsLocation + new Vector2(-5, 200));
                    xSprite.Draw(playerStatsLocation + new Vector2(-5, 200), null, Color.White, 0f, Vector2.Zero, 1f, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.01f);
                    SpriteManager.Draw("LumberjackGrayButton", playerStatsLocation + new Vector2(-5, 200), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.02f);

                    SpriteManager.Draw("LumberjackAsymbol", playerStatsLocation + new Vector2(80, 220));
                    aSprite.Draw(playerStatsLocation + new Vector2(80, 220), null, Color.White, 0f, Vector2.Zero, 1f, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.01f);
                    SpriteManager.Draw("LumberjackGrayButton", playerStatsLocation + new Vector2(80, 220), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.02f);

                    SpriteManager.Draw("LumberjackBsymbol", playerStatsLocation + new Vector2(165, 200));
                    bSprite.Draw(playerStatsLocation + new Vector2(165, 200), null, Color.White, 0f, Vector2.Zero, 1f, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.01f);
                    SpriteManager.Draw("LumberjackGrayButton", playerStatsLocation + new Vector2(165, 200), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.02f);

                    // While a yodel is available, a circle is drawn at 7 pixels up and left of
                    // each button: (-5, 200) becomes (-12, 193), (80, 220) becomes (73, 213), and
                    // (165, 200) becomes (158, 193).
                    if (yodel)
                    {
                        // Alpha follows |sin(yodelPulse)|, so it stays within 0 to 1 and the
                        // circles fade in and out as the pulse grows.
                        Color pulseColor = new Color(Color.White, (float)Math.Abs(Math.Sin(yodelPulse)));
                        SpriteManager.Draw("LumberjackYodelCircle", playerStatsLocation + new Vector2(-12, 193), null, pulseColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.05f);
                        SpriteManager.Draw("LumberjackYodelCircle", playerStatsLocation + new Vector2(73, 213), null, pulseColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.05f);
                        SpriteManager.Draw("LumberjackYodelCircle", playerStatsLocation + new Vector2(158, 193), null, pulseColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.05f);
                    }
                    break;
                case PlayerClass.Oncologist:
                    // The science sheet holds two 120 by 120 cells: the dial face at x 0 and the
                    // needle at x 120.
                    SpriteManager.Draw("OncologistScience", new Vector2(playerStatsLocation.X, playerStatsLocation.Y + 200), new Rectangle(0, 0, 120, 120), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.01f);
                    // The needle rotates about (60, 85), and drawing at (+60, +285) puts its
                    // unrotated top-left at (+0, +200) over the dial. The angle is (science - 53)
                    // * 0.74 degrees: 53 is upright, 0 gives about -39.2, and 100 gives about
                    // 34.8.
                    SpriteManager.Draw("OncologistScience", new Vector2(playerStatsLocation.X + 60, playerStatsLocation.Y + 285), new Rectangle(120, 0, 120, 120), Color.White, MathHelper.ToRadians(currentScience - 53) * .74f, new Vector2(60, 85), 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX);

                    // Research 0 to 3 picks the cell at x = 120 * research; any other value draws
                    // no book.
                    if (currentResearch == 0)
                        SpriteManager.Draw("OncologistResearch", new Vector2(playerStatsLocation.X + 120, playerStatsLocation.Y + 210), new Rectangle(0, 0, 120, 120), Color.White);
                    if (currentResearch == 1)
                        SpriteManager.Draw("OncologistResearch", new Vector2(playerStatsLocation.X + 120, playerStatsLocation.Y + 210), new Rectangle(120, 0, 120, 120), Color.White);
                    if (currentResearch == 2)
                        SpriteManager.Draw("OncologistResearch", new Vector2(playerStatsLocation.X + 120, playerStatsLocation.Y + 210), new Rectangle(240, 0, 120, 120), Color.White);
                    if (currentResearch == 3)
                        SpriteManager.Draw("OncologistResearch", new Vector2(playerStatsLocation.X + 120, playerStatsLocation.Y + 210), new Rectangle(360, 0, 120, 120), Color.White);
                    break;
                case PlayerClass.Scubadiver:

                    // While overheating, green and blue follow sin(overheatTime). With mixed int
                    // and float arguments, only Color's float overload applies, and its values are
                    // clamped to 0 to 1, so red stays full and the gauge pulses between white and
                    // red.
                    Color gaugeColor;
                    if (!isOverheating) gaugeColor = new Color(255, 255, 255);
                    else gaugeColor = new Color(200, (float)Math.Sin(overheatTime), (float)Math.Sin(overheatTime));

                    // The arrow slides 126 pixels across the gauge in proportion to pressure over
                    // maxPressure. Pressure 50 of 100 gives 63, placing it at X + 103; the range
                    // runs from X + 40 to X + 166.
                    SpriteManager.Draw("ScubaArrow", new Vector2(playerStatsLocation.X + 40 + (int)(((float)currentPressure / (float)maxPressure) * 126), playerStatsLocation.Y + 210));
                    SpriteManager.DrawString("Tahoma", "Pressure: " + currentPressure + "/" + maxPressure, new Vector2(playerStatsLocation.X + 70, playerStatsLocation.Y + 270), Color.White);
                    SpriteManager.Draw("ScubaGauge", new Vector2(playerStatsLocation.X + 50, playerStatsLocation.Y + 210), null, gaugeColor, 0, Vector2.Zero, 1f, SpriteEffects.None, GameOptions.GAME_SCREEN_HUD_DEPTH_MAX - 0.01f);
                    break;
            }
        }
        #endregion
    }
}
