/*
 * Checks that experience values saved under one gamertag load back unchanged and that an unsaved
 * gamertag loads as null. A storage device is started, updated once and confirmed through
 * HasDevice before any save is attempted.
 */
using System;
using System.IO;
using SSH;
using Xunit;

namespace Game.Tests
{
    public class StorageTests
    {
        [Fact]
        public void PlayerDataIsSavedAndLoadedBackUnderItsGamertag()
        {
            // Points XDG_DATA_HOME at a new, unique temp folder before the first storage call, so
            // every run starts without earlier files.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "ssh-save-" + Guid.NewGuid().ToString("N")));
            StorageManager.StartSetDevice();
            // StartSetDevice only begins the selection; the single Update call with a null
            // argument is expected to complete it, which the HasDevice check confirms.
            StorageManager.Update(null);
            Assert.True(StorageManager.HasDevice);

            Assert.True(StorageManager.SavePlayerData(new PlayerData("tester", 10, 20, 30, 40)));
            PlayerData? loaded = StorageManager.LoadPlayerData("tester");
            Assert.True(loaded.HasValue);
            Assert.Equal(new[] { 10, 20, 30, 40 }, new[] { loaded.Value.beekeeperXp, loaded.Value.lumberjackXp, loaded.Value.oncologistXp, loaded.Value.scubadiverXp });
            // A gamertag with nothing saved gives null rather than throwing.
            Assert.Null(StorageManager.LoadPlayerData("nobody"));
        }
    }
}
