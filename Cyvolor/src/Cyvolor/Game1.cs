/*
 * Runs the game loop around a list of screens, which Update and Draw walk from first to last, so
 * later screens draw on top. Screens ask for changes through their closeScreen, addScreen and quit
 * events, which this class subscribes to. Those requests only fill the closeScreens and addScreens
 * queues, and Update applies the queues after every screen has updated, so the list does not
 * change while it is being walked. Lower screens are hidden or paused through their canUpdate and
 * canDraw flags.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Cyvolor.Screens;
#endregion

namespace Cyvolor {
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        SpriteFont font;

        /// <summary>
        /// Live screens in drawing order, index 0 at the bottom.
        /// </summary>
        List<Screen> screens;
        /// <summary>
        /// Screens queued for removal; they stay in screens, at unchanged indices, until the end of
        /// the current Update.
        /// </summary>
        List<Screen> closeScreens;
        /// <summary>
        /// Screens queued for adding; they are appended after removals, so they first update on the
        /// next frame.
        /// </summary>
        List<Screen> addScreens;

        public Game1() {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            screens = new List<Screen>();
            closeScreens = new List<Screen>();
            addScreens = new List<Screen>();
        }

        protected override void Initialize() {
            IsMouseVisible = true;
            Window.Title = "Cyvolor2D";
            // The background is queued first so the menu lands above it; SwitchAction.None matches
            // no case in addScreen, so no existing screen is touched.
            addScreen(null, new StarBackground(Content, graphics), Screen.SwitchAction.None);
            addScreen(null, new MainMenu(Content, graphics), Screen.SwitchAction.None);
            base.Initialize();
        }

        protected override void LoadContent() {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("SpriteFont1");
        }

        protected override void UnloadContent() {
        }

        protected override void Update(GameTime gameTime) {
            if (IsActive) {

                foreach(Screen screen in screens) {
                    // addScreen can clear this flag during the loop, so screens later in the list
                    // may skip this frame.
                    if (screen.canUpdate) {
                        screen.update(gameTime);
                    }
                }

                // Remove closing screens
                foreach (Screen removeScreen in closeScreens) {
                    // Removal runs before adding, so a screen that closes itself and opens a
                    // replacement leaves the new one at the top.
                    screens.Remove(removeScreen);
                }
                closeScreens.Clear();

                // Add new screens
                foreach(Screen newScreen in addScreens) {
                    screens.Add(newScreen);
                }
                addScreens.Clear();
                base.Update(gameTime);
            }
        }

        protected override void Draw(GameTime gameTime) {
            if (IsActive) {
                GraphicsDevice.Clear(Color.Black);

                // The list is empty if, for example, Draw runs before the first Update has moved
                // in the screens queued by Initialize.
                if (screens.Count > 0) {
                    foreach (Screen screen in screens) {
                        if (screen.canDraw) {
                            screen.draw(gameTime, spriteBatch);
                        }
                    }
                } else {
                    spriteBatch.Begin();
                    spriteBatch.DrawString(font, "No active screens found.", Vector2.Zero, Color.Red);
                    spriteBatch.End();
                }
                base.Draw(gameTime);
            }
        }

        /// <summary>
        /// Detaches this class's handlers and queues the screen. With deleteBelow above zero it
        /// recurses onto the next screen down; only the lowest closed screen runs the unhide loop.
        /// Example: closing index 3 with (1, 2) queues 3 and 2, then shows 1 and 0. Indices still
        /// hold because nothing is removed yet; the screen must be in the list with enough screens
        /// below it.
        /// </summary>
        private void closeScreen(Screen screen, int deleteBelow, int unhideBelow) {
            if (screens.Contains(screen)) {
                screen.closeScreen -= new closeScreenHandler(closeScreen);
                screen.addScreen -= new newScreenHandler(addScreen);
                screen.quit -= new quitHandler(quit);
                
                closeScreens.Add(screen);
            }

            // Check for more screens to close
            if (deleteBelow > 0) {
                closeScreen(screens[screens.IndexOf(screen) - 1], deleteBelow-1, unhideBelow);
            }
            else if (unhideBelow > 0) {
                while(unhideBelow > 0) {
                    screens[screens.IndexOf(screen) - unhideBelow].canUpdate = true;
                    screens[screens.IndexOf(screen) - unhideBelow].canDraw = true;
                    unhideBelow--;
                }
            }
        }

        /// <summary>
        /// The action first changes existing screens: Delete cases queue them for removal, Hide
        /// cases clear both flags, Pause cases clear only canUpdate. All variants cover every
        /// screen in the list but not ones still queued; Previous variants cover only parentScreen.
        /// Then the new screen is wired up and queued.
        /// </summary>
        private void addScreen(Screen parentScreen, Screen newScreen, Screen.SwitchAction action) {
            switch (action) {
                case Screen.SwitchAction.DeleteAll:
                    foreach(Screen screen in screens) {
                        closeScreens.Add(screen);
                    }
                    break;

                case Screen.SwitchAction.DeletePrevious:
                    if (screens.Contains(parentScreen)) {
                        closeScreens.Add(parentScreen);
                    }
                    break;

                case Screen.SwitchAction.HideAll:
                    foreach(Screen screen in screens) {
                        screen.canUpdate = false;
                        screen.canDraw = false;
                    }
                    break;

                case Screen.SwitchAction.HidePrevious:
                    if (screens.Contains(parentScreen)) {
                        parentScreen.canUpdate = false;
                        parentScreen.canDraw = false;
                    }
                    break;

                case Screen.SwitchAction.PauseAll:
                    foreach (Screen screen in screens) {
                        screen.canUpdate = false;
                    }
                    break;

                case Screen.SwitchAction.PausePrevious:
                    if (screens.Contains(parentScreen)) {
                        parentScreen.canUpdate = false;
                    }
                    break;
            }
            newScreen.closeScreen += new closeScreenHandler(closeScreen);
            newScreen.addScreen += new newScreenHandler(addScreen);
            newScreen.quit += new quitHandler(quit);
            addScreens.Add(newScreen);
        }

        private void quit() {
            Exit();
        }
    }
}
