/*
 * Event signatures matching Game1's closeScreen, addScreen and quit methods, through which screens
 * ask for changes to the screen list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvolor.Screens {
    public delegate void closeScreenHandler(Screen sender, int deleteBelow, int unhideBelow);
    public delegate void newScreenHandler(Screen sender, Screen newScreen, Screen.SwitchAction action);
    public delegate void quitHandler();
}
