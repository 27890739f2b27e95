/*
 * Event signature for changing the active ship, which receives the new ship.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor {
    public delegate void switchActiveShipHandler(Ship newShip);
}
