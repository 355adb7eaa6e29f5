using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using SSH;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>
    /// One Game1 for all the game's tests (its sprites and sounds are static), run frame by frame
    /// under the X display that test.sh provides; keys are pressed through MonoGame's keyboard
    /// state, which fakes pad one as in the game.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly Game1 Game;
        readonly List<Keys> keys;

        public GameFixture()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            Game = new Game1();
            Game.RunOneFrame();
            keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        public GameStateManager GSM { get { return Game.Components.OfType<GameStateManager>().Single(); } }

        public GameState Top { get { return GSM.TopState; } }

        // MonoGame runs the graphics work of the loading thread on the game's thread in its own
        // run loop; frame by frame it is run here.
        static readonly MethodInfo runQueuedGraphics = typeof(Microsoft.Xna.Framework.Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
                runQueuedGraphics.Invoke(null, null);
            }
        }

        /// <summary>Holds the key for two frames and lets it go for two.</summary>
        public void Press(params Keys[] sequence)
        {
            foreach (Keys key in sequence)
            {
                keys.Add(key);
                Frames(2);
                keys.Remove(key);
                Frames(2);
            }
        }

        public void Hold(Keys key, int frames)
        {
            keys.Add(key);
            Frames(frames);
            keys.Remove(key);
            Frames(1);
        }

        /// <summary>Empties the state stack and starts from the given state, as the game pushes it.</summary>
        public T Start<T>(T state) where T : GameState
        {
            while (GSM.TopState != null) GSM.RemoveTopState();
            GSM.AddState(state, true);
            Frames(1);
            return state;
        }

        public bool Until(Func<bool> done, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end) Frames(1);
            return done();
        }

        public static object Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (f != null) return f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
