using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace SSH {
    /// <summary>
    /// A serializable data structure containing a player's (GamerTag)'s data.
    /// </summary>
    [Serializable]
    public struct PlayerData {
        /// <summary>
        /// Used as the file name (Name + ".sav"), so it must be valid in a path.
        /// </summary>
        public string Name;
        public int beekeeperXp;
        public int lumberjackXp;
        public int oncologistXp;
        public int scubadiverXp;

        /// <summary>
        /// A new player starts with zero experience in all four classes.
        /// </summary>
        public PlayerData(string Name)
            : this(Name, 0, 0, 0, 0) {
        }

        public PlayerData(string Name, int beekeeperXp, int lumberjackXp, int oncologistXp, int scubadiverXp) {
            this.Name = Name;
            this.beekeeperXp = beekeeperXp;
            this.lumberjackXp = lumberjackXp;
            this.oncologistXp = oncologistXp;
            this.scubadiverXp = scubadiverXp;
        } 
    }
    /// <summary>
    /// Provides methods to interface with the storage device(s) available for this game.
    /// </summary>
    public static class StorageManager {
        /// <summary>
        /// The result of choosing a storage device
        /// </summary>
        private static IAsyncResult result = null;
        /// <summary>
        /// The current storage device
        /// </summary>
        private static StorageDevice device = null;
        /// <summary>
        /// Whether we have a storage device chosen
        /// </summary>
        private static bool hasDevice = false;

        /// <summary>
        /// Whether we have a storage device chosen
        /// </summary>
        public static bool HasDevice {
            get { return hasDevice; }
        } 

        /// <summary>
        /// Starts the asychronous choosing of a storage device.
        /// </summary>
        public static void StartSetDevice() {
           // Only starts the selector. Update must run each frame to collect the device when it
           // finishes.
           result = Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null);
        }
        /// <summary>
        /// Saves a PlayerData to the container the manager is working with
        /// </summary>
        /// <param name="data">The PlayerData</param>
        /// <returns>True if saving was successful; otherwise, false</returns>
        public static bool SavePlayerData(PlayerData data) {
            // Saving fails quietly until Update has received a device.
            if (hasDevice) {
                try {
                    // The container and the file are closed on every path, a failed write too.
                    using (StorageContainer myContainer = device.OpenContainer("SshPlayerData")) {
                        string fullPath = Path.Combine(myContainer.Path, data.Name + ".sav");
                        // FileMode.Create overwrites any earlier save for the same name.
                        using (FileStream fs = File.Open(fullPath, FileMode.Create)) {
                            XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
                            serializer.Serialize(fs, data);
                        }
                    }
                    return true;
                }
                catch{
                    return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Returns player data of the specified gamertag. Will be null if unsuccessful.
        /// </summary>
        /// <param name="gamerTag">The gamertag to look for</param>
        /// <returns>PlayerData if successfully retrieved; otherwise null.</returns>
        public static PlayerData? LoadPlayerData(string gamerTag) {
            if (hasDevice) {
                try {
                    // The container and the file are closed on every path, a missing or bad file too.
                    using (StorageContainer myContainer = device.OpenContainer("SshPlayerData")) {
                        string fullPath = Path.Combine(myContainer.Path, gamerTag + ".sav");
                        // Opening a file that does not exist throws, so a player with no save gets
                        // null.
                        using (FileStream fs = File.Open(fullPath, FileMode.Open, FileAccess.Read)) {
                            XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
                            object o = serializer.Deserialize(fs);
                            PlayerData loadedData = (PlayerData)o;
                            return loadedData;
                        }
                    }
                }
                catch {
                    // Any failure, including a missing file or bad XML, gives null; callers cannot
                    // tell these cases apart.
                    return null;
                }
            }
            else
                return null;
        }
        /// <summary>
        /// Updates the StorageDevice.
        /// </summary>
        /// <param name="gameTime"></param>
        public static void Update(GameTime gameTime) {
            if (result != null) {
                // Each selector result is read once. A device is chosen only when the selector
                // returns one; if the user cancels, StartSetDevice can ask again.
                if (result.IsCompleted && !hasDevice) {
                    device = Guide.EndShowStorageDeviceSelector(result);
                    hasDevice = device != null;
                    result = null;
                }
            }
        }
    }
}
