using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Cyvolor.Screens;
using Xunit;

// One Game at a time: MonoGame keeps one window and one input state per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyvolor.Tests
{
    /// <summary>
    /// Runs Game1 as Program does, one frame at a time, under the display that the test run has (Xvfb in CI).
    /// Keys are pressed through MonoGame's own keyboard state.
    /// </summary>
    sealed class GameHarness : IDisposable
    {
        public readonly Game1 Game = new Game1();

        public GameHarness()
        {
            Hold();
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>Holds the keys for one frame, then releases them for one frame.</summary>
        public void Press(params Keys[] keys)
        {
            Hold(keys);
            Frames(1);
            Hold();
            Frames(1);
        }

        public static void Hold(params Keys[] keys)
        {
            var list = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            list.Clear();
            list.AddRange(keys);
        }

        public List<Screen> Screens => Field<List<Screen>>(Game, "screens");

        public Screen Top => Screens.Last();

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public void Dispose()
        {
            Hold();
            Game.Dispose();
        }
    }
}
