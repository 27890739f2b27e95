using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Cyvolor.Screens;
using Xunit;

// One Game at a time: MonoGame keeps one window and one input state per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyvolor.Tests
{
    /// <summary>
    /// Runs Game1 as Program does, one frame at a time, under the display that the test run has (Xvfb in CI).
    /// Keys are pressed through MonoGame's own keyboard state; the mouse is moved and clicked on the X display,
    /// from which MonoGame reads it through SDL.
    /// </summary>
    sealed class GameHarness : IDisposable
    {
        /// <summary>
        /// XTest injects pointer events into the X display the process runs under, so these calls
        /// work only on Linux with an X server such as Xvfb.
        /// </summary>
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, bool discard);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, ulong delay);

        /// <summary>
        /// A zero name opens the display named by the DISPLAY environment variable. It is opened
        /// once per process and shared by every harness.
        /// </summary>
        static readonly IntPtr display = XOpenDisplay(IntPtr.Zero);

        public readonly Game1 Game = new Game1();

        public GameHarness()
        {
            // Keyboard state is static and survives from the previous test, so keys are released
            // before the first frame.
            Hold();
            // Without a fixed time step, each RunOneFrame runs one update without waiting on the
            // clock, so frame counts in the tests do not depend on wall time.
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
            // Overwrites MonoGame's private static key list, which the game's keyboard reads each
            // frame. An empty call releases every key. This breaks if the field is renamed.
            var list = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            list.Clear();
            list.AddRange(keys);
        }

        /// <summary>Moves the pointer to (x, y) in the window and holds or releases the left button.</summary>
        public void Mouse(int x, int y, bool pressed)
        {
            Rectangle bounds = Game.Window.ClientBounds;
            // ClientBounds gives the window's place on the screen, and XTest moves the pointer in
            // screen coordinates. A screen of -1 keeps the pointer's current screen.
            XTestFakeMotionEvent(display, -1, bounds.X + x, bounds.Y + y, 0);
            // Button 1 is the left button.
            XTestFakeButtonEvent(display, 1, pressed, 0);
            // Flushes the faked events to the server before SDL reads them.
            XSync(display, false);
            // SDL refreshes its mouse state when it reads the display's events, as the game loop does each frame.
            object platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(platform, null);
        }

        public void Click(int x, int y)
        {
            // The press and the release each get their own frame, so the game sees both edges.
            Mouse(x, y, true);
            Frames(1);
            Mouse(x, y, false);
            Frames(1);
        }

        /// <summary>Chooses New Game on the main menu and returns the game screen.</summary>
        public GameScreen NewGame()
        {
            // The main menu opens with its first option, New Game, highlighted.
            Press(Keys.Enter);
            return (GameScreen)Top;
        }

        public GraphicsDeviceManager Graphics => Field<GraphicsDeviceManager>(Game, "graphics");

        public List<Screen> Screens => Field<List<Screen>>(Game, "screens");

        /// <summary>
        /// The last screen in the list is the one on top. This throws on an empty list.
        /// </summary>
        public Screen Top => Screens.Last();

        /// <summary>
        /// Only non-public instance fields are found. A wrong name makes GetField return null and
        /// the call throw, and a wrong T fails the cast.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public void Dispose()
        {
            // Releases keys so the static key list does not carry into the next test.
            Hold();
            Game.Dispose();
        }
    }
}
