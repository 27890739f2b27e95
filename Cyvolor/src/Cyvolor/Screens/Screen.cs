using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvolor.Screens
{
    /// <summary>
    /// Base for stacked screens. Screens never change the stack themselves; they raise these events
    /// and the subscriber acts on them.
    /// </summary>
    public abstract class Screen
    {
        public enum SwitchAction { None, PausePrevious, PauseAll, HidePrevious, HideAll, DeletePrevious, DeleteAll };

        /// <summary>
        /// Flags the owner can clear to stop this screen being updated or drawn.
        /// </summary>
        public bool canUpdate = true;
        public bool canDraw = true;

        /// <summary>
        /// Updates the screen
        /// </summary>
        public abstract void update(GameTime gameTime);
        /// <summary>
        /// Draws the screen
        /// </summary>
        public abstract void draw(GameTime gameTime, SpriteBatch spriteBatch);
        public event closeScreenHandler closeScreen;
        public event newScreenHandler addScreen;
        public event quitHandler quit;


        /// <summary>
        /// Signals to close this screen and its subscreens
        /// </summary>
        protected virtual void onCloseScreen(Screen sender)
        {
            // A handler must be attached before this runs. Raising an event with no subscribers
            // throws NullReferenceException.
            closeScreen(sender, 0, 1);
        }
        /// <summary>
        /// Signals to close this screen and its subscreens
        /// </summary>
        /// <param name="deleteBelow">Delete this many screens below or -1 for all</param>
        protected virtual void onCloseScreen(Screen sender, int deleteBelow)
        {
            closeScreen(sender, deleteBelow, 1);
        }
        /// <summary>
        /// Signals to close this screen and its subscreens
        /// </summary>
        /// <param name="deleteBelow">Delete this many screens below or -1 for all</param>
        /// <param name="unhideBelow">Make this number of screens below to no longer be hidden</param>
        protected virtual void onCloseScreen(Screen sender, int deleteBelow, int unhideBelow)
        {
            closeScreen(sender, deleteBelow, unhideBelow);
        }
        /// <summary>
        /// action tells the handler what to do with the screens under newScreen: pause, hide or
        /// delete either the previous one or all.
        /// </summary>
        protected virtual void onNewScreen(Screen sender, Screen newScreen, SwitchAction action)
        {
            addScreen(sender, newScreen, action);
        }
        /// <summary>
        /// Quits the game
        /// </summary>
        protected virtual void onQuit()
        {
            quit();
        }
    }
}
