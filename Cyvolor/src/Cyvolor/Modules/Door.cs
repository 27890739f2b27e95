/*
 * Runs a door part's open/closed cycle. interact toggles the door through the part's opening or
 * closing transition, and update closes an opened door automatically after a countdown.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FileTypes;

namespace Cyvolor.Modules
{
    class Door : Module
    {
        /// <summary>
        /// -1 means no countdown is running; any other value is the number of updates left before
        /// closing. Starting from timerStart 100, the door closes on the 101st update after
        /// opening.
        /// </summary>
        int autoClose = -1;
        int timerStart = 100;

        public override void update(Part parentPart, Ship parentShip, Region region)
        {
            if (autoClose == 0)
            {
                parentPart.changeState("closed", "closing");
                autoClose = -1;
            }
            else if (autoClose != -1)
            {
                autoClose--;
            }
        }

        public override void interact(Entity player, Part parentPart, Ship parentShip, Region region)
        {
            // While the part is in a transition state neither branch matches, so interacting
            // mid-animation does nothing.
            if (parentPart.currentState == "closed")
            {
                parentPart.changeState("open", "opening");
                autoClose = timerStart;
            }
            else if (parentPart.currentState == "open")
            {
                parentPart.changeState("closed", "closing");
                autoClose = -1;
            }
        }

        public override void draw(SpriteBatch spriteBatch, Ship parentShip, Region region)
        {
        }
    }
}
