/*
 * Enumerations shared across the game for directions, status effects, player classes, items and
 * damage types.
 */
namespace SSH
{
    //Enums are located in this file

    public enum Direction
    {
        /// <summary>
        /// Values run from 1 to 9, going from the bottom-left row to the top-right row, so Center
        /// is 5.
        /// </summary>
        DownLeft = 1,
        Down,
        DownRight,
        Left,
        Center,
        Right,
        UpLeft,
        Up,
        UpRight,
    }

    public enum BuffsDebuffs
    {
        Poison,
        Sticky,
        Scared,
        Stun,
        ArmorReduce,
        Courage,
    }

    public enum PlayerClass
    {
        Beekeeper,
        Lumberjack,
        Oncologist,
        Scubadiver,
    }

    public enum EquipItem
    {
        None = 0,
        /// <summary>
        /// These values equal PickupItem's HealthPotion and ManaPotion values.
        /// </summary>
        HealthPotion = 4,
        ManaPotion = 5,
    }

    public enum PickupItem
    {
        None = 0,
        Stone,
        Trident,
        Key,
        HealthPotion,
        ManaPotion,
        BkSkull,
        LjSkull,
        OnSkull,
        SdSkull,
    }

    public enum DamageType
    {
        Physical,
        Magical,
        Healing,
        PhysicalAndHealing, //shield-specific
        MagicalAndHealing, //shield-specific 
        None,
    }
}
