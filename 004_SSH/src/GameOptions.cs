namespace SSH
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// This class is a global place to store all of our game constants for
    /// quick and easy access and editing.
    /// </summary>
    public static class GameOptions
    {
        /// <summary>
        /// How far from the edge of the screen should the left sidebar start.
        /// </summary>
        public static int GAME_SCREEN_LEFT_BAR_BUFFER { get { return 280; } }

        /// <summary>
        /// How far from the edge of the screen should the right sidebar end.
        /// </summary>
        public static int GAME_SCREEN_RIGHT_BAR_BUFFER
        {
            // Derived from the window width rather than stored, so it stays mirrored to the left
            // buffer: 1280 - 280 = 1000.
            get { return GameOptions.GAME_SCREEN_RESOLUTION_X - GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER; }
        }

        /// <summary>
        /// The horizontal resolution of the entire game window (not just the world view).
        /// </summary>
        public const int GAME_SCREEN_RESOLUTION_X = 1280;

        /// <summary>
        /// The vertical resolution of the entire game window (not just the world view).
        /// </summary>
        public const int GAME_SCREEN_RESOLUTION_Y = 720;

        /// <summary>
        /// The largest/front depth value for HUD elements.
        /// </summary>
        public const float GAME_SCREEN_HUD_DEPTH_MAX = 1f;

        /// <summary>
        /// The smallest/back depth value for HUD elements.
        /// </summary>
        public const float GAME_SCREEN_HUD_DEPTH_MIN = 0.8f;

        /// <summary>
        /// For black bar
        /// </summary>
        public const float GAME_SCREEN_BLACK_BAR_DEPTH = 0.75f;

        /// <summary>
        /// The largest/front depth value for entities.
        /// </summary>
        public const float GAME_SCREEN_ENTITY_DEPTH_MAX = 0.6f;

        /// <summary>
        /// The smallest/back depth value for entities.
        /// </summary>
        public const float GAME_SCREEN_ENTITY_DEPTH_MIN = 0.4f;

        /// <summary>
        /// The largest/front depth value for tiles.
        /// </summary>
        public const float GAME_SCREEN_TILE_DEPTH_MAX = 0.2f;

        /// <summary>
        /// The smallest/back depth value for tiles.
        /// </summary>
        public const float GAME_SCREEN_TILE_DEPTH_MIN = 0f;

        // int indices from 0 to 6 except for xpPerLevel
        private static readonly int[] PLAYER_XP_PER_LEVEL = { 0, 100, 250, 500, 800, 1200, 2000 };

        //beekeeper stats
        private static readonly float[] BEEKEEPER_STAT_MAXHP = { 80, 90, 100, 110, 120, 130, 140 };
        /// <summary>
        /// Each stat table holds seven entries, one per level from 1 to 7; PLAYER_STAT reads entry
        /// level - 1, so every table for every class must keep exactly seven values.
        /// </summary>
        private static readonly float[] BEEKEEPER_STAT_ATK = { 15, 4, 6, 7, 9, 10, 12 };
        private static readonly float[] BEEKEEPER_STAT_ARMOR = { 5, 5, 6, 8, 10, 12, 13 };
        private static readonly float[] BEEKEEPER_STAT_MAGIC = { 8, 10, 12, 14, 16, 18, 20 };
        private static readonly float[] BEEKEEPER_STAT_RESISTANCE = { 4, 8, 10, 12, 14, 16, 18 };
        private static readonly float[] BEEKEEPER_STAT_MOVESPEED = { 140, 160, 160, 160, 160, 160, 160 };

        //lumberjack stats
        private static readonly float[] LUMBERJACK_STAT_MAXHP = { 100, 120, 130, 150, 160, 180, 200 };
        /// <summary>
        /// Same seven-entry rule as the other class tables: index 0 is level 1 and index 6 is level
        /// 7.
        /// </summary>
        private static readonly float[] LUMBERJACK_STAT_ATK = { 20, 10, 12, 14, 16, 18, 20 };
        private static readonly float[] LUMBERJACK_STAT_ARMOR = { 6, 9, 13, 16, 20, 24, 28 };
        private static readonly float[] LUMBERJACK_STAT_MAGIC = { 2, 4, 6, 7, 9, 10, 12 };
        private static readonly float[] LUMBERJACK_STAT_RESISTANCE = { 3, 6, 7, 9, 10, 12, 14 };
        private static readonly float[] LUMBERJACK_STAT_MOVESPEED = { 140, 160, 160, 160, 160, 160, 160 };

        //oncologist stats
        private static readonly float[] ONCOLOGIST_STAT_MAXHP = { 90, 105, 120, 135, 150, 165, 180 };
        /// <summary>
        /// Same seven-entry rule as the other class tables: index 0 is level 1 and index 6 is level
        /// 7.
        /// </summary>
        private static readonly float[] ONCOLOGIST_STAT_ATK = { 15, 5, 6, 8, 10, 12, 14 };
        private static readonly float[] ONCOLOGIST_STAT_ARMOR = { 8, 6, 8, 10, 12, 13, 15 };
        private static readonly float[] ONCOLOGIST_STAT_MAGIC = { 7, 10, 12, 14, 16, 18, 20 };
        private static readonly float[] ONCOLOGIST_STAT_RESISTANCE = { 5, 8, 10, 12, 13, 15, 18 };
        private static readonly float[] ONCOLOGIST_STAT_MOVESPEED = { 140, 160, 160, 160, 160, 160, 160 };

        //scubadiver stats
        private static readonly float[] SCUBADIVER_STAT_MAXHP = { 150, 175, 200, 225, 250, 275, 300 };
        /// <summary>
        /// Same seven-entry rule as the other class tables: index 0 is level 1 and index 6 is level
        /// 7.
        /// </summary>
        private static readonly float[] SCUBADIVER_STAT_ATK = { 13, 8, 10, 12, 14, 16, 18 };
        private static readonly float[] SCUBADIVER_STAT_ARMOR = { 12, 14, 18, 23, 27, 32, 38 };
        private static readonly float[] SCUBADIVER_STAT_MAGIC = { 5, 4, 6, 7, 9, 10, 12 };
        private static readonly float[] SCUBADIVER_STAT_RESISTANCE = { 10, 10, 14, 18, 23, 27, 32 };
        private static readonly float[] SCUBADIVER_STAT_MOVESPEED = { 140, 160, 160, 160, 160, 160, 160 };


        /// <summary>
        /// Returns the XP threshold stored for a level, or null for any level outside 1 to 6, so
        /// callers must handle null. For example, level 3 reads index 2, which is 250.
        /// </summary>
        public static System.Nullable<int> PLAYER_XP_REQUIRED(int level)
        {
            // Only levels 1 to 6 are accepted here, unlike PLAYER_STAT, which accepts 1 to 7.
            if (level > 0 && level < 7)
            {
                // Converts the 1-based level into a 0-based array index.
                level--;
                return PLAYER_XP_PER_LEVEL[level];
            }
            return null;
        }

        /// <summary>
        /// Counts how many thresholds in PLAYER_XP_PER_LEVEL are at or below totalXp, stopping at
        /// the first one that is higher. The result is always between 0 and 6. For example, 300 XP
        /// passes 0, 100 and 250, stops at 500 and returns 3. Negative XP fails the first test and
        /// returns 0. Any XP of 800 or more reaches the cap and returns 6.
        /// </summary>
        public static int PLAYER_LEVEL_FROM_XP(int totalXp)
        {
            int XPLevel = 0;
            bool levelFound = false;

            // The cap of 6 keeps the index inside the seven-entry table; because of it, index 6 is
            // never compared.
            while (XPLevel < 6 && !levelFound)
            {
                // The thresholds must stay in ascending order, because the loop stops at the first
                // value greater than totalXp.
                if (PLAYER_XP_PER_LEVEL[XPLevel] <= totalXp)
                {
                    XPLevel++;
                }
                else
                {
                    levelFound = true;
                }
            }

            return XPLevel;
        }

        /// <summary>
        /// Looks up one stat for a class at a level from 1 to 7. The stat name is matched
        /// case-insensitively against MAXHP, ATK, ARMOR, MAGIC, RESISTANCE and MOVESPEED. It
        /// returns null for an out-of-range level, an unknown stat name or an unlisted class. A
        /// null statName throws on ToUpper after the level check has passed.
        /// </summary>
        public static System.Nullable<float> PLAYER_STAT(PlayerClass playerClass, string statName, int level)
        {
          
            // Stays null unless a class case and a stat case both match, and that null is what the
            // caller receives for unknown input.
            System.Nullable<float> requestedStat = null;

            //only allow levels 1 to 7
            if (level < 1 || level > 7)
            {
                return null;
            }
            // Converts the 1-based level into a 0-based array index; the range check above
            // guarantees the result is 0 to 6.
            level--;

            switch (playerClass)
            {
                case PlayerClass.Beekeeper:
                    // ToUpper makes "atk", "Atk" and "ATK" all select the same table.
                    switch (statName.ToUpper())
                    {
                        case "MAXHP":
                            requestedStat = BEEKEEPER_STAT_MAXHP[level];
                            break;
                        case "ATK":
                            requestedStat = BEEKEEPER_STAT_ATK[level];
                            break;
                        case "ARMOR":
                            requestedStat = BEEKEEPER_STAT_ARMOR[level];
                            break;
                        case "MAGIC":
                            requestedStat = BEEKEEPER_STAT_MAGIC[level];
                            break;
                        case "RESISTANCE":
                            requestedStat = BEEKEEPER_STAT_RESISTANCE[level];
                            break;
                        case "MOVESPEED":
                            requestedStat = BEEKEEPER_STAT_MOVESPEED[level];
                            break;
                    }
                    break;
                case PlayerClass.Lumberjack:
                    switch (statName.ToUpper())
                    {
                        case "MAXHP":
                            requestedStat = LUMBERJACK_STAT_MAXHP[level];
                            break;
                        case "ATK":
                            requestedStat = LUMBERJACK_STAT_ATK[level];
                            break;
                        case "ARMOR":
                            requestedStat = LUMBERJACK_STAT_ARMOR[level];
                            break;
                        case "MAGIC":
                            requestedStat = LUMBERJACK_STAT_MAGIC[level];
                            break;
                        case "RESISTANCE":
                            requestedStat = LUMBERJACK_STAT_RESISTANCE[level];
                            break;
                        case "MOVESPEED":
                            requestedStat = LUMBERJACK_STAT_MOVESPEED[level];
                            break;
                    }
                    break;
                case PlayerClass.Oncologist:
                    switch (statName.ToUpper())
                    {
                        case "MAXHP":
                            requestedStat = ONCOLOGIST_STAT_MAXHP[level];
                            break;
                        case "ATK":
                            requestedStat = ONCOLOGIST_STAT_ATK[level];
                            break;
                        case "ARMOR":
                            requestedStat = ONCOLOGIST_STAT_ARMOR[level];
                            break;
                        case "MAGIC":
                            requestedStat = ONCOLOGIST_STAT_MAGIC[level];
                            break;
                        case "RESISTANCE":
                            requestedStat = ONCOLOGIST_STAT_RESISTANCE[level];
                            break;
                        case "MOVESPEED":
                            requestedStat = ONCOLOGIST_STAT_MOVESPEED[level];
                            break;
                    }
                    break;
                case PlayerClass.Scubadiver:
                    switch (statName.ToUpper())
                    {
                        case "MAXHP":
                            requestedStat = SCUBADIVER_STAT_MAXHP[level];
                            break;
                        case "ATK":
                            requestedStat = SCUBADIVER_STAT_ATK[level];
                            break;
                        case "ARMOR":
                            requestedStat = SCUBADIVER_STAT_ARMOR[level];
                            break;
                        case "MAGIC":
                            requestedStat = SCUBADIVER_STAT_MAGIC[level];
                            break;
                        case "RESISTANCE":
                            requestedStat = SCUBADIVER_STAT_RESISTANCE[level];
                            break;
                        case "MOVESPEED":
                            requestedStat = SCUBADIVER_STAT_MOVESPEED[level];
                            break;
                    }
                    break;
            }

            return requestedStat;
        }

        /// <summary>
        /// The total bee cost of the beekeeper's shield.
        /// </summary>
        public static int BEEKEEPER_SHIELD_TOTAL_COST { get { return 3; } }

        /// <summary>
        /// Rounds a value to the nearest whole number.
        /// </summary>
        /// <param name="value">The value to round.</param>
        /// <returns>The rounded value.</returns>
        public static int ROUND_TO_INT(float value)
        {
            // System.Math.Round with no mode argument rounds halves to the nearest even number, so
            // 2.5 gives 2 and 3.5 gives 4.
            return (int)System.Math.Round(value, 0);
        }

        #region Combat Text Options

        /// <summary>
        /// Whether or not to show damage numbers in combat text.
        /// </summary>
        public static bool COMBAT_TEXT_SHOW_DAMAGE = true;

        /// <summary>
        /// Whether or not to show status messages in combate text.
        /// </summary>
        public static bool COMBAT_TEXT_SHOW_STATUS_MESSAGES = true;

        /// <summary>
        /// Whether or not to show attack descriptions in combat text.
        /// </summary>
        public static bool COMBAT_TEXT_SHOW_ATK_DESCRIPTIONS = true;

        /// <summary>
        /// A vector representing the offset distance of the drop shadow on combat text.
        /// </summary>
        /// <example>Vector2(1, 1) would mean one pixel below, and one pixel to the right.</example>
        public static Vector2 COMBAT_TEXT_SHADOW_OFFSET = new Vector2(1, 1);

        /// <summary>
        /// The movement speed of combat text.
        /// </summary>
        public const float COMBAT_TEXT_MOVESPEED = 30f;

        /// <summary>
        /// The lifttime for damage-taken combat text.
        /// </summary>
        public const float COMBAT_DAMAGE_TEXT_LIFETIME = 2;

        /// <summary>
        /// The lifetime for attack-descriptions combat text.
        /// </summary>
        public const float COMBAT_TEXT_ATTACK_DESC_TEXT_LIFETIME = 0.5f;

        #endregion

        #region Player/Game Constants

        /// <summary>
        /// The text color for all the text elements in the Beekeeper player choose pane.
        /// </summary>
        public static readonly Color BEEKEEPER_TEXT_COLOR = Color.Yellow;

        /// <summary>
        /// The text color for all the text elements in the Lumberjack player choose pane.
        /// </summary>
        public static readonly Color LUMBERJACK_TEXT_COLOR = Color.HotPink;

        /// <summary>
        /// The text color for all the text elements in the Oncologist player choose pane.
        /// </summary>
        public static readonly Color ONCOLOGIST_TEXT_COLOR = Color.Purple;

        /// <summary>
        /// The text color for all the text elements in the Scubadiver player choose pane.
        /// </summary>
        public static readonly Color SCUBADIVER_TEXT_COLOR = Color.Orange;

        /// <summary>
        /// this is how long the invincibility flicker should run when added this amount
        /// </summary>
        public const float INVINCIBILITY_ADD_TIME = 0.75f;

         /// <summary>
        /// this is how long the invincibility flicker for enemies when they are damaged
        /// </summary>
        public const float ENEMY_INVINCIBILITY_ADD_TIME = 0.75f;


        #region Player-class specific constants

        #region Beekeeper

        /// <summary>
        /// The stun duration of the beekeeper's fountain attack.
        /// </summary>
        public const float BEEKEEPER_STICKY_DURATION = 3;

        /// <summary>
        /// The slowdown multiplier of the beekeeper's fountain attack.
        /// </summary>
        /// <remarks>Multiply by this number to slow down.</remarks>
        public const float BEEKEEPER_HONEY_SPEED_MULTIPLIER = .6f;

        /// <summary>
        /// The maximum number of bees the beekeeper can possess.
        /// </summary>
        public const int BEEKEEPER_MAX_BEES = 99;

        /// <summary>
        /// The minimum number of bees the beekeeper is guaranteed to have.
        /// </summary>
        public const int BEEKEEPER_STEADY_BEES = 10;

        /// <summary>
        /// The number of bees the beekeeper gains per second.
        /// </summary>
        public const float BEEKEEPER_BEE_REGEN_RATE = .75f;

        /// <summary>
        /// The number of bees it costs the beekeeper to add one charge to his shield.
        /// </summary>
        public const int BEEKEEPER_SHIELD_CHARGE_COST = 1;

        /// <summary>
        /// The maximum number of shield charges the beekeeper has.
        /// </summary>
        public const int BEEKEEPER_SHIELD_MAX_CHARGES = 3;

        /// <summary>
        /// The number of charges it costs the beekeeper to cast the enhancing swarm.
        /// </summary>
        public const int BEEKEEPER_SWARM_COST = 5;

        /// <summary>
        /// The number of bees you get back when you damage at least one enemy with the enhancing swarm.
        /// </summary>
        public const int BEEKEEPER_SWARM_RETURN_PER_TARGET = 2;

        /// <summary>
        /// The initial speed of the enhancing swarm projectile.
        /// </summary>
        public const float BEEKEEPER_BASE_SWARM_SPEED = 100f;

        /// <summary>
        /// The re-aiming acceleration rate of the enhancing swarm projectile.
        /// </summary>
        public const float BEEKEEPER_SWARM_ACCELERATION = 45f;

        /// <summary>
        /// The radius within which the enhancing swarm will immediately seek out enemies.
        /// </summary>
        public const float BEEKEEPER_SWARM_AIM_RADIUS = 150f;

        /// <summary>
        /// The minimum distance the swarm will seek if there are no enemies.
        /// </summary>
        public const float BEEKEEPER_SWARM_MINIMUM_AIM = 45f;

        /// <summary>
        /// The bee cost of Beekeeper's Fountain.
        /// </summary>
        public const int BEEKEEPER_FOUNTAIN_COST = 1;

        /// <summary>
        /// The damage ticking rate of Beekeeper's Fountain.
        /// </summary>
        public const float BEEKEEPER_FOUNTAIN_TICK = .5f;

        /// <summary>
        /// The amount of damage that Beekeeper's Fountain deals and heals to people when ticked.
        /// </summary>
        public const float BEEKEEPER_FOUNTAIN_DMG = -5f;

        /// <summary>
        /// The damage that Beekeper's Shield (Forcefield) deals when made contact with.
        /// </summary>
        public const float BEEKEEPER_SHIELD_DMG = 3f;

        /// <summary>
        /// The damage that Beekeper's Swarm deals when made contact with.
        /// </summary>
        public const float BEEKEEPER_SWARM_DMG = 5f;

        #endregion

        #region Lumberjack

        /// <summary>
        /// The number of wedges on the Lumberjack's wheel.
        /// </summary>
        public const int LUMBERJACK_WHEEL_WEDGE_COUNT = 8;

        /// <summary>
        /// The speed with which the Lumberjack's Wheel spins down the first time you use it.
        /// </summary>
        public const float LUMBERJACK_WHEEL_DECREASE_INITIAL = 3f;

        /// <summary>
        /// The speed with which the Lumberjack's wheel spings down all subsequent times.
        /// </summary>
        public const float LUMBERJACK_WHEEL_DECREASE_INTERVAL = 1f;

        /// <summary>
        /// The minimum damage multiplier of a Lumberjack melee attack.
        /// </summary>
        public const float LUMBERJACK_MELEE_MIN_DMG = .5f;

        /// <summary>
        /// The maximum damage multiplier of a Lumberjack melee attack.
        /// </summary>
        public const float LUMBERJACK_MELEE_MAX_DMG = 2f;

        /// <summary>
        /// The minimum damage multiplier of a Lumberjack throw attack.
        /// </summary>
        public const float LUMBERJACK_THROW_MIN_DMG = .5f;

        /// <summary>
        /// The maximum damage multiplier of a Lumberjack throw attack.
        /// </summary>
        public const float LUMBERJACK_THROW_MAX_DMG = 1f;

        /// <summary>
        /// The minimum damage multiplier of a Lumberjack charge attack.
        /// </summary>
        public const float LUMBERJACK_CHARGE_MIN_DMG = .5f;

        /// <summary>
        /// The maximum damage multiplier of a Lumberjack charge attack.
        /// </summary>
        public const float LUMBERJACK_CHARGE_MAX_DMG = 2f;

        /// <summary>
        /// The movement speed of the Lumberjack charge attack.
        /// </summary>
        public const float LUMBERJACK_CHARGE_SPEED = 300f;

        /// <summary>
        /// The backend turning rate of the Lumberjack charge attack.
        /// </summary>
        public const float LUMBERJACK_CHARGE_TURN = 75f;

        /// <summary>
        /// The time that the Lumberjack's charge attacks will persist without contact with an object.
        /// </summary>
        public const float LUMBERJACK_CHARGE_TIME = 2f;

        /// <summary>
        /// The rechange time of the Lumberjack's charge attacks.
        /// </summary>
        public const float LUMBERJACK_CHARGE_COOLDOWN = 3f;

        /// <summary>
        /// The damage that Lumberjack's yodel does on tick.
        /// </summary>
        public const float LUMBERJACK_YODEL_DMG = 0.5f;

        /// <summary>
        /// The minimum number of wedges on the wheel to activate the Lumberjack's yodel.
        /// </summary>
        public const int LUMBERJACK_YODEL_MIN_WEDGES = 6;

        /// <summary>
        /// The duration that the Lumberjack's attack power will be increased after successfully casting her yodel.
        /// </summary>
        public const float LUMBERJACK_YODEL_COURAGE_DURATION = 4;

        /// <summary>
        /// The minimum attack multiplier after casting yodel.
        /// </summary>
        public const float LUMBERJACK_YODEL_MIN_MULTIPLIER = 1f;

        /// <summary>
        /// the max attack multiplier after casting yodel.
        /// </summary>
        public const float LUMBERJACK_YODEL_MAX_MULTIPLIER = 2f;

        #endregion

        #region Oncologist

        /// <summary>
        /// The bee cost of the Oncologist's science hurl (free at the moment).
        /// </summary>
        public const float ONCOLOGIST_SCIENCE_HURL_COST = 0f;

        /// <summary>
        /// The bee cost of the Oncologist's healing potion.
        /// </summary>
        public const float ONCOLOGIST_HEAL_COST = 15f;

        /// <summary>
        /// The science beaker cost per 'tick' of the Oncologist's X-ray attack.
        /// </summary>
        public const float ONCOLOGIST_XRAY_COST = 0.2f;

        /// <summary>
        /// The cooldown after casting the X-ray attack.
        /// </summary>
        public const float ONCOLOGIST_XRAY_COOLDOWN = 2;

        /// <summary>
        /// The bee cost of the Oncologist's ghost mode.
        /// </summary>
        public const float ONCOLOGIST_GHOST_MODE_COST = 0.5f;

        /// <summary>
        /// The maximum number of research points the Oncologist can have.
        /// </summary>
        public const float ONCOLOGIST_MAX_RESEARCH = 3;

        /// <summary>
        /// The maximum number of scince beaker the Oncologist can have.
        /// </summary>
        public const float ONCOLOGIST_MAX_SCIENCE = 100;

        /// <summary>
        /// The time it takes for the Oncologist to gain her research charges.
        /// </summary>
        public const int ONCOLOGIST_RESEARCH_COOLDOWN = 60; //DO NOT CHANGE

        /// <summary>
        /// The damage that the Oncologist's X-ray attack does on tick.
        /// </summary>
        public const float ONCOLOGIST_XRAY_DMG = 5;

        /// <summary>
        /// The damage that the Oncologist's HEALING attack does. =O
        /// </summary>
        public const float ONCOLOGIST_HEAL_DMG = 1;

        /// <summary>
        /// The duration of the poison placed on enemies from the Oncologist's Healing Attack.
        /// </summary>
        public const float ONCOLOGIST_HEAL_POISON_DURATION = 5;

        /// <summary>
        /// The maximum healing range of the Oncologist's Healing attack.
        /// </summary>
        public const float ONCOLOGIST_HEAL_RANGE = 200;

        /// <summary>
        /// The time the Oncologist's healing attack sits on the ground.
        /// </summary>
        public const float ONCOLOGIST_HEAL_SPLASH_TIME = 5;

        /// <summary>
        /// The damage that the Oncologist's Ghost mode attack deals.
        /// </summary>
        public const float ONCOLOGIST_GHOST_DMG = 10;

        #endregion

        #region Scubadiver

        /// <summary>
        /// The pressure tick time of the scuba diver.
        /// </summary>
        public const float SCUBADIVER_PRESSURE_TICK = 1f;

        /// <summary>
        /// The maximum pressure of the scuba diver.
        /// </summary>
        public const float SCUBADIVER_MAX_PRESSURE = 100f;

        /// <summary>
        /// The cost to cast the scuba diver's bomb attack.
        /// </summary>
        public const int SCUBADIVER_BOMB_COST = 20;

        /// <summary>
        /// The cost to cast the scuba diver's pound attack.
        /// </summary>
        public const int SCUBADIVER_POUND_COST = 30;

        /// <summary>
        /// The cost to cast the scuba diver's taunt attack.
        /// </summary>
        public const int SCUBADIVER_TAUNT_COST = 50;

        /// <summary>
        /// The damage the bomb attack deals.
        /// </summary>
        public const float SCUBADIVER_BOMB_DMG = 10;

        /// <summary>
        /// The damage the pound attack deals.
        /// </summary>
        public const float SCUBADIVER_POUND_DMG = 5;

        /// <summary>
        /// The debuff reduce time for the Scuba Diver's Pound attack.
        /// </summary>
        public const float SCUBADIVER_POUND_DEBUFF_DURATION = 5;

        /// <summary>
        /// The reduce multiplier for the Scuba Diver's Pound attack enemy def.
        /// </summary>
        public const float SCUBADIVER_ARMOR_REDUCE_MULTIPLIER = 0.5f;

        /// <summary>
        /// The debuff reduce time for the Scuba Diver's Foghorn attack.
        /// </summary>
        public const float SCUBADIVER_FOGHORN_DEBUFF_DURATION = 2.5f;


        #endregion

        #endregion Player-class specific constants

        #region Enemy Constants

        #region Maybe Badger

        /// <summary>
        /// The Maybe Badger's base stats, with speed in pixels per second as for the other enemies,
        /// and its XP reward on death.
        /// </summary>
        public const float MAYBEBADGER_MOVESPEED = 100f;
        public const float MAYBEBADGER_MAX_HP = 350f; //static max badger
        public const float MAYBEBADGER_ATK = 10f;
        public const float MAYBEBADGER_MAGIC = 6f;
        public const float MAYBEBADGER_ARMOR = 4f;
        public const float MAYBEBADGER_RESISTANCE = 6f;
        public const int MAYBEBADGER_XP_WORTH = 80;

        /// <summary>
        /// The distance at which the Maybe Badger starts his spin attack.
        /// </summary>
        public const float MAYBEBADGER_SPIN_ATTACK_DISTANCE = 50f;

        /// <summary>
        /// The time for the Maybe Badger to charge up his tornado.
        /// </summary>
        public const float MAYBEBADGER_WINDUP_TIME = 1f;

        /// <summary>
        /// THe total time the Maybe Badger spins around in his tornado.
        /// </summary>
        public const float MAYBEBADGER_WHIRLWIND_TIME = 4f;

        /// <summary>
        /// The cooldown time for the Maybe Badger.
        /// </summary>
        public const float MAYBEBADGER_TORNADO_COOLDOWN = 10f;

        /// <summary>
        /// The burrow cooldown time for the Maybe Badger.
        /// </summary>
        public const float MAYBEBADGER_BURROW_COOLDOWN = 10f;

        /// <summary>
        /// The total time it takes for the Maybe Badger to burrow.
        /// </summary>
        public const float MAYBEBADGER_BURROW_TIME = 1f;

        /// <summary>
        /// The cooldown for the swipe
        /// </summary>
        public const float MAYBEBADGER_SWIPE_COOLDOWN = 5f;

          /// <summary>
        /// the time it takes for the swipe to complete
        /// </summary>
        public const float MAYBEBADGER_SWIPE_TIME = 1f;

        /// <summary>
        /// the total distance it goes when its done
        /// </summary>
        public const float MAYBEBADGER_SWIPE_DISTANCE = 100f;

        #endregion

        #region Porcupine

        /// <summary>
        /// The Porcupine's base stats and its XP reward.
        /// </summary>
        public const float PORCUPINE_MOVESPEED = 75f;
        public const float PORCUPINE_MAX_HP = 50f;
        public const float PORCUPINE_ATK = 7f;
        public const float PORCUPINE_MAGIC = 12f;
        public const float PORCUPINE_ARMOR = 5f;
        public const float PORCUPINE_RESISTANCE = 10f;
        public const int PORCUPINE_XP_WORTH = 8;
        
        /// <summary>
        /// The speed (in pixels/second) of the Porcupine's spike attack.
        /// </summary>
        public const float PORCUPINE_SPIKE_SPEED = 100f;

        /// <summary>
        /// The range before the spike attack deactivates.
        /// </summary>
        public const float PORCUPINE_SPIKE_RANGE = 100f;

        /// <summary>
        /// The number of seconds between attack activations.
        /// </summary>
        public const double PORCUPINE_RECHARGE_TIME = 4;

        /// <summary>
        /// The number of seconds a spike will exist before recollecting naturally.
        /// </summary>
        public const double PORCUPINE_SPIKE_LIFETIME = 2;

        #endregion

        #region Snake

        /// <summary>
        /// The Snake's base stats and its XP reward.
        /// </summary>
        public const float SNAKE_MOVESPEED = 100;
        public const float SNAKE_MAX_HP = 20;
        public const float SNAKE_ATK = 10;
        public const float SNAKE_MAGIC = 0;
        public const float SNAKE_ARMOR = 2;
        public const float SNAKE_RESISTANCE = 3;
        public const int SNAKE_XP_WORTH = 8;

        /// <summary>
        /// The duration (in seconds) a lunge will last.
        /// </summary>
        public const double SNAKE_LUNGE_TIME = 1;

        /// <summary>
        /// The maximum distance (in pixels) a lunge can pursue.
        /// </summary>
        public const double SNAKE_LUNGE_DISTANCE = 200;

        #endregion

        #region Fox

        /// <summary>
        /// The Fox's base stats and its XP reward.
        /// </summary>
        public const float FOX_MOVESPEED = 110f;
        public const float FOX_MAX_HP = 45f;
        public const float FOX_ATK = 11f;
        public const float FOX_MAGIC = 0f;
        public const float FOX_ARMOR = 3f;
        public const float FOX_RESISTANCE = 5f;
        public const int FOX_XP_WORTH = 8;

        /// <summary>
        /// The maximum duration of a Fox's bite lunge.
        /// </summary>
        public const float FOX_RUN_TIME = 1.5f;
        
        #endregion

        #region Bear

        /// <summary>
        /// The Bear's base stats and its XP reward.
        /// </summary>
        public const float BEAR_MOVESPEED = 60f;
        public const float BEAR_MAX_HP = 150f;
        public const float BEAR_ATK = 50f;
        public const float BEAR_MAGIC = 0f;
        public const float BEAR_ARMOR = 10f;
        public const float BEAR_RESISTANCE = 15f;
        public const int BEAR_XP_WORTH = 15;

        /// <summary>
        /// Distance the bear sees to aggros on player.
        /// </summary>
        public const float BEAR_AGGRO_DISTANCE = 100f;

        #endregion

        #region Wolf

        /// <summary>
        /// The Wolf's base stats and its XP reward.
        /// </summary>
        public const float WOLF_MOVESPEED = 60f;
        public const float WOLF_MAX_HP = 90f;
        public const float WOLF_ATK = 13f;
        public const float WOLF_MAGIC = 0f;
        public const float WOLF_ARMOR = 7f;
        public const float WOLF_RESISTANCE = 5f;
        public const int WOLF_XP_WORTH = 11;

        /// <summary>
        /// Distance the wolf sees to aggro on player.
        /// </summary>
        public const float WOLF_AGGRO_DISTANCE = 100f;

        /// <summary>
        /// Distance the wolf lunges to attack player.
        /// </summary>
        public const float WOLF_ATTACK_DISTANCE = 40f;

        /// <summary>
        /// How long it takes to sound the alert to be used after aggro.
        /// </summary>
        public const float WOLF_HOWL_TIME = 1f;

        /// <summary>
        /// Speed of the lunge attack, how long it takes to go the distance.
        /// </summary>
        public const float WOLF_ATTACK_TIME = 1f;

        /// <summary>
        /// How long between alert being sounded and being able to use attack.
        /// </summary>
        public const float WOLF_ATTACK_DELAY = 1f;

        #endregion

        #region Rabbit

        /// <summary>
        /// The Rabbit has two speeds, one for when it is aggroed and one for wandering, in place of
        /// a single move speed.
        /// </summary>
        public const float RABBIT_AGGRO_SPEED = 100f;
        public const float RABBIT_WANDER_SPEED = 30f;
        public const float RABBIT_MAX_HP = 40f;
        public const float RABBIT_ATK = 9f;
        public const float RABBIT_MAGIC = 0f;
        public const float RABBIT_ARMOR = 5f;
        public const float RABBIT_RESISTANCE = 4f;
        public const int RABBIT_XP_WORTH = 8;

        #endregion

        #region Deer

        /// <summary>
        /// How far the deer can see to aggro.
        /// </summary>
        public const double DEER_AGGRO_DISTANCE = 150;

        /// <summary>
        /// How long a deer's charge attack should last.
        /// </summary>
        public const float DEER_CHARGE_TIME = 2f;

        /// <summary>
        /// How fast the deer's charge attack will be.
        /// </summary>
        public const float DEER_CHARGE_SPEED = 300;

        /// <summary>
        /// How long after doing queue snarl before deer can aggro and attack.
        /// </summary>
        public const float DEER_COOLDOWN_TIME = 3f;

        /// <summary>
        /// The time the deer in aggro state is wandering before queue snarl.
        /// </summary>
        public const float DEER_SNARL_TIME = 1f;

        /// <summary>
        /// The Deer's wander speed, base stats and XP reward; its charge uses DEER_CHARGE_SPEED
        /// instead of the wander speed.
        /// </summary>
        public const float DEER_WANDER_SPEED = 30;
        public const float DEER_MAX_HP = 50;
        public const float DEER_ATK = 20;
        public const float DEER_MAGIC = 0;
        public const float DEER_ARMOR = 5;
        public const float DEER_RESISTANCE = 4;
        public const int DEER_XP_WORTH = 8;

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// The default room width, in tiles.
        /// </summary>
        public const int DEFAULT_ROOM_SIZE_X = 18;

        /// <summary>
        /// The default room height, in tiles.
        /// </summary>
        public const int DEFAULT_ROOM_SIZE_Y = 18;

        /// <summary>
        /// The width of a tile, in pixels.
        /// </summary>
        public const int TILE_DIMENSION_X = 40;

        /// <summary>
        /// The height of a tile, in pixels.
        /// </summary>
        public const int TILE_DIMENSION_Y = 40;

        /// <summary>
        /// The horizontal width of a tilesheet, in number of tiles
        /// </summary>
        public const int SPRITESHEET_DIMENSION_X = 5;

        /// <summary>
        /// The vertical height of a tilesheet, in number of tiles.
        /// </summary>
        public const int SPRITESHEET_DIMENSION_Y = 5;

        /// <summary>
        /// Minimap placement and cell size in pixels; a cell size of 40 matches TILE_DIMENSION_X
        /// and TILE_DIMENSION_Y.
        /// </summary>
        public const int MINIMAP_START_X = 700;
        public const int MINIMAP_START_Y = 200;
        public const int MINIMAP_TILE_SIZE = 40;
        

        /// <summary>
        /// Pixels are considered collideable if their alpha is greater than this value
        /// </summary>
        public const byte PIXEL_COLLISION_MIN_ALPHA = 150;

        /// <summary>
        /// A button combination that can never be fulfilled, i.e. "no button."
        /// </summary>
        public const Buttons NO_BUTTONS = 0;

        /// <summary>
        /// The count of distinct buff kinds.
        /// </summary>
        public const int NUMBER_OF_DIFFERENT_BUFFS = 6;

        /// <summary>
        /// Multiplies movement speed, so at 0.25 a unit moves at one quarter of its normal speed.
        /// </summary>
        public const float SCARED_SPEED_MULTIPLIER = 0.25f;

        /// <summary>
        /// A lower bound of 1 for damage.
        /// </summary>
        public const float MINIMUM_DAMAGE = 1;

        /// <summary>
        /// A global distance multiplier for calculating listener/emitter sound volume.
        /// </summary>
        /// <remarks>Change this number to create larger/smaller sound boundaries for sound emitters.</remarks>
        public const float SOUND_DISTANCE_MULTIPLIER = 1;

        /// <summary>
        /// Item swing and flight durations, in seconds.
        /// </summary>
        public const float ITEM_SWING_TIME = 0.25f;
        public const float ITEM_FLIGHT_TIME = 0.5f;
    }
}
