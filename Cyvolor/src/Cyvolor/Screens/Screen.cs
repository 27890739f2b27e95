using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvolor.Screens
{
    public abstract class Screen
    {
        public enum SwitchAction { None, PausePrevious, PauseAll, HidePrevious, HideAll, DeletePrevious, DeleteAll };

        public bool canUpdate = true;
        public bool canDraw = true;

        public abstract void update(GameTime gameTime); /// <summary>
        /// Updates the screen
        /// </summary>
        public abstract void draw(GameTime gameTime, SpriteBatch spriteBatch); /// <summary>
        /// Draws the screen
        /// </summary>
        public event closeScreenHandler closeScreen;
        public event newScreenHandler addScreen;
        public event quitHandler quit;


        protected virtual void onCloseScreen(Screen sender) /// <summary>
        /// Signals to close this screen and its subscreens
        /// </summary>
        {
            closeScreen(sender, 0, 1);
        }
        protected virtual void onCloseScreen(Screen sender, int deleteBelow) /// <summary>
        /// Signals to close this screen and its subscreens
        /// </summary>
        /// <param name="deleteBelow">Delete this many screens below or -1 for all</param>
        {
            closeScreen(sender, deleteBelow, 1);
        }
        protected virtual void onCloseScreen(Screen sender, int deleteBelow, int unhideBelow) /// <summary>
        /// Signals to close this screen and its subscreens
        /// </summary>
        /// <param name="deleteBelow">Delete this many screens below or -1 for all</param>
        /// <param name="unhideBelow">Make this number of screens below to no longer be hidden</param>
        {
            closeScreen(sender, deleteBelow, unhideBelow);
        }
        protected virtual void onNewScreen(Screen sender, Screen newScreen, SwitchAction action)
        {
            addScreen(sender, newScreen, action);
        }
        protected virtual void onQuit() /// <summary>
        /// Quits the game
        /// </summary>
        {
            quit();
        }
    }
}
