/*
 * Runs a play session with up to four player slots. It builds the dungeon, HUD and entity manager,
 * then each frame it changes rooms, pauses, ends the level or respawns players. The constructor
 * only stores each slot's class and position. Every entry point calls LoadContent before
 * Initialize, and LoadThenInit reports its progress through MyLoadingState. On any room change,
 * the entity manager's scripts are saved into the dungeon, both sides move, and the new room's
 * scripts are imported back. Respawning spends a shared life count and needs the dead player's
 * class skull.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    class PlayGame : GameState
    {
        /// <summary>
        /// The cue is recreated and played again in Update whenever it is null or has stopped, so
        /// the track repeats.
        /// </summary>
        Cue backgroundMusic;
        LoadState myLoadingState;

        public LoadState MyLoadingState
        {
            get { return myLoadingState; }
        }

        /// <summary>
        /// Only LoadThenInit changes this state; loading through the constructor leaves it at
        /// NotStarted.
        /// </summary>
        public enum LoadState
        {
            NotStarted,
            IsLoading,
            IsInitializing,
            Finished
        };

        /// <summary>
        /// This script is handed to the Dungeon constructor in Initialize.
        /// </summary>
        String dungeonScript;

        Dungeon dungeon;
        TotalHud hud1;
        EntityManager entityManager;
        PlayerCharacter[] players;

        /// <summary>
        /// Marks the slots that had a player when the session began; only these slots may respawn
        /// later.
        /// </summary>
        bool[] startedGame;

        /// <summary>
        /// Indexed by slot 0 to 3; a slot is filled only when both its class and its position are
        /// non-null.
        /// </summary>
        PlayerClass?[] playerClasses = new PlayerClass?[4];
        Vector2?[] playerPositions = new Vector2?[4];

        /// <summary>
        /// When initializeImmediately is false, nothing is loaded or built, and the caller must run
        /// LoadThenInit before Update or Draw use the dungeon and entities.
        /// </summary>
        public PlayGame(Game game, bool initializeImmediately, String dungeonScript, PlayerClass? playerOneClass,
            Vector2? playerOnePosition, PlayerClass? playerTwoClass, Vector2? playerTwoPosition,
            PlayerClass? playerThreeClass, Vector2? playerThreePosition, PlayerClass? playerFourClass,
            Vector2? playerFourPosition)
            : base(game)
        {
            myLoadingState = LoadState.NotStarted;
            this.dungeonScript = dungeonScript;
            playerClasses[0] = playerOneClass;
            playerPositions[0] = playerOnePosition;
            playerClasses[1] = playerTwoClass;
            playerPositions[1] = playerTwoPosition;
            playerClasses[2] = playerThreeClass;
            playerPositions[2] = playerThreePosition;
            playerClasses[3] = playerFourClass;
            playerPositions[3] = playerFourPosition;

            if (initializeImmediately)
            {
                LoadContent();
                Initialize();
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            //Setup Dungeon FIRST
            dungeon = new Dungeon(dungeonScript);
            
            //Setup Hud
            hud1 = new TotalHud();

            //Setup Players
            players = new PlayerCharacter[4];
            startedGame = new bool[4];
            for (int i = 0; i < players.Length; i++)
            {
                // A slot that has a class but no position, or a position but no class, is left
                // empty.
                if (playerClasses[i] != null && playerPositions[i] != null)
                {
                    players[i] = PlayerCharacter.MakePlayerCharacter(Game, playerClasses[i].Value, "");
                    players[i].MyClass = playerClasses[i].Value;
                    // Slot index i gives the name P followed by i + 1, so slot 2 becomes P3.
                    players[i].ChangeName("P" + (i + 1));
                    startedGame[i] = true;
                    players[i].SetMapCoords(playerPositions[i].Value);

                    // The HUD position comes from the entry in hud1.PlayerHudLoc with the same
                    // index.
                    PlayerHud thisPlayersHud = new PlayerHud(hud1.PlayerHudLoc[i], players[i]);
                    hud1.SetPlayerHudInput(thisPlayersHud, i);
                }
                else
                {
                    players[i] = null;
                    startedGame[i] = false;
                }
            }


            // Empty slots are passed in as null.
            entityManager = new EntityManager(players[0], players[1], players[2], players[3]);


            // Loads the starting room's scripts into the entity manager.
            entityManager.ImportScripts(dungeon.ExportScripts());
        }

        public override void LoadContent()
        {
            PlayerCharacter.LoadPlayerSprites();
            Attack.LoadAttackSprites();
            Reticule.LoadSprites();
            TotalHud.LoadSprites();
            PlayerHud.LoadSprites();
            Enemy.LoadSprites();
            Bear.LoadSprites();
            MaybeBadger.LoadSprites();
            Snake.LoadSprites();
            Wolf.LoadSprites();
            Porcupine.LoadSprites();
            Fox.LoadSprites();
            Button.LoadSprites();
            InterPickupItem.LoadSprites();
            Scenery.LoadSprites();
        }

        public void LoadThenInit()
        {
            // Each state is set before its step runs, so an observer sees IsLoading during
            // LoadContent and IsInitializing during Initialize.
            myLoadingState = LoadState.IsLoading;
            LoadContent();
            myLoadingState = LoadState.IsInitializing;
            Initialize();
            myLoadingState = LoadState.Finished;
        }

        public override void Update(GameTime gameTime)
        {
            if (backgroundMusic == null || backgroundMusic.IsStopped)
            {
                backgroundMusic = AudioManager.GetCue("meadowBackground");
                backgroundMusic.Play();
            }
            //Take care of moving dungeon

            if (input.KeyboardHandler.WasKeyPressed(Keys.Left) && dungeon.canMoveInDirection(Direction.Left))
            {
                // The arrow keys move one room at a time. Current entity scripts must be saved
                // into the dungeon before it moves, and the new room's scripts are read only after
                // both sides have moved.
                dungeon.ImportScripts(entityManager.ExportScripts());
                dungeon.moveInDirection(Direction.Left);
                entityManager.MoveInDirection(Direction.Left);
                entityManager.ImportScripts(dungeon.ExportScripts());
            }
            else if (input.KeyboardHandler.WasKeyPressed(Keys.Right) && dungeon.canMoveInDirection(Direction.Right))
            {
                dungeon.ImportScripts(entityManager.ExportScripts());
                dungeon.moveInDirection(Direction.Right);
                entityManager.MoveInDirection(Direction.Right);
                entityManager.ImportScripts(dungeon.ExportScripts());
            }
            else if (input.KeyboardHandler.WasKeyPressed(Keys.Up) && dungeon.canMoveInDirection(Direction.Up))
            {
                dungeon.ImportScripts(entityManager.ExportScripts());
                dungeon.moveInDirection(Direction.Up);
                entityManager.MoveInDirection(Direction.Up);
                entityManager.ImportScripts(dungeon.ExportScripts());
            }
            else if (input.KeyboardHandler.WasKeyPressed(Keys.Down) && dungeon.canMoveInDirection(Direction.Down))
            {
                dungeon.ImportScripts(entityManager.ExportScripts());
                dungeon.moveInDirection(Direction.Down);
                entityManager.MoveInDirection(Direction.Down);
                entityManager.ImportScripts(dungeon.ExportScripts());
            }

            //Pause if a player hits start
            PlayerIndex escPlayer;
            // Start on any pad opens Pause, but only if that pad's player is alive. Pause receives
            // all four player slots and the dungeon.
            if (input.ButtonHandler.WasButtonPressed(null, Buttons.Start, out escPlayer)) 
            {
                if (entityManager.GetPlayer(escPlayer) != null)
                {
                    MyGSM.AddState(new Pause(Game, entityManager.GetPlayer((int)PlayerIndex.One),
                                                      entityManager.GetPlayer((int)PlayerIndex.Two),
                                                      entityManager.GetPlayer((int)PlayerIndex.Three),
                                                      entityManager.GetPlayer((int)PlayerIndex.Four),
                                                      dungeon), true);
                }
                
            }
            

            // ProceedThisWay and LevelOver are read only after this update.
            entityManager.Update(gameTime);

            // The && operator binds tighter than ||, so each line pairs one direction with its own
            // canMoveInDirection check; Center and the diagonals never cause a move.
            if (entityManager.ProceedThisWay == Direction.Up && dungeon.canMoveInDirection(Direction.Up) ||
                entityManager.ProceedThisWay == Direction.Right && dungeon.canMoveInDirection(Direction.Right) ||
                entityManager.ProceedThisWay == Direction.Left && dungeon.canMoveInDirection(Direction.Left) ||
                entityManager.ProceedThisWay == Direction.Down && dungeon.canMoveInDirection(Direction.Down))
            {
                dungeon.ImportScripts(entityManager.ExportScripts());
                dungeon.moveInDirection(entityManager.ProceedThisWay);
                entityManager.MoveInDirection(entityManager.ProceedThisWay);
                entityManager.ImportScripts(dungeon.ExportScripts());
            }

            hud1.Update(entityManager.GetPlayers(), gameTime);
            // The level-end check comes first, so if both conditions hold on the same frame, the
            // win screen is shown.
            if (entityManager.LevelOver == true)
            {
                entityManager.ExportScripts();
                StopMusic();
                AudioManager.StopAllSounds();
                myGSM.ReplaceTopStateWith(new WinScreen(Game), true);
            }
            else if (entityManager.NumLives == 0 && entityManager.GetPlayer(0) == null && entityManager.GetPlayer(1) == null &&
                entityManager.GetPlayer(2) == null && entityManager.GetPlayer(3) == null)
            {
                // Reached only when no lives remain and all four slots are empty. The top state is
                // removed, then the new top is replaced with the game-over screen.
                StopMusic();
                AudioManager.StopAllSounds();
                myGSM.RemoveTopState();
                myGSM.ReplaceTopStateWith(new GameOverScreen(Game), true);            
                //All players are dead and there are no more lives left
            }

            // PlayerIndex.Four is 3, so the loop covers slots 0 to 3.
            for (int i = 0; i < (int)PlayerIndex.Four + 1; i++)
            {
                // An empty slot respawns when its own pad presses Start, the slot was in the game
                // at the start, and a life remains. players[i] still holds the original character,
                // which supplies the class and the name.
                if (entityManager.GetPlayer(i) == null &&
                    input.ButtonHandler.WasButtonPressed((PlayerIndex)i, Buttons.Start) && startedGame[i] && entityManager.NumLives > 0)
                {
                    PlayerCharacter newGuy = 
                        PlayerCharacter.MakePlayerCharacter(Game, players[i].MyClass, players[i].Name);
                    PickupItem whatDoINeed = PickupItem.BkSkull;
                    Vector2 whereIWantToBe = Vector2.Zero;
                    // Each class needs its own skull, for example a Lumberjack needs LjSkull.
                    switch (players[i].MyClass)
                    {
                    case PlayerClass.Beekeeper:
                        whatDoINeed = PickupItem.BkSkull;
                        break;
                    case PlayerClass.Lumberjack:
                        whatDoINeed = PickupItem.LjSkull;
                        break;
                    case PlayerClass.Oncologist:
                        whatDoINeed = PickupItem.OnSkull;
                        break;
                    case PlayerClass.Scubadiver:
                        whatDoINeed = PickupItem.SdSkull;
                        break;
                    }

                    // For each matching skull on the floor, the item is removed, the new character
                    // is placed at its location and added, and a life is spent.
                    foreach (InterPickupItem item in entityManager.GetAllByType(typeof(InterPickupItem)))
                    {
                        if (item.ItemType == whatDoINeed)
                        {
                            whereIWantToBe = item.Location;
                            entityManager.QueueRemoval(item);
                            newGuy.Location = whereIWantToBe;
                            entityManager.AddEntity(newGuy, (PlayerIndex)i);
                            entityManager.NumLives--;
                            TotalHud.drawLives = true;
                        }
                    }

                    // For each living player holding the skull, the held item is cleared and the
                    // new character appears 50 units to its left. A carrier at (300, 200) gives a
                    // spawn at (250, 200).
                    PlayerCharacter[] allOtherPlayers = entityManager.GetPlayers();
                    for (int j = 0; j < allOtherPlayers.Length; j++)
                    {
                        PlayerCharacter ath = allOtherPlayers[j];
                        if (ath != null)
                        {
                            if (ath.HeldItem == whatDoINeed)
                            {
                                ath.HeldItem = PickupItem.None;
                                whereIWantToBe = ath.Location +
                                    new Vector2(-50, 0);
                                newGuy.Location = whereIWantToBe;
                                entityManager.AddEntity(newGuy, (PlayerIndex)i);
                                entityManager.NumLives--;
                            }
                        }
                    }
            
                }            
            }

        }

        public override void Draw(GameTime gameTime)
        {
            // The dungeon, entities and HUD are drawn in that order inside one SpriteManager Begin
            // and End pair.
            SpriteManager.Begin();
            dungeon.Draw();
            entityManager.Draw();
            hud1.Draw();
            SpriteManager.End();
        }

        public void StopMusic()
        {
            // Does nothing if no cue exists or it has already stopped; otherwise the cue stops
            // immediately.
            if (backgroundMusic != null && !backgroundMusic.IsStopped) backgroundMusic.Stop(AudioStopOptions.Immediate);                  
        }

    }
}
