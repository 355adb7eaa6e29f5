using System;
#region Using Statements
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace SSH
{
    /// <summary>
    /// This class will take the raw data about an entity (type, position, etc.) loaded from
    /// file, and will instantiate an actual instance of an object of that type. It will also
    /// store references to all the PlayerCharacters (1-4) that will live across Scene boundaries.
    /// 
    /// This class will also handle the enumerating over all entities in all possible ScreenManagers
    /// 
    /// This class should be created when a new game is started, and passed around to different scenes
    /// 
    /// </summary>
    public class EntityManager
    {

        #region Fields

        //Internal array of references to 1-4 player characters
        PlayerCharacter[] playerCharacters = new PlayerCharacter[4];

        //The list of entities to be updated/drawn
        LinkedList<Entity> entityList = new LinkedList<Entity>();

        //A list of entities to remove at the end
        LinkedList<Entity> removeList = new LinkedList<Entity>();

        //A list of entities to add at the end
        LinkedList<Entity> addList = new LinkedList<Entity>();

        //A queue of strings left by entities, used for changing levels and activating triggers
        LinkedList<string> mailbag = new LinkedList<string>();

        /// <summary>
        /// One entry per player slot. It is null for an empty slot and Center for a player that has
        /// not asked to move this frame. The entries are reset at the start of every Update.
        /// </summary>
        Direction?[] playerDirections = new Direction?[4];

        //Manages combat text bubbles
        CombatTextManager myCTM = new CombatTextManager();

        int numLives;

        bool levelOver;

        /// <summary>
        /// The direction that players will be forced to move, in the event that one went out of bounds.
        /// </summary>
        public Direction ProceedThisWay;
        #endregion

        #region Properties

        //How many "Lives" the player(s) have left, used to display the number in the upper left.
        public int NumLives
        {
            get { return numLives; }
            set { numLives = value; }
        }

        //The number of players that are currently occupied
        public int NumPlayers
        {
            get
            {
                int n = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (playerCharacters[i] != null) n++;
                }
                return n;
            }
        }

        //Hard-code references to each of the classes:
        public Beekeeper beekeeper
        {
            get
            {
                for (int i = 0; i < 4; i++)
                {
                    if (playerCharacters[i] != null && playerCharacters[i] is Beekeeper) return (Beekeeper)playerCharacters[i];
                }
                return null;
            }
        }

        public Lumberjack lumberjack
        {
            get
            {
                for (int i = 0; i < 4; i++)
                {
                    if (playerCharacters[i] != null && playerCharacters[i] is Lumberjack) return (Lumberjack)playerCharacters[i];
                }
                return null;
            }
        }

        public Oncologist oncologist
        {
            get
            {
                for (int i = 0; i < 4; i++)
                {
                    if (playerCharacters[i] != null && playerCharacters[i] is Oncologist) return (Oncologist)playerCharacters[i];
                }
                return null;
            }
        }

        public Scubadiver scubadiver
        {
            get
            {
                for (int i = 0; i < 4; i++)
                {
                    if (playerCharacters[i] != null && playerCharacters[i] is Scubadiver) return (Scubadiver)playerCharacters[i];
                }
                return null;
            }
        }

        //A collection of the entire current entity list
        public LinkedList<Entity> EntityList
        {
            get
            {
                // Returns a copy, so callers can iterate it while entities are added or removed.
                // verifyEntity and getEntity pay for this copy on every call.
                LinkedList<Entity> temp = new LinkedList<Entity>();
                foreach (Entity e in entityList)
                {
                    temp.AddLast(e);
                }
                return temp;
            }
        }

        //Whether or not the Boss has been defeated at the current level.
        public bool LevelOver
        {
            get { return levelOver; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a player at an index between 0 and 3.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public PlayerCharacter GetPlayer(int index)
        {
            return playerCharacters[index];
        }

        /// <summary>
        /// Gets a player, differently.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public PlayerCharacter GetPlayer(PlayerIndex index)
        {
            return playerCharacters[(int)index];
        }

        /// <summary>
        /// Gets all four PlayerCharacters if they exist.  Some may be null.
        /// </summary>
        /// <returns></returns>
        public PlayerCharacter[] GetPlayers()
        {
            // Returns the internal array itself, so a caller writing into it changes the manager's
            // player slots.
            return playerCharacters;
        }

        //Checks to see if an entity with a certain name exists
        public bool verifyEntity(string name)
        {
            foreach (Entity e in EntityList)
            {
                // This match is case-sensitive, while AddEntity rejects names that differ only in
                // case.
                if (e.Name.Equals(name)) return true;
            }
            return false;
        }

        //Gets a reference to the entity with the matching name.
        public Entity getEntity(string name)
        {
            foreach (Entity e in EntityList)
            {
                if (e.Name.Equals(name)) return e;
            }
            return null;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize with PlayerCharacters 
        /// </summary>
        /// <param name="playerOne"></param>
        /// <param name="playerTwo"></param>
        /// <param name="playerThree"></param>
        /// <param name="playerFour"></param>
        public EntityManager(PlayerCharacter playerOne, PlayerCharacter playerTwo, PlayerCharacter playerThree, PlayerCharacter playerFour)
        {
            // Null arguments are skipped, so a game may start with fewer than four players. A
            // slot's index is also the controller index used for input and saving.
            AddEntity(playerOne, PlayerIndex.One);
            AddEntity(playerTwo, PlayerIndex.Two);
            AddEntity(playerThree, PlayerIndex.Three);
            AddEntity(playerFour, PlayerIndex.Four);
            ProceedThisWay = Direction.Center;
            numLives = 4;
            levelOver = false;
        }

        #endregion

        #region Core Methods

        /// <summary>
        /// Updates all the entities in the entity list, as well as calling the update functions
        /// of each of the PlayerCharacters.  This will also do some collision and mail checking
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Entities queued during the previous frame join here, before anything updates. An
            // entity added mid-frame is therefore first updated on the next frame.
            AddAllQueuedEntities();

            for (int i = 0; i < 4; i++)
            {
                if (playerCharacters[i] != null)
                {
                    // The default is Center, so a player who sends no "ready to go" message this
                    // frame blocks any move in FigureMoveDirection.
                    playerDirections[i] = Direction.Center;
                }
                else playerDirections[i] = null;
            }

            Vector2?[] players = new Vector2?[4];
            for (int i = 0; i < 4; i++)
            {
                if (playerCharacters[i] == null) players[i] = null;
                else players[i] = playerCharacters[i].ScreenOrigin;
            }
            foreach (Entity e in entityList)
            {
                if (e is Enemy)
                {
                    ((Enemy)e).GetPlayerLoc(players[0], players[1], players[2], players[3]);
                }
                if (!(e is Scenery)) //All scenery updates do is call Sprite.Update, and we're sure we don't need that.
                {
                    e.Update(gameTime);
                }
                
            }

            for (int i = 0; i < 4; i++)
            {
                if (playerCharacters[i] != null)
                {
                    playerCharacters[i].Update(gameTime);
                }
                if (playerCharacters[i] != null)
                {
                    playerCharacters[i].HandleInput(gameTime, (PlayerIndex)i);
                }
            }
            myCTM.Update(gameTime);
            
            // The order matters. Collisions and updates produce mail, then entity-manager mail is
            // handled, then the rest is delivered. FigureMoveDirection relies on the directions
            // that GetMyOwnMail has just set.
            DoCollision();
            MailPickup();
            GetMyOwnMail();
            MailDropoff();
            FigureMoveDirection();

            // Removal comes last, so entities that died this frame still took part in collision
            // and mail.
            RemoveAllQueuedEntities();

            
        }

        /// <summary>
        /// Draws all entities, including PlayerCharacters
        /// </summary>
        public void Draw()
        {
            for (int i = 0; i < 4; i++)
            {
                if (playerCharacters[i] != null) playerCharacters[i].Draw((PlayerIndex)i);
            }
            foreach (Entity e in entityList)
            {
                e.Draw();
            }
            myCTM.Draw();
        }
        #endregion

        /// <summary>
        /// Gives mail back to it's source, so entities dont have to check local space for mail that doesn't
        /// concern itself
        /// </summary>
        private void GetMyOwnMail()
        {
            //We will remove messages as we go, since it is only meant for ourselves
            LinkedList<string> temp = new LinkedList<string>();
            foreach (string message in mailbag)
            {
                string s = message;
                // Any message containing the target tag is executed here and then taken out of the
                // bag, so other entities never receive it.
                if (s.Contains("TGT:NAME=ENTMNGR"))
                {
                    ExecuteSingleMessage(s);
                    temp.AddLast(s);
                }
            }

            // Removal happens in a second pass because a LinkedList cannot be changed while
            // foreach is enumerating it.
            foreach (string message in temp)
            {
                string s = message;
                mailbag.Remove(s);
            }
        }

        /// <summary>
        /// Executes some code on this entity when it receives a message.
        /// </summary>
        /// <param name="message"></param>
        private void ExecuteSingleMessage(string message)
        {
            string srcName = "";
            string srcType = "";
            string msg = "";
            srcName = GetMessageSourceName(message);
            srcType = GetMessageSourceType(message);
            msg = GetMessageContents(message);

            // Messages are matched ignoring case. Unknown contents are ignored.
            switch (msg.ToUpper())
            {
                case "P1 READY TO GO UP":
                    playerDirections[0] = Direction.Up;
                    break;
                case "P1 READY TO GO RIGHT":
                    playerDirections[0] = Direction.Right;
                    break;
                case "P1 READY TO GO DOWN":
                    playerDirections[0] = Direction.Down;
                    break;
                case "P1 READY TO GO LEFT":
                    playerDirections[0] = Direction.Left;
                    break;
                case "P2 READY TO GO UP":
                    playerDirections[1] = Direction.Up;
                    break;
                case "P2 READY TO GO RIGHT":
                    playerDirections[1] = Direction.Right;
                    break;
                case "P2 READY TO GO DOWN":
                    playerDirections[1] = Direction.Down;
                    break;
                case "P2 READY TO GO LEFT":
                    playerDirections[1] = Direction.Left;
                    break;
                case "P3 READY TO GO UP":
                    playerDirections[2] = Direction.Up;
                    break;
                case "P3 READY TO GO RIGHT":
                    playerDirections[2] = Direction.Right;
                    break;
                case "P3 READY TO GO DOWN":
                    playerDirections[2] = Direction.Down;
                    break;
                case "P3 READY TO GO LEFT":
                    playerDirections[2] = Direction.Left;
                    break;
                case "P4 READY TO GO UP":
                    playerDirections[3] = Direction.Up;
                    break;
                case "P4 READY TO GO RIGHT":
                    playerDirections[3] = Direction.Right;
                    break;
                case "P4 READY TO GO DOWN":
                    playerDirections[3] = Direction.Down;
                    break;
                case "P4 READY TO GO LEFT":
                    playerDirections[3] = Direction.Left;
                    break;
                case "BOSS DEFEATED":
                    levelOver = true;
                    // Every present player's profile is saved as soon as the boss is defeated,
                    // before the level changes.
                    for (int i = 0; i < 4; i++)
                    {
                        if (playerCharacters[i] != null)
                        {
                            playerCharacters[i].SaveData((PlayerIndex)i);
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Gets the section of the message containing MSG:
        /// Do no edit, as the LinkedList depends on this working correctly
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        protected static string GetMessageContents(string message)
        {
            string[] sections = message.Split('|');
            for (int i = 0; i < sections.Length; i++)
            {
                if (sections[i].StartsWith("MSG:"))
                {
                    // Strips the 4-character "MSG:" prefix. A message with no MSG section gives
                    // null, and the callers' ToUpper would then throw.
                    return sections[i].Remove(0, 4);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the section containing the source type
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        protected static string GetMessageSourceType(string message)
        {
            string[] sections = message.Split('|');
            for (int i = 0; i < sections.Length; i++)
            {
                if (sections[i].StartsWith("SRC:"))
                {
                    string temp = sections[i].Remove(0, 4);
                    // A SRC section has the form type/name. The name is index 1, so a source with
                    // no '/' throws there. This is why names containing '/' are refused in
                    // AddEntity.
                    return temp.Split('/')[0];
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the section containing the source name
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        protected static string GetMessageSourceName(string message)
        {
            string[] sections = message.Split('|');
            for (int i = 0; i < sections.Length; i++)
            {
                if (sections[i].StartsWith("SRC:"))
                {
                    string temp = sections[i].Remove(0, 4);
                    return temp.Split('/')[1];
                }
            }

            return null;
        }

        #region Add/Remove Entities
        /// <summary>
        /// Adds a PlayerCharacter to the EntityManager, outside those who gave up,
        /// and prepares the PlayerCharater to lave its information kept between levels
        /// 
        /// This method checks first whether the indexed player actually exists.
        /// If the checks are successful, we will call
        /// nPC.AssignGamerTagToName, nPC.LoadDataFromSavedProfile, and
        /// nPC.GetCharacterStats to prepare the PlayerCharacter for play.
        /// 
        /// Finally, we will add the PlayerCharacter to the entity manager's
        /// array of PlayerCharacters
        /// </summary>
        /// <param name="newPlayerCharacter"></param>
        /// <param name="playerIndex"></param>
        public bool AddEntity(PlayerCharacter newPlayerCharacter, PlayerIndex playerIndex)
        {
            // An occupied slot is never overwritten, and false is returned.
            if (newPlayerCharacter != null && playerCharacters[(int)playerIndex] == null)
            {
                newPlayerCharacter.AssignGamerTagToName(playerIndex);
                // Stats are rebuilt from level 1 only when no saved profile could be loaded.
                if (!newPlayerCharacter.LoadDataFromSavedProfile(playerIndex)) { newPlayerCharacter.GetCharacterStats(1); }
                newPlayerCharacter.MyEM = this;
                playerCharacters[(int)playerIndex] = newPlayerCharacter;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds an Entity to be managed by the entity manager.  New entities are added to the addList, which is
        /// cleared at the end of every Update.  The new entities will be drawn before being updated.
        /// 
        /// Validation:
        /// It first checks if the name has a / in it (which is illegal in message passing, and returns false).
        /// 
        /// If the entity shares a name with another entity, this method returns false.
        /// </summary>
        /// <param name="newEntity"></param>
        /// <returns></returns>
        public bool AddEntity(Entity newEntity)
        {
            return AddEntity(newEntity, false);
        }

        /// <summary>
        /// Adds an Entity to be managed by the entity manager.  New entities are added to the addList, which is
        /// cleared at the end of every Update.  The new entities will be drawn before being updated.
        /// 
        /// Validation:
        /// It first checks if the name has a / in it (which is illegal in message passing, and returns false).
        /// </summary>
        /// <param name="newEntity"></param>
        /// <param name="autoRename"></param>
        /// <returns>
        /// True if the entity is added successfully, false if the entity's name is already taken and 
        /// autoRename is false, or if the name is illegal (such as containing a '/' character)
        /// </returns>
        public bool AddEntity(Entity newEntity, bool autoRename)
        {
            // Names with '/' would break the type/name split used in message sources.
            if (newEntity.Name.Contains('/'))
            {
                return false;
            }


            bool nameIsGood = false;

            string StartName = newEntity.Name;
            int counter = 0;
            // With autoRename, the start name gets 1, 2, 3… appended until no player or live
            // entity matches it, ignoring case. Entities still waiting in addList are not checked,
            // so two names queued in the same frame can collide.
            while (!nameIsGood)
            {
                nameIsGood = true;
                for (int i = 0; i < 4; i++)
                {
                    if (playerCharacters[i] != null && playerCharacters[i].Name.ToUpper() == newEntity.Name.ToUpper()) nameIsGood = false;
                }

                foreach (Entity e in entityList)
                {
                    if (e.Name.ToUpper() == newEntity.Name.ToUpper()) nameIsGood = false;
                }
                if (!nameIsGood && autoRename)
                {
                    counter++;
                    if (!newEntity.ChangeName(StartName + counter.ToString()))
                    {
                        return false;
                    }
                }
                else if (!nameIsGood) return false;
            }

            if (nameIsGood)
            {
                newEntity.MyEM = this;
                // The entity is queued, not added directly, so entityList never changes while
                // Update is iterating over it.
                addList.AddLast(newEntity);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Safely remove an entity from the entity list after the Update cycle. (We never know when our entity decides
        /// that it wants to die, but it still wants to draw its death animation/other such cool stuff.
        /// </summary>
        /// <param name="entityToRemove"></param>
        public void QueueRemoval(Entity entityToRemove)
        {
            removeList.AddLast(entityToRemove);
        }

        /// <summary>
        /// Adds all queued entities.
        /// </summary>
        private void AddAllQueuedEntities()
        {
            while (addList.Count > 0)
            {
                entityList.AddLast(addList.First.Value);
                addList.RemoveFirst();
            }
        }

        /// <summary>
        /// Safely remove an entity from the entity list after the Update cycle.(We never know when our entity decides
        /// that it wants to die, but it still wants to draw its death animation/other such cool stuff.
        /// </summary>
        private void RemoveAllQueuedEntities()
        {
            while (removeList.Count > 0)
            {
                // Removing an entity that is not in the list does nothing, so queuing the same
                // entity twice is harmless.
                entityList.Remove(removeList.First.Value);
                removeList.RemoveFirst();
            }
        }
        #endregion

        /// <summary>
        /// Each cycle, we will now set the next level to load by determining which way the players
        /// want to progress.  If all players don't agree, don't load a new level.
        /// </summary>
        private void FigureMoveDirection()
        {
            // A move happens only if every present player chose the same direction. Any
            // disagreement, or any player still at Center, gives Center. With no players at all
            // the result is also Center.
            Direction? moveDirection = null;
            for (int i = 0; i < 4; i++)
            {
                if (playerDirections[i] != null)
                {
                    if (moveDirection == null)
                    {
                        moveDirection = playerDirections[i];
                    }
                    else
                        if (playerDirections[i] != moveDirection)
                        {
                            moveDirection = Direction.Center;
                        }
                }
            }
            if (moveDirection != null) ProceedThisWay = (Direction)moveDirection;
            else ProceedThisWay = Direction.Center;
        }

        /// <summary>
        /// Since we use a LinkedList of mail to redistribute among entities, we will do another foreach pass for the PlayerCharacters
        /// so that enemies can send mail to them
        /// </summary>
        private void MailPickup()
        {
            for(int i = 0; i < 4; i++)
            {
                if (playerCharacters[i] != null)
                    playerCharacters[i].MailCollection(ref mailbag);
            }

            foreach (Entity e in entityList)
            {
                e.MailCollection(ref mailbag);
            }
        }

        /// <summary>
        /// This function will move all players to the indicated side of the battleground, and is only meant to be called in
        /// a teleporter or other mechanism to move from one scene to the next.  Also stops all playing sounds
        /// </summary>
        /// <param name="direction"></param>
        public void MoveInDirection(Direction direction)
        {
            for (int i = 0; i < 4; i++)
            {
                if (playerCharacters[i] != null)
                {
                    if (direction == Direction.Up)
                    {
                        // Players are moved to the opposite edge of the new map. Leaving upward
                        // places them at row 17, and leaving rightward places them at column 0.
                        playerCharacters[i].SetMapCoordsY(17);
                    }
                    else if (direction == Direction.Right)
                    {
                        playerCharacters[i].SetMapCoordsX(0);
                    }
                    else if (direction == Direction.Down)
                    {
                        playerCharacters[i].SetMapCoordsY(0);
                    }
                    else if (direction == Direction.Left)
                    {
                        playerCharacters[i].SetMapCoordsX(17);
                    }
                }
            }
            AudioManager.StopAllSounds();
            myCTM.ClearAll();
        }

        /// <summary>
        /// Delivery is done to PlayerCharacters first, as they are static in the update cycle, whereas
        /// enemies may get some mail on the fly.
        /// </summary>
        private void MailDropoff()
        {
            // Players get mail before other entities. mailbag is then cleared, so undelivered mail
            // never carries over to the next frame.
            for(int i = 0; i < 4; i++)
            {
                if (playerCharacters[i] != null)
                    playerCharacters[i].MailDelivery(ref mailbag);
            }

            foreach (Entity e in entityList)
            {
                e.MailDelivery(ref mailbag);
            }

            mailbag.Clear();
        }

        #region Data Stuffs
        /// <summary>
        /// A very important method, the EntityManager manages the export back to file of
        /// the current entityList.
        /// 
        /// First we will iterate over all the entities in the list, telling them to die.  The should take this as an
        /// instruction to send off any final mail they might might have, and take their last action.
        /// 
        /// Next, we'll move over the mail from PlayerCharacters to other entities as usual
        /// 
        /// Third, we will run any action the entity might have recieved in the mail, and
        /// save the results in a LinkedList of strings.
        /// 
        /// Once we have the entire list, we will return the result, and the scene will save it
        /// to file.
        /// 
        /// </summary>
        /// <returns></returns>
        public LinkedList<string> ExportScripts()
        {
            LinkedList<string> entityScripts = new LinkedList<string>();
            //First, tell everyone to die
            foreach (Entity e in entityList)
            {
                // Die(true) is called for every entity before saving, so they send their final
                // mail. That mail is delivered and executed before each one is written out.
                e.Die(true);
            }

            //Then, move over all the mail
            MailPickup();
            GetMyOwnMail();
            MailDropoff();

            //Next, execute queued messages and save out
            foreach (Entity e in entityList)
            {
                e.ExecuteMessageList();
                entityScripts.AddLast(e.ToScriptFormat());
            }

            // Entities removed while dying are dropped from the list only after their script line
            // has already been written.
            RemoveAllQueuedEntities();

            return entityScripts;
        }

        /// <summary>
        /// The opposite of ExportScripts, EntityManager also handles importing basic info about
        /// each entity on a level and building a list of them for the EntityManager to handle.
        /// 
        /// The method will use a ScriptReader to take a LinkedList of strings as an arg, parsing
        /// them into enums, ints, floats, and strings, that the EntityManager will use to create
        /// new entities.
        /// </summary>
        /// <param name="scriptsList"></param>
        public void ImportScripts(LinkedList<string> scriptsList)
        {
            ScriptReader r = new ScriptReader();
            r.Load(scriptsList);
            string verb = null;

            // do-while assumes the reader starts on the first script line. An empty script list
            // still runs GetVerb once.
            do
            {
                verb = r.GetVerb().ToUpper();
                switch (verb)
                {
                    case "MAYBEBADGER":
                        {
                            // Fields 4 and 5 are the fewest and the most players the entity is
                            // created for (exported entities write 1,4), so it is created only for
                            // suitable party sizes. Scenery is not checked and is always created.
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                MaybeBadger tempMB = new MaybeBadger(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))));
                                AddEntity(tempMB);
                            }
                            break;
                        }
                    case "WOLF":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                string ToLong = r.GetString(7);
                                ToLong = ToLong.ToUpper();
                                bool tempBool;
                                if (ToLong == "TRUE") tempBool = true;
                                else tempBool = false;
                                Wolf tempW = new Wolf(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))), tempBool);
                                AddEntity(tempW);
                            }
                            break;
                        }
                    case "DEER":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                Deer tempD = new Deer(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))));
                                AddEntity(tempD);
                            }
                            break;
                        }
                    case "BEAR":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                Bear tempB = new Bear(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))));
                                AddEntity(tempB);
                            }
                            break;
                        }
                    case "PORCUPINE":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                Porcupine tempP = new Porcupine(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))));
                                AddEntity(tempP);
                            }
                            break;
                        }
                    case "SNAKE":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                Snake tempS = new Snake(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))));
                                AddEntity(tempS);
                            }
                            break;
                        }
                    case "RABBIT":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                Rabbit tempR = new Rabbit(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))));
                                AddEntity(tempR);
                            }
                            break;
                        }
                    case "FOX":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                Fox tempF = new Fox(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))));
                                AddEntity(tempF);
                            }
                            break;
                        }
                    case "BUTTON":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                Button tempBtn = new Button(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))), r.GetString(6));
                                AddEntity(tempBtn);
                            }
                            break;
                        }
                    case "DOOR":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                bool tempOpenBool;
                                if (r.GetInt(6) == 0) tempOpenBool = false;
                                else tempOpenBool = true;

                                Door tempDoor = new Door(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))), tempOpenBool, (Door.OpenType)r.GetInt(7), r.GetInt(8), (Direction)r.GetInt(9), r.GetInt(10));
                                AddEntity(tempDoor);
                            }
                            break;
                        }
                    case "INTERPICKUPITEM":
                        {
                            if (r.GetInt(4) <= NumPlayers && NumPlayers <= r.GetInt(5))
                            {
                                InterPickupItem tempItem = new InterPickupItem(r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(2), r.GetFloat(3))), r.GetString(6));
                                AddEntity(tempItem);
                            }
                            break;
                        }
                    case "SCENERY":
                        {
                            // Scenery has its fields in a different order from the other types:
                            // name at 2, the other string at 1, and coordinates at 3 and 4.
                            Scenery tempScen = new Scenery(r.GetString(2), r.GetString(1), Entity.TileToScreen(new Vector2(r.GetFloat(3), r.GetFloat(4))));
                            AddEntity(tempScen);
                            break;
                        }
                }
            } while (r.MoveNext()); //Prime the reader to go to the next script
        }
        #endregion

        //Deal with the damage that characters do to each other
        private void DoCollision()
        {
            for (int i = 0; i < 4; i++) //For every PlayerCharacter
            {

                if (playerCharacters[i] != null)
                {
                    for (int j = 0; j < 4; j++) //Check every OTHER PlayerCharacter
                    {
                        if (j != i && playerCharacters[j] != null)
                        {
                            CollisionManager.CollisionCheck(playerCharacters[i], playerCharacters[j], true);
                        }
                    }
                    // Each player is checked against every other player in both orders, then
                    // against all entities. The entity-to-entity pass comes last.
                    CollisionManager.CollisionCheck(playerCharacters[i], entityList, true);
                }
            }

            CollisionManager.CollisionCheck(entityList, true);
        }

        #region Combat Text
        /// <summary>
        /// Says to create a CombatTextInstance to represent this damage number.  The type of source, as well
        /// as the type of damage, determine the color of the font.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="damageType"></param>
        /// <param name="text"></param>
        /// <param name="startPosition"></param>
        public void AddCombatText(Entity source, DamageType damageType, String text, Vector2 startPosition)
        {
            if (source is PlayerCharacter || source is Enemy)
            {
                // Damage text from entities lasts 2 seconds. The arbitrary text below lasts 0.5.
                // Sources that are neither a player nor an enemy produce no text.
                CombatTextInstance temp = new CombatTextInstance(text, startPosition, 2.0f);
                if(damageType == DamageType.Magical)
                {
                    temp.FontColor = Color.Gold;
                }
                else if(damageType == DamageType.Healing)
                {
                    temp.FontColor = Color.ForestGreen;
                }
                else
                {
                    if (source is PlayerCharacter)
                    {
                        temp.FontColor = Color.Red;
                    }
                    else if (source is Enemy)
                    {
                        temp.FontColor = Color.White;
                    }
                }
                myCTM.AddText(temp);
            }
        }

        /// <summary>
        /// Adds arbitary combat text
        /// </summary>
        /// <param name="fontColor"></param>
        /// <param name="text"></param>
        /// <param name="startPosition"></param>
        public void AddCombatText(Color fontColor, String text, Vector2 startPosition)
        {
            CombatTextInstance temp = new CombatTextInstance(text, startPosition, 0.5f);
            temp.FontColor = fontColor;
            myCTM.AddText(temp);
        }

        /// <summary>
        /// Gets all Entities out of list of certain Type and returns a new Linked list with them
        /// process should then be done with each item returned
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public LinkedList<Entity> GetAllByType(Type t)
        {
            LinkedList<Entity> myNewEntityList = new LinkedList<Entity>();
            foreach (Entity e in entityList)
            {
                if(t.IsInstanceOfType(e))
                {
                    myNewEntityList.AddLast(e);
                }
            }
            return myNewEntityList;
        }
        #endregion
    }
}
