using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

namespace SSH
{
    /// <summary>
    /// The basic attack that all other attacks build off of - has basic value building functions
    /// </summary>
    public abstract class Attack : Entity
    {
        #region protected variables

        /// <summary>
        /// The player that cast this attack; every damage and heal call goes through it, and it
        /// must be non-null at construction because the constructor reads its Location.
        /// </summary>
        protected PlayerCharacter mySource;
        protected float lifeTime;               //Maximum life of this attack in seconds
        protected float currentTime;            //Current lifespan of this specific attack
        protected float damage;
        protected DamageType myDamageType;
        protected Direction myDirection;
        protected Vector2 velocity;
        protected bool drawMe;
        protected bool stayWithPlayer;
        protected Vector2 prevPlayerLoc;
        protected Vector2 locationTarget;
        protected Entity entityTarget;
        /// <summary>
        /// Built fresh on each read, so callers may change the returned list without touching other
        /// attacks.
        /// </summary>
        protected override LinkedList<Type> CollisionExceptions
        {
            get
            {
                LinkedList<Type> exceptions = new LinkedList<Type>();
                exceptions.AddLast(typeof(Scenery));
                exceptions.AddLast(typeof(Attack));
                exceptions.AddLast(typeof(Interactable));
                exceptions.AddLast(typeof(EnemyAttack));
                return exceptions;
            }
        }

        #endregion

        #region Public variables

        public float Damage
        {
            get { return damage; }
        }
        public DamageType MyDamageType
        {
            get { return myDamageType; }
        }
        public float LifeTime
        {
            get { return lifeTime; }
        }
        public Vector2 LocationTarget
        {
            get { return locationTarget; }
            set { locationTarget = value; }
        }
        public Entity EntityTarget
        {
            get { return entityTarget; }
            set { entityTarget = value; }
        }

        #endregion

        #region Constructors

        public Attack(PlayerCharacter source, string name, Direction thisDirection, DamageType damageType)
            : base(name, Vector2.Zero)
        {
            mySource = source;
            myDirection = thisDirection;
            myDamageType = damageType;

            damage = 0;
            currentTime = 0;
            locationTarget = Vector2.Zero;
            entityTarget = null;
            drawMe = true;

            // Seeds the follow offset so the first MoveWithPlayer call only applies movement made
            // after the attack was created.
            prevPlayerLoc = mySource.Location;
        }

        #endregion

        #region Sprite Loading

        /// <summary>
        /// Adds all of the sprites
        /// </summary>
        public static void LoadAttackSprites()
        {
            SpriteManager.AddSpritePair("LJmeleeSheet", "Assets\\Sprites\\AttackAnimationSheets\\LumberjackMelee");
            SpriteManager.AddSpritePair("LjAxeRight", "Assets\\Sprites\\AttackAnimationSheets\\LumberjackAxeRight");
            SpriteManager.AddSpritePair("LjAxeDown", "Assets\\Sprites\\AttackAnimationSheets\\LumberjackAxeDown");
            SpriteManager.AddSpritePair("LjAxeUp", "Assets\\Sprites\\AttackAnimationSheets\\LumberjackAxeUp");
            SpriteManager.AddSpritePair("LjYodelUp", "Assets\\Sprites\\AttackAnimationSheets\\LumberjackYodelUp");
            SpriteManager.AddSpritePair("LjYodelRight", "Assets\\Sprites\\AttackAnimationSheets\\LumberjackYodelRight");

            SpriteManager.AddSpritePair("BkHoneyRight", "Assets\\Sprites\\AttackAnimationSheets\\BeekeeperHoneyWandRightProjectile");
            SpriteManager.AddSpritePair("BkHoneyDown", "Assets\\Sprites\\AttackAnimationSheets\\BeekeeperHoneyWandDownProjectile");
            SpriteManager.AddSpritePair("BkHoneyUp", "Assets\\Sprites\\AttackAnimationSheets\\BeekeeperHoneyWandUpProjectile");
            SpriteManager.AddSpritePair("BkBeeShieldBack", "Assets\\Sprites\\AttackAnimationSheets\\BeeShieldBack");
            SpriteManager.AddSpritePair("BkBeeShieldFront", "Assets\\Sprites\\AttackAnimationSheets\\BeeShieldFront");
            SpriteManager.AddSpritePair("BkFountain", "Assets\\Sprites\\AttackAnimationSheets\\BkBeeFountain");
            SpriteManager.AddSpritePair("BkFountainStart", "Assets\\Sprites\\AttackAnimationSheets\\BkBeeFountainStartup");
            SpriteManager.AddSpritePair("BkBeeSwarm", "Assets\\Sprites\\AttackAnimationSheets\\BeekeeperSwarm");

            SpriteManager.AddSpritePair("SdWrenchRight", "Assets\\Sprites\\AttackAnimationSheets\\ScubadiverWrenchRight");
            SpriteManager.AddSpritePair("SdWrenchUp", "Assets\\Sprites\\AttackAnimationSheets\\ScubadiverWrenchUp");
            SpriteManager.AddSpritePair("SdWrenchDown", "Assets\\Sprites\\AttackAnimationSheets\\ScubadiverWrenchDown");
            SpriteManager.AddSpritePair("SdPoundCracks", "Assets\\Sprites\\AttackAnimationSheets\\ScubadiverCracks");
            SpriteManager.AddSpritePair("SdWavesRight", "Assets\\Sprites\\AttackAnimationSheets\\ScubadiverTauntWavesRight");
            SpriteManager.AddSpritePair("SdWavesUp", "Assets\\Sprites\\AttackAnimationSheets\\ScubadiverTauntWavesUp");
            SpriteManager.AddSpritePair("SdBomb", "Assets\\Sprites\\AttackAnimationSheets\\ScubadiverBomb");
            SpriteManager.AddSpritePair("SdExplosion", "Assets\\Sprites\\AttackAnimationSheets\\ScubadiverExplosion");

            SpriteManager.AddSpritePair("OncologistScienceHurlProjectile", "Assets\\Sprites\\AttackAnimationSheets\\OncologistScienceHurlProjectile");
            SpriteManager.AddSpritePair("OncologistSyringeNeedleUp", "Assets\\Sprites\\AttackAnimationSheets\\OncologistSyringeStabNeedleUp");
            SpriteManager.AddSpritePair("OncologistSyringeNeedleDown", "Assets\\Sprites\\AttackAnimationSheets\\OncologistSyringeStabNeedleDown");
            SpriteManager.AddSpritePair("OncologistSyringeNeedleRight", "Assets\\Sprites\\AttackAnimationSheets\\OncologistSyringeStabNeedleRight");
            SpriteManager.AddSpritePair("OncologistHealGroundCircle", "Assets\\Sprites\\AttackAnimationSheets\\OncologistHealGroundCircle");
            SpriteManager.AddSpritePair("OncologistHealParticle", "Assets\\Sprites\\AttackAnimationSheets\\OncologistHealParticle");
            SpriteManager.AddSpritePair("OncologistHealPotion", "Assets\\Sprites\\AttackAnimationSheets\\OncologistHealPotion");
            SpriteManager.AddSpritePair("OncologistXRayBeamUp", "Assets\\Sprites\\AttackAnimationSheets\\OncologistXRayBeamUp");
            SpriteManager.AddSpritePair("OncologistXRayBeamDown", "Assets\\Sprites\\AttackAnimationSheets\\OncologistXRayBeamDown");
            SpriteManager.AddSpritePair("OncologistXRayBeamRight", "Assets\\Sprites\\AttackAnimationSheets\\OncologistXRayBeamRight");
        }
        #endregion

        #region Functionality


        /// <summary>
        /// Base update function for all attacks, places keeps attack alive, destroys over time
        /// Neccesary due to some attacks not dying correctly (leaving behind "ghost" attacks) 
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (stayWithPlayer)
            {
                MoveWithPlayer();
            }
            // Recorded after MoveWithPlayer so the next frame's shift is exactly the distance the
            // caster moved in between.
            prevPlayerLoc = mySource.Location;

            // Keeps track of the attack's lifetime so that it always has a way to get purged from the stack
            currentTime += timing;
            // Die is called but the rest of Update still runs this frame, so the attack still
            // moves once more before removal.
            if (currentTime >= lifeTime) Die(false);

            //Moves the attack in the specified direction
            location += (velocity * timing);

            // Kills the attack to protect against client/player continuing to stream data
            if(mySource == null || mySource.IsDying) Die(false);
        }

        /// <summary>
        /// Base draw function for all attacks, prevents attacks from drawing on follow-up frames
        /// </summary>
        public override void Draw()
        {
            if (drawMe) 
            {
                base.Draw();
            }
        }

        /// <summary>
        /// Required because Entity is abstract, and contains pure virtual functions
        /// </summary>
        /// <param name="message"></param>
        protected override void ExecuteSingleMessage(string message)
        {
            /* Purposely blank */
        }

        /// <summary>
        /// Required because Entity is abstract, and contains pure virtual functions
        /// </summary>
        /// <returns></returns>
        public override string ToScriptFormat()
        {
            /* Purposely blank */
            return "";
        }

        /// <summary>
        /// Entities that carry out attacks need to know when an attack hits something and what it should do
        /// Physical and Magical attacks should not spread damage to other players
        /// </summary>
        /// <param name="otherEntity"></param>
        public override void DoCollision(Entity otherEntity)
        {
            // Enemies only take damage and players only receive healing; pure Healing hits on
            // enemies and pure damage hits on players do nothing, so allies never take friendly
            // fire.
            if (otherEntity is Enemy)
            {
                switch (myDamageType)
                {
                    case DamageType.Healing:
                        break;
                    case DamageType.Magical:
                        mySource.DealMagicDamage(otherEntity, damage);
                        break;
                    case DamageType.Physical:
                        mySource.DealPhysDamage(otherEntity, damage);
                        break;
                    // The combined types damage an enemy by the same amount they would heal a
                    // player.
                    case DamageType.MagicalAndHealing:
                        mySource.DealMagicDamage(otherEntity, damage);
                        break;
                    case DamageType.PhysicalAndHealing:
                        mySource.DealPhysDamage(otherEntity, damage);
                        break;
                }
            }
            else if (otherEntity is PlayerCharacter)
            {
                switch (myDamageType)
                {
                    case DamageType.Healing:
                        mySource.HealDamage(otherEntity, damage);
                        break;
                    case DamageType.Magical:
                        break;
                    case DamageType.Physical:
                        break;
                    case DamageType.MagicalAndHealing:
                        mySource.HealDamage(otherEntity, damage);
                        break;
                    case DamageType.PhysicalAndHealing:
                        mySource.HealDamage(otherEntity, damage);
                        break;
                }
            }
        }

        /// <summary>
        /// Used in non-projectile melee attacks so that the player can 'carry' the attack around with him
        /// </summary>
        public void MoveWithPlayer()
        {
            // Compares the caster's own previous location, but shifts by prevPlayerLoc, which this
            // attack recorded itself last frame.
            if (mySource.Location != mySource.PrevLocation)
            {
                // Example: the caster moves from (100,50) to (110,50), so the attack also shifts
                // by (10,0) and keeps its offset.
                location += (mySource.Location - prevPlayerLoc);
            }
        }

        #endregion
    }
}
