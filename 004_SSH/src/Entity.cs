using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SSH
{

    public abstract class Entity
    {
        /// <summary>
        /// The size of a map tile in pixels.
        /// </summary>
        protected const int TILESIZE = 40, TILESIZE_OVER_TWO = TILESIZE / 2;

        protected static float timing;

        // Main EntityManager class
        protected EntityManager myEM;

        protected string name;
        protected Vector2 location; // Geometric center of entity
        protected Vector2 prevLocation; // Used for moving objects back when they collide with walls or each other

        protected Vector2 origin; // Origin on spritesheet

        protected AnimatedSprite mySprite;
        protected Direction facing;

        protected float hp;
        protected float maxHp;
        protected float atk;
        protected float armor;
        protected float magic;
        protected float resistance;
        protected float moveSpeed;

        protected float drawDepth;

        // Communication System
        protected LinkedList<string> messages = new LinkedList<string>();

        // Status Variables

        // Bools are for checking whether an entity has buffs/debuffs
        protected bool[] statusBools = new bool[6];

        // Timers are time left on status effects
        protected float[] statusTimers = new float[6];

        // Tags for extra information on statuses
        protected object[] statusTags = new object[6];
        
        

        // Constructors

        public Entity(string name) : this(name, Vector2.Zero, Vector2.Zero, null) { }

        public Entity(string name, Vector2 location) : this(name, location, Vector2.Zero, null) { }

        public Entity(string name, Vector2 location, Vector2 origin) : this(name, location, origin, null) { }

        public Entity(string name, Vector2 location, AnimatedSprite mySprite) : this(name, location, Vector2.Zero, mySprite) { }

        public Entity(string name, float locationX, float locationY) : this(name, new Vector2(locationX,locationY), Vector2.Zero, null) { }

        public Entity(string name, float locationX, float locationY, float originX, float originY) : this(name, new Vector2(locationX, locationY), new Vector2(originX, originY), null) { }

        public Entity(string name, float locationX, float locationY, AnimatedSprite mySprite) : this(name, new Vector2(locationX, locationY), Vector2.Zero, mySprite) { }

        public Entity(string name, float locationX, float locationY, float originX, float originY, AnimatedSprite mySprite) : this(name, new Vector2(locationX, locationY), new Vector2(originX, originY), mySprite) { }

        public Entity(string name, Vector2 location, Vector2 origin, AnimatedSprite mySprite)
        {
            myEM = null;

            this.name = name;
            this.location = location;
            this.prevLocation = location;
            this.origin = origin;

            this.mySprite = mySprite;

            this.facing = Direction.Center;

            this.hp = 1;
            this.maxHp = 1;
            this.atk = 1;
            this.armor = 1;
            this.magic = 1;
            this.resistance = 1;
            this.moveSpeed = 1;

            this.drawDepth = 1f;

            // Status critical safeguards
            for (int i = 0; i < 6; i++)
            {
                this.statusBools[i] = false;
                this.statusTimers[i] = 0;
            }
            // The tags start as 0f so that the "is float" checks pass. With a zero multiplier,
            // though, an active buff that was given no tag would zero the stat.
            this.statusTags[4] = 0f; //ArmorReduce
            this.statusTags[5] = 0f; //Courage
            this.statusTags[1] = 0f; //Sticky
            this.statusTags[0] = 0f; //Poison
            this.statusTags[2] = 0f; //Scared
            this.statusTags[3] = 0f; //Stun
        }

        // Virtual methods are methods you can override in subclasses
        // Methods that subclasses NEED to override are declared abstract (and maybe put in the subclasses as virtual)

        // Abstract methods must be overriden by subclasses extending this superclass

        #region Abstract/Virtual Methods

        // Methods that must be implemented in subclasses

        public abstract void DoCollision(Entity otherEntity);

        public abstract string ToScriptFormat();

        // Types of entities this entity does not collide with
        protected virtual LinkedList<Type> CollisionExceptions
        {
            // A new empty list is created on every access, so by default nothing is exempt from
            // collision.
            get { return new LinkedList<Type>(); }
        }

        public virtual void Update(GameTime gameTime)
        {
            // This is a static field shared by every entity. It holds the elapsed time of
            // whichever entity updated last.
            timing = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Saved before any movement happens this frame, so collision handling can roll back to
            // this position.
            prevLocation = location;

            ExecuteMessageList();

            if (mySprite != null) mySprite.Update(gameTime);

            // Status process and monitor

            float before = statusTimers[(int)BuffsDebuffs.Poison];
            float beforew = statusTimers[(int)BuffsDebuffs.Scared];

            for (int i = 0; i < 6; i++)
            {
                if (statusTimers[i] > 0)
                {
                    statusTimers[i] -= timing;
                    if (statusTimers[i] <= 0)
                    {
                        // When the timer runs out, the buff is cleared and its timer is zeroed.
                        // Its tag is left in place.
                        SetBuff(i, false, null, null);
                    }
                }
            }

            float after = statusTimers[(int)BuffsDebuffs.Poison];
            float afterw = statusTimers[(int)BuffsDebuffs.Scared];

            if (HasBuff(BuffsDebuffs.Poison))
            {
                // Poison deals damage each time a whole second passes
                if (((int)before - (int)after >= 1) && statusTags[(int)BuffsDebuffs.Poison] is float)
                {
                    DealMagicDamage(this, (float)statusTags[(int)BuffsDebuffs.Poison]);
                }
            }

            if (HasBuff(BuffsDebuffs.Scared))
            {
                // The scared entity picks a new random direction once per whole second of its
                // timer.
                if (((int)beforew - (int)afterw >= 1))
                {
                    statusTags[(int)BuffsDebuffs.Scared] = GetNewWanderDirection(false);
                }

                if (statusTags[(int)BuffsDebuffs.Scared] is Vector2)
                {
                    // The wander vector is added every frame without scaling by timing or
                    // moveSpeed, so the movement depends on frame rate.
                    location += ((Vector2)statusTags[(int)BuffsDebuffs.Scared]);
                    facing = Entity.Get8WayDirection(((Vector2)statusTags[(int)BuffsDebuffs.Scared]));
                }
            }

            UpdateDrawDepth();
        }

        public virtual void Draw()
        {
            if (mySprite != null)
            {
                // The draw position is truncated to whole pixels to avoid blurry sampling between
                // texels.
                Vector2 coord = new Vector2((int)location.X, (int)location.Y);
                Color cr = Color.White;
                if (HasBuff(BuffsDebuffs.Poison))
                {
                    // While poisoned, the tint pulses between white and lime green in step with
                    // the remaining poison time.
                    cr = Color.Lerp(cr, Color.LimeGreen, (float)Math.Abs(Math.Sin(statusTimers[(int)BuffsDebuffs.Poison] * 3)));
                }

                mySprite.Draw(coord, null, cr, 0, Vector2.Zero, 1f, drawDepth);
            }
        }

        #endregion

        // Properties

        #region Monster Stats

        // Can be overridden by entities such as the player who has stat bonuses from various areas
        // Careful when using the property and the variable directly, particularly in subclasses

        // Base Hp
        public virtual float Hp
        {
            get { return hp; }
            set 
            {
                // Clamps the value to 0..maxHp. Reaching 0 calls Die(false) each time it is set to
                // 0, which can queue the removal more than once.
                if (value > maxHp) value = maxHp;
                else if (value <= 0) value = 0;

                hp = value;

                if (hp <= 0) Die(false);
            }
        }

        // Read-only base MaxHp

        public virtual float MaxHp
        {
            get { return maxHp; }
        }

        // Read-only base Atk
        public virtual float Atk
        {
            get { return atk; }
        }

        // Read-only base Armor
        public virtual float Armor
        {
            get { return armor; }
        }

        // Read-only base Magic
        public virtual float Magic
        {
            get { return magic; }
        }

        // Read-only base Resistance
        public virtual float Resistance
        {
            get { return resistance; }
        }

        // Read-only base Move
        public virtual float MoveSpeed
        {
            get { return moveSpeed; }
        }

        #endregion

        #region Calculated Monster Stats

        public virtual float calculatedAtk
        {
            get
            {
                float calcAtk = atk;

                if (this.HasBuff(BuffsDebuffs.Courage) && this.statusTags[(int)BuffsDebuffs.Courage] is float)
                {
                    calcAtk *= (float)this.statusTags[(int)BuffsDebuffs.Courage];
                }

                return calcAtk;
            }
        }

        public virtual float calculatedArmor
        {
            get
            {
                float calcArmor = armor;
                
                if (this.HasBuff(BuffsDebuffs.ArmorReduce) && this.statusTags[(int)BuffsDebuffs.ArmorReduce] is float)
                {
                    calcArmor *= (float)this.statusTags[(int)BuffsDebuffs.ArmorReduce];
                }

                return calcArmor;
            }
        }

        public virtual float calculatedMagic
        {
            get { return magic; }
        }

        public virtual float calculatedResistance
        {
            get { return resistance; }
        }

        public virtual float calculatedMoveSpeed
        {
            get
            {
                float calcMove = moveSpeed;

                if (this.HasBuff(BuffsDebuffs.Sticky) && this.statusTags[(int)BuffsDebuffs.Sticky] is float)
                {
                    calcMove *= (float)this.statusTags[(int)BuffsDebuffs.Sticky];
                }

                if (this.HasBuff(BuffsDebuffs.Scared))
                {
                    // The scared slowdown stacks multiplicatively with sticky and courage. For
                    // example, 4 speed with sticky at 0.5 and scared gives 0.5.
                    calcMove *= 0.25f;
                }

                if (this.HasBuff(BuffsDebuffs.Courage) && this.statusTags[(int)BuffsDebuffs.Courage] is float)
                {
                    calcMove *= (float)this.statusTags[(int)BuffsDebuffs.Courage];
                }

                return calcMove;
            }
        }

        #endregion

        #region Returning Values

        public int? MyPlayerIndex
        {
            get
            {
                if (this is PlayerCharacter)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // Scans the four player slots of the manager. This needs myEM to be set,
                        // and is null for non-players.
                        if (myEM.GetPlayer(i) == this) return i;
                    }
                }

                return null;
            }
        }

        public virtual EntityManager MyEM
        {
            get { return myEM; }
            set { myEM = value; }
        }

        // Read-only Name
        public string Name
        {
            get { return name; }
        }

        // Location
        public Vector2 Location
        {
            get { return location; }
            set { location = value; }
        }

        public Vector2 PrevLocation
        {
            get { return prevLocation; }
            set { prevLocation = value; }
        }

        // Read-only Origin
        public Vector2 Origin
        {
            get { return origin; }
        }

        // ScreenOrigin (Location + Origin)
        public Vector2 ScreenOrigin
        {
            get { return location + origin; }
            set { Location = value - origin; }
        }

        // Read-only MySprite
        public AnimatedSprite MySprite
        {
            get { return mySprite; }
        }

        // Facing
        public virtual Direction Facing
        {
            get { return facing; }
            set
            {
                facing = value;
            }
        }

        // Read-only 4-way Facing
        public Direction FourWayFacing
        {
            get
            {
                if (facing == Direction.Up || facing == Direction.Left || facing == Direction.Down || facing == Direction.Right || facing == Direction.Center) return facing;
                else
                {
                    // Diagonals fold into a single axis each: DownLeft becomes Down, DownRight
                    // becomes Right, UpLeft becomes Left, and UpRight becomes Up.
                    if (facing == Direction.DownLeft) return Direction.Down;
                    else if (facing == Direction.DownRight) return Direction.Right;
                    else if (facing == Direction.UpLeft) return Direction.Left;
                    else return Direction.Up;
                }
            }
        }

        // Read-only position the entity's in the middle of (the tile coords where its located, more or less)
        public Vector2 NearestTileCoords
        {
            get { return ScreenToTile(location); }
        }

        // Read-only whether you can touch this entity to deal damage, or not
        // Override as needed
        public virtual bool CanBeDamaged
        {
            get { return true; }
        }

        // Read-only location for where combat damage text starts
        public Vector2 CombatDamageTextStartLocation
        {
            get { return new Vector2(this.ScreenOrigin.X, this.Location.Y - 2f); }
        }

        // Read-only location for where combat text starts
        public Vector2 CombatTextStartLocation
        {
            get { return new Vector2(this.Location.X, this.Location.Y - 15); }
        }

        #endregion

        #region Messaging

        // Mailbag system

        // Each entity keeps its own list of messages. Outgoing messages are handed to a shared mailbag in MailCollection,
        // then the mailbag is offered to every entity in MailDelivery, where MailFilter decides which messages it receives.
        // Received messages are marked with INC at the front and executed on the next update.

        // Message Syntax quickstart:
        // Every message contains SRC:[Source of Message] and MSG:[Message Contents], separated by a "|" character.
        // Message Contents represents what the message tells the receiving entity to do.
        // The Message Source shows who sent the message: [EntityTypeName]/[EntityName]
        // Optionally, a message may contain any of the following target attributes to aid in filtering, used in combination if needed.

        // TGT:NAME=XXXX, where XXXX is the specific name of the target entity.

        // TGT:TYPE=XXXX, where XXXX is the class type of the target.
        // For example, PlayerCharacter.

        // TGT:LOC:RECT=A,B,C,D, for rectangle regions where entities within the region will hear the message.

        // TGT:LOC:CIRC=X,Y,R, for circle regions where X and Y indicate the center of the circle, and R indicates the radius.

        // Example:
        // SRC:PlayerCharacter/Hero|MSG:TEXT=HELLO WORLD|TGT:TYPE=PlayerCharacter

        // Moves this entity's outgoing messages into the mailbag
        public virtual void MailCollection(ref LinkedList<string> mailbag)
        {
            foreach (string message in messages)
            {
                // Received messages (with the INC| prefix) are never forwarded again. They are
                // cleared together with the outgoing ones, so anything received but not yet
                // executed is lost here.
                if (!message.StartsWith("INC|")) mailbag.AddLast(message);
            }

            messages.Clear();
        }

        // Takes the messages from the mailbag that are meant for this entity
        public virtual void MailDelivery(ref LinkedList<string> mailbag)
        {
            foreach (string message in mailbag)
            {
                if (MailFilter(message))
                {
                    // The target attributes are stripped before the message is stored, so the
                    // receiver sees only SRC and MSG. The trimmed string ends with a trailing "|".
                    messages.AddLast("INC|" + IncomingMessageTrim(message));
                }
            }
        }

        // Returns whether this entity matches every target attribute of the message
        public bool MailFilter(string message)
        {
            bool accepted = true;
            string[] parts = message.Split('|');

            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("TGT:NAME="))
                {
                    // The name comparison ignores case on both sides. A value with no '=' would
                    // throw here, because index 1 would not exist.
                    string targetName = parts[i].Split('=')[1].ToUpper();
                    string myName = name.ToUpper();

                    if (targetName != myName)
                    {
                        accepted = false;
                        // Setting i past the end stops the loop at the first target attribute that
                        // fails, since every attribute must match.
                        i = parts.Length;
                    }
                }
                else if (parts[i].StartsWith("TGT:TYPE="))
                {
                    string targetType = parts[i].Split('=')[1].ToUpper();
                    // Strip the namespace from the type name
                    string myType = ToString().ToUpper().Remove(0, 4);

                    if (targetType != myType)
                    {
                        accepted = false;
                        i = parts.Length;
                    }
                }
                else if (parts[i].StartsWith("TGT:LOC:RECT="))
                {
                    string[] values = parts[i].Split('=')[1].ToUpper().Split(',');
                    // Convert.ToSingle uses the current culture. Values written by AssembleMessage
                    // use that same culture, so the two stay consistent.
                    float x1 = Convert.ToSingle(values[0]);
                    float y1 = Convert.ToSingle(values[1]);
                    float x2 = Convert.ToSingle(values[2]);
                    float y2 = Convert.ToSingle(values[3]);

                    // The bounds are exclusive, so an entity standing exactly on an edge is
                    // rejected. The check uses the location alone and ignores the sprite size.
                    if (location.X <= x1 || location.Y <= y1 || location.X >= x2 || location.Y >= y2)
                    {
                        accepted = false;
                        i = parts.Length;
                    }
                }
                else if (parts[i].StartsWith("TGT:LOC:CIRC="))
                {
                    string[] values = parts[i].Split('=')[1].ToUpper().Split(',');
                    Vector2 center = new Vector2(Convert.ToSingle(values[0]), Convert.ToSingle(values[1]));
                    float radius = Convert.ToSingle(values[2]);

                    // A point exactly on the circle's edge is still accepted, because only a
                    // strictly greater distance rejects it.
                    if (Vector2.Distance(location, center) > radius)
                    {
                        accepted = false;
                        i = parts.Length;
                    }
                }
            }

            return accepted;
        }

        // Builds a message from this entity and queues it for sending
        protected void AssembleMessage(string MessageContent, string nameTarget, string typeTarget = null, Rectangle? rectangleTarget = null, Vector3? circleTarget = null)
        {
            string message = "";
            // Drops the first four characters of the runtime type name, which the TGT:TYPE filter
            // also strips, so a sender's type matches what receivers compare against.
            message = message + "SRC:" + ToString().Remove(0, 4) + "/" + name + "|";
            message = message + "MSG:" + MessageContent;

            if (nameTarget != null && nameTarget.Trim() != "") message = message + "|TGT:NAME=" + nameTarget.Trim();
            if (typeTarget != null && typeTarget.Trim() != "") message = message + "|TGT:TYPE=" + typeTarget.Trim();

            if (rectangleTarget.HasValue)
            {
                Rectangle rect = rectangleTarget.Value;
                // The rectangle is written as its two corners (x1, y1, x2, y2), as the filter reads
                // them: a rectangle at 100,100 of size 50x50 becomes the region 100..150.
                message = message + "|TGT:LOC:RECT=" + rect.X.ToString() + "," + rect.Y.ToString() + "," + rect.Right.ToString() + "," + rect.Bottom.ToString();
            }

            if (circleTarget.HasValue)
            {
                Vector3 circle = circleTarget.Value;
                message = message + "|TGT:LOC:CIRC=" + circle.X + "," + circle.Y + "," + circle.Z;
            }

            messages.AddLast(message);
        }

        // Executes every received message, then empties the list
        public virtual void ExecuteMessageList()
        {
            foreach (string message in messages)
            {
                // Only received messages are executed. Outgoing ones still in the list at this
                // point are discarded by the Clear below.
                if (message.StartsWith("INC"))
                {
                    ExecuteSingleMessage(message);
                }
            }

            // Update calls this before MailCollection can run for the frame, so anything queued
            // with AssembleMessage earlier in the same update is wiped out too.
            messages.Clear();
        }

        // Override in subclasses to react to messages
        protected virtual void ExecuteSingleMessage(string message)
        {
        }

        // Removes the target attributes from a message
        protected static string IncomingMessageTrim(string incomingMessage)
        {
            string trimmed = "";
            string[] parts = incomingMessage.Split('|');

            for (int i = 0; i < parts.Length; i++)
            {
                if (!parts[i].StartsWith("TGT:"))
                {
                    trimmed = trimmed + parts[i] + "|";
                }
            }

            return trimmed;
        }

        protected static string GetMessageContents(string message)
        {
            string[] parts = message.Split('|');

            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("MSG:"))
                {
                    // Returns the text after "MSG:". If the contents contain '|', only the part
                    // before it is returned.
                    return parts[i].Remove(0, 4);
                }
            }

            return null;
        }

        protected static string GetMessageSourceType(string message)
        {
            string[] parts = message.Split('|');

            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("SRC:"))
                {
                    string source = parts[i].Remove(0, 4);
                    return source.Split('/')[0];
                }
            }

            return null;
        }

        protected static string GetMessageSourceName(string message)
        {
            string[] parts = message.Split('|');

            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("SRC:"))
                {
                    string source = parts[i].Remove(0, 4);
                    // This throws if the source has no '/' separator. AssembleMessage always
                    // writes one.
                    return source.Split('/')[1];
                }
            }

            return null;
        }

        #endregion

        #region Methods

        #region Positioning

        public void SetMapCoords(float x, float y)
        {
            SetMapCoordsX(x);
            SetMapCoordsY(y);
        }

        public void SetMapCoords(int x, int y)
        {
            SetMapCoords((float)x, (float)y);
        }

        public void SetMapCoords(Vector2 position)
        {
            SetMapCoords(position.X, position.Y);
        }

        public void SetMapCoordsX(float x)
        {
            location.X = 40f * x + GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER;
        }

        public void SetMapCoordsX(int x)
        {
            SetMapCoordsX((float)x);
        }

        public void SetMapCoordsY(float y)
        {
            location.Y = 40f * y;
        }

        public void SetMapCoordsY(int y)
        {
            SetMapCoordsY((float)y);
        }

        public static Vector2 TileToScreen(Vector2 tileCoords)
        {
            float screenX = tileCoords.X * TILESIZE + GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER;
            float screenY = tileCoords.Y * TILESIZE;
            return new Vector2(screenX, screenY);
        }

        public static Vector2 ScreenToTile(Vector2 screenCoords)
        {
            // Adding half a tile (20) before the division rounds to the nearest tile. For example,
            // screen X = buffer + 59 gives (79)/40, which is tile 1.
            int tileX = (int)((screenCoords.X + TILESIZE_OVER_TWO - GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER) / TILESIZE);
            int tileY = (int)((screenCoords.Y + TILESIZE_OVER_TWO) / TILESIZE);
            return new Vector2(tileX, tileY);
        }

        // Keeps the entity inside the playing field
        protected void KeepOnScreen()
        {
            float left = GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER;
            // The playing field is treated as 1280x720, with the left buffer mirrored on the
            // right. This needs mySprite to be non-null.
            float right = GameOptions.GAME_SCREEN_RESOLUTION_X - left;
            float top = 0f;
            float bottom = GameOptions.GAME_SCREEN_RESOLUTION_Y;

            if (location.X < left)
            {
                location.X = left;
            }
            else if (location.X + mySprite.FrameWidth > right)
            {
                location.X = right - mySprite.FrameWidth;
            }

            if (location.Y < top)
            {
                location.Y = top;
            }
            else if (location.Y + mySprite.FrameHeight > bottom)
            {
                location.Y = bottom - mySprite.FrameHeight;
            }
        }

        #endregion

        #region Directions

        // Angle of a vector in degrees, between 0 and 360
        private static float GetAngle(Vector2 vector)
        {
            // Atan2(X, Y) measures the angle from +Y clockwise toward +X. Since screen Y points
            // down, 0° means Down on screen. Yet Get4WayDirection calls it Up, while Make4Way
            // returns (0,1).
            float angle = MathHelper.ToDegrees((float)Math.Atan2(vector.X, vector.Y)) % 360f;
            while (angle < 0) angle += 360f;
            return angle;
        }

        public static Vector2 Make4Way(Vector2 vectorTo4Way)
        {
            if (vectorTo4Way == Vector2.Zero) return Vector2.Zero;

            Vector2 result;
            float angle = GetAngle(vectorTo4Way);

            if (angle < 45f || angle >= 315f) result = new Vector2(0, 1);
            else if (angle < 135f) result = new Vector2(1, 0);
            else if (angle < 225f) result = new Vector2(0, -1);
            else result = new Vector2(-1, 0);

            result.Normalize();
            return result;
        }

        public static Vector2 Make8Way(Vector2 vectorTo8Way)
        {
            if (vectorTo8Way == Vector2.Zero) return Vector2.Zero;

            Vector2 result;
            float angle = GetAngle(vectorTo8Way);

            if (angle < 22.5f || angle >= 337.5f) result = new Vector2(0, 1);
            else if (angle < 67.5f) result = new Vector2(1, 1);
            else if (angle < 112.5f) result = new Vector2(1, 0);
            else if (angle < 157.5f) result = new Vector2(1, -1);
            else if (angle < 202.5f) result = new Vector2(0, -1);
            else if (angle < 247.5f) result = new Vector2(-1, -1);
            else if (angle < 292.5f) result = new Vector2(-1, 0);
            else result = new Vector2(-1, 1);

            result.Normalize();
            return result;
        }

        public static Direction Get4WayDirection(Vector2 vectorTo4Way)
        {
            if (vectorTo4Way == Vector2.Zero) return Direction.Center;

            float angle = GetAngle(vectorTo4Way);

            if (angle < 45f || angle >= 315f) return Direction.Up;
            else if (angle < 135f) return Direction.Right;
            else if (angle < 225f) return Direction.Down;
            else return Direction.Left;
        }

        public static Direction Get8WayDirection(Vector2 vectorTo8Way)
        {
            if (vectorTo8Way == Vector2.Zero) return Direction.Center;

            float angle = GetAngle(vectorTo8Way);

            if (angle < 22.5f || angle >= 337.5f) return Direction.Up;
            else if (angle < 67.5f) return Direction.UpRight;
            else if (angle < 112.5f) return Direction.Right;
            else if (angle < 157.5f) return Direction.DownRight;
            else if (angle < 202.5f) return Direction.Down;
            else if (angle < 247.5f) return Direction.DownLeft;
            else if (angle < 292.5f) return Direction.Left;
            else return Direction.UpLeft;
        }

        public static Vector2 GetVectorOfDirection(Direction direction)
        {
            Vector2 result;

            switch (direction)
            {
                case Direction.Center:
                    result = Vector2.Zero;
                    break;
                case Direction.Down:
                    result = new Vector2(0, 1);
                    break;
                case Direction.DownLeft:
                    result = new Vector2(-1, 1);
                    break;
                case Direction.DownRight:
                    result = new Vector2(1, 1);
                    break;
                case Direction.Left:
                    result = new Vector2(-1, 0);
                    break;
                case Direction.Right:
                    result = new Vector2(1, 0);
                    break;
                case Direction.Up:
                    result = new Vector2(0, -1);
                    break;
                case Direction.UpLeft:
                    result = new Vector2(-1, -1);
                    break;
                case Direction.UpRight:
                    result = new Vector2(1, -1);
                    break;
                default:
                    result = Vector2.Zero;
                    break;
            }

            if (result != Vector2.Zero) result.Normalize();
            return result;
        }

        #endregion

        #region Collision

        public bool IsException(Entity otherEntity)
        {
            foreach (Type exceptionType in CollisionExceptions)
            {
                if (exceptionType.IsInstanceOfType(otherEntity)) return true;
            }

            return false;
        }

        // Moves the other entity back so that it no longer overlaps anything
        protected void KeepOff(Entity otherEntity)
        {
            if (otherEntity is Enemy)
            {
                Enemy enemy = otherEntity as Enemy;
                enemy.BumpTimes += 1;
            }

            Vector2 previous = otherEntity.PrevLocation;
            Vector2 current = otherEntity.Location;

            // First try to keep only the horizontal movement
            otherEntity.Location = new Vector2(current.X, previous.Y);

            // Resolves the collision one axis at a time. Keeping only the horizontal move lets the
            // entity slide along walls instead of stopping dead.
            if (CollisionManager.CollisionCheck(otherEntity, myEM.EntityList, false))
            {
                // Then try to keep only the vertical movement
                otherEntity.Location = new Vector2(previous.X, current.Y);

                if (!CollisionManager.CollisionCheck(otherEntity, myEM.EntityList, false))
                {
                    return;
                }

                // Both single-axis moves collided, so the position falls back to the last frame's.
                otherEntity.Location = previous;

                if (CollisionManager.CollisionCheck(otherEntity, this, false))
                {
                    PushAway(otherEntity, false);

                    Vector2 push;

                    if (CollisionManager.CollisionCheck(otherEntity, myEM.EntityList, false))
                    {
                        Vector2 center = ScreenOrigin;
                        LinkedList<Entity> colliders = CollisionManager.GetColliders(otherEntity, myEM.EntityList);

                        foreach (Entity collider in colliders)
                        {
                            if (collider != this) center += collider.ScreenOrigin;
                        }

                        // The center averages this entity with the other colliders; the +1 counts
                        // this entity, which is skipped in the loop. The mover is nudged one unit
                        // toward that average.
                        center /= colliders.Count + 1;
                        push = center - otherEntity.ScreenOrigin;
                        push.Normalize();
                        otherEntity.location += push;
                    }

                    if (CollisionManager.CollisionCheck(otherEntity, myEM.EntityList, false))
                    {
                        // This loops until the mover no longer overlaps this entity, stepping one
                        // unit at a time along the direction from this entity toward the screen
                        // center (640, 360), or along (1,1) when this entity is on the center.
                        while (CollisionManager.CollisionCheck(otherEntity, this, false))
                        {
                            Vector2 screenCenter = new Vector2(640f, 360f);
                            push = screenCenter - ScreenOrigin;
                            if (push == Vector2.Zero) push = new Vector2(1f);
                            push.Normalize();
                            otherEntity.location += push;
                        }
                    }
                }
            }
        }

        // Pushes the other entity (and optionally this one) apart until they no longer collide
        protected void PushAway(Entity otherEntity, bool pushUsToo)
        {
            Vector2 direction = otherEntity.ScreenOrigin - ScreenOrigin;
            direction = Make8Way(direction);

            // When the two centers coincide, the push falls back to the diagonal (1,1) so the loop
            // below always makes progress.
            if (direction == Vector2.Zero) direction = Make8Way(new Vector2(1f));

            // Moves one normalized unit per iteration. If both are pushed, they separate by two
            // units per step.
            while (CollisionManager.CollisionCheck(this, otherEntity, false))
            {
                otherEntity.Location += direction;
                if (pushUsToo) location -= direction;
            }
        }

        #endregion

        // The name can only be changed before the entity is added to an EntityManager
        public bool ChangeName(string newName)
        {
            // Renaming is refused once a manager is attached, because name-targeted messages and
            // lookups rely on the name.
            if (myEM == null)
            {
                name = newName;
                return true;
            }
            else
            {
                return false;
            }
        }

        // Entities lower on the screen are drawn in front
        protected virtual void UpdateDrawDepth()
        {
            // Maps Y from 0 to 720 linearly onto depths 0.4 to 0.6. For example, Y = 360 gives
            // 0.5, and the result is clamped to that band.
            drawDepth = 0.4f + ScreenOrigin.Y / 720f * (0.6f - 0.4f);

            if (drawDepth < 0.4f) drawDepth = 0.4f;
            else if (drawDepth > 0.6f) drawDepth = 0.6f;
        }

        #region Damage

        public void DealPhysDamage(Entity otherEntity)
        {
            DealPhysDamage(otherEntity, calculatedAtk);
        }

        public void DealPhysDamage(Entity otherEntity, float atk)
        {
            // Armor is a percentage. For example, 10 atk against 25 armor gives 10 × 0.75 = 7.5.
            // At 100 armor or more, the damage floors at 1.
            float damage = atk * (1f - otherEntity.calculatedArmor / 100f);
            if (damage <= 0) damage = 1f;

            if (otherEntity is PlayerCharacter)
            {
                PlayerCharacter player = (PlayerCharacter)otherEntity;

                if (player.CanBeDamaged)
                {
                    player.decHp(damage);
                    // Each hit grants 0.75 seconds of invincibility, which CanBeDamaged presumably
                    // checks on the next hit.
                    player.InvincibilityTime = 0.75f;

                    if (GameOptions.COMBAT_TEXT_SHOW_DAMAGE)
                        myEM.AddCombatText(otherEntity, DamageType.Physical, ((int)damage).ToString(), otherEntity.CombatDamageTextStartLocation);
                }
            }
            else if (otherEntity is Enemy)
            {
                Enemy enemy = (Enemy)otherEntity;

                if (enemy.CanBeDamagedByPlayer(MyPlayerIndex))
                {
                    enemy.decHp(damage);

                    if (this is PlayerCharacter && MyPlayerIndex.HasValue)
                    {
                        // Enemy invincibility is tracked per player index, so each player has a
                        // separate cooldown on the same enemy.
                        enemy.InvincibilityTimes[MyPlayerIndex.Value] = 0.75f;
                    }

                    if (GameOptions.COMBAT_TEXT_SHOW_DAMAGE)
                        myEM.AddCombatText(otherEntity, DamageType.Physical, ((int)damage).ToString(), otherEntity.CombatDamageTextStartLocation);
                }
            }
            else
            {
                otherEntity.decHp(damage);

                if (GameOptions.COMBAT_TEXT_SHOW_DAMAGE)
                    myEM.AddCombatText(otherEntity, DamageType.Physical, ((int)damage).ToString(), otherEntity.CombatDamageTextStartLocation);
            }
        }

        public void DealMagicDamage(Entity otherEntity)
        {
            DealMagicDamage(otherEntity, calculatedMagic);
        }

        public void DealMagicDamage(Entity otherEntity, float magic)
        {
            // Resistance works like armor. For example, 10 magic against 25 resistance gives 7.5,
            // and the result floors at 1.
            float damage = magic * (1f - otherEntity.calculatedResistance / 100f);
            if (damage <= 0) damage = 1f;

            if (otherEntity is PlayerCharacter)
            {
                PlayerCharacter player = (PlayerCharacter)otherEntity;

                if (player.CanBeDamaged)
                {
                    player.decHp(damage);
                    player.InvincibilityTime = 0.75f;

                    if (GameOptions.COMBAT_TEXT_SHOW_DAMAGE)
                        myEM.AddCombatText(otherEntity, DamageType.Magical, ((int)damage).ToString(), otherEntity.CombatDamageTextStartLocation);
                }
            }
            else if (otherEntity is Enemy)
            {
                Enemy enemy = (Enemy)otherEntity;

                if (enemy.CanBeDamagedByPlayer(MyPlayerIndex))
                {
                    enemy.decHp(damage);

                    if (this is PlayerCharacter && MyPlayerIndex.HasValue)
                    {
                        enemy.InvincibilityTimes[MyPlayerIndex.Value] = 0.75f;
                    }

                    if (GameOptions.COMBAT_TEXT_SHOW_DAMAGE)
                        myEM.AddCombatText(otherEntity, DamageType.Magical, ((int)damage).ToString(), otherEntity.CombatDamageTextStartLocation);
                }
            }
            else
            {
                otherEntity.decHp(damage);

                if (GameOptions.COMBAT_TEXT_SHOW_DAMAGE)
                    myEM.AddCombatText(otherEntity, DamageType.Magical, ((int)damage).ToString(), otherEntity.CombatDamageTextStartLocation);
            }
        }

        public void HealDamage(Entity otherEntity)
        {
            HealDamage(otherEntity, calculatedMagic);
        }

        public void HealDamage(Entity otherEntity, float magic)
        {
            if (magic > 0)
            {
                // Only show the amount actually healed
                float healed = magic;
                // The combat text shows at most the missing hp. For example, 30 magic healing an
                // entity at 90 of 100 hp shows 10.
                if (magic > otherEntity.maxHp - otherEntity.hp)
                {
                    healed = otherEntity.maxHp - otherEntity.hp;
                }

                if (GameOptions.COMBAT_TEXT_SHOW_DAMAGE)
                    myEM.AddCombatText(otherEntity, DamageType.Healing, ((int)healed).ToString(), otherEntity.CombatDamageTextStartLocation);

                otherEntity.incHp(magic);
            }
        }

        #endregion

        #region Status Effect Administration

        public bool HasBuff(BuffsDebuffs buff)
        {
            bool ret = statusBools[(int)buff];
            return ret;
        }

        public bool HasBuff(int buff)
        {
            bool ret = statusBools[buff];
            return ret;
        }

        public void SetBuff(int buff, bool value, float? timeLeft, object tag)
        {
            // The status text appears only when an inactive buff is set active.
            if (value && !this.HasBuff(buff))
            {
                if (GameOptions.COMBAT_TEXT_SHOW_STATUS_MESSAGES)
                {
                    string message = ((BuffsDebuffs)buff).ToString();
                    Color cr = Color.White;

                    switch ((BuffsDebuffs)buff)
                    {
                        case BuffsDebuffs.ArmorReduce:
                            cr = Color.LightBlue;
                            break;
                        case BuffsDebuffs.Courage:
                            cr = Color.OrangeRed;
                            break;
                        case BuffsDebuffs.Sticky:
                            cr = Color.BurlyWood;
                            break;
                        case BuffsDebuffs.Poison:
                            cr = Color.LimeGreen;
                            break;
                        case BuffsDebuffs.Scared:
                            cr = Color.PaleGoldenrod;
                            break;
                        case BuffsDebuffs.Stun:
                            cr = Color.Gray;
                            break;
                    }

                    if (GameOptions.COMBAT_TEXT_SHOW_STATUS_MESSAGES)
                        myEM.AddCombatText(cr, message, this.CombatDamageTextStartLocation);
                }
            }
            
            statusBools[(int)buff] = value;

            // A buff set with no time still takes its tag and gets a zero timer. Update never
            // counts down a zero timer, so the buff lasts until it is cleared explicitly.
            if (value && timeLeft != null)
            {
                // Reapplying a buff replaces its timer and tag outright; it does not add to them.
                statusTimers[(int)buff] = (float)timeLeft;
                statusTags[(int)buff] = tag;
            }
            else
            {
                if (value) statusTags[(int)buff] = tag;
                statusTimers[(int)buff] = 0f;
            }
        }

        public void SetBuff(BuffsDebuffs buff, bool value, float? timeLeft, object tag)
        {
            SetBuff((int)buff, value, timeLeft, tag);
        }

        #endregion

        // Called when this object's Hp reaches 0
        protected virtual void RemoveMe()
        {
            myEM.QueueRemoval(this); // EntityManager will handle this removal
        }

        // Called to "destroy" the object
        public virtual void Die(bool fromRoomChange)
        {
            RemoveMe();
        }

        //Creates a new vector to wander in, if 'fourWay' is true, it's guaranteed to only wander in 4 directions.
        //If false, it allows 8-way movement.
        public Vector2 GetNewWanderDirection(bool fourWay)
        {
            Vector2 direction = Vector2.Zero;
            direction.X = SSH.RandomManagement.randomizer.Next(-1, 2);
            direction.Y = SSH.RandomManagement.randomizer.Next(-1, 2);
            //makes sure the entity is wandering in the map's bounds.
            if (location.X <= GameOptions.GAME_SCREEN_LEFT_BAR_BUFFER)
            {
                direction.X = 1;
            }
            // Near an edge, the random direction is forced back toward the inside of the field, so
            // a scared entity drifts inward.
            if (location.X >= GameOptions.GAME_SCREEN_RIGHT_BAR_BUFFER)
            {
                direction.X = -1;
            }
            if (location.Y <= 0)
            {
                direction.Y = 1;
            }
            if (location.Y >= 720)
            {
                direction.Y = -1;
            }
            //if it only wanders in 4 ways, return the 4-way variant.
            if (fourWay)
            {
                direction = Make4Way(direction);
            }
            // Normalizing makes the diagonals unit length. Both random components can be 0, which
            // gives a zero vector that is left unnormalized.
            if (direction != Vector2.Zero)
            {
                direction.Normalize();
            }
            return direction;
        }

		public virtual void incHp(float value)
		{
			// Writes to the hp field directly for in-range changes, so only the clamping path goes
			// through the Hp setter and its death check.
			if (Hp + value <= MaxHp) hp += value;
			else Hp = MaxHp;
		}

		public virtual void decHp(float value)
		{
			// A hit that leaves hp above 0 subtracts through the field; one that reaches 0 goes
			// through Hp = 0, which triggers the death.
			if (Hp - value > 0)hp -= value;
			else Hp = 0;
		}

		#endregion

    }
}
