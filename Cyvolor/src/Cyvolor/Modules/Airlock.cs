/*
 * Docking module. Each update colors its part green when another ship's hull rectangle intersects
 * the parent ship's and that ship carries an Airlock; otherwise it colors the part red.
 * Interacting moves the player onto that ship. canDock is the test both paths share: it asks the
 * region for intersecting ships with no extra margin, then returns the first one holding an
 * Airlock module, or null.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Modules
{
    class Airlock : Module
    {
        public override void update(Part parentPart, Ship parentShip, Region region)
        {
            if (canDock(parentShip, region) == null)
            {
                // The state check avoids calling changeState again every frame when the color
                // already matches.
                if (parentPart.currentState != "red")
                {
                    parentPart.changeState("red");
                }
            }
            else
            {
                if (parentPart.currentState != "green")
                {
                    parentPart.changeState("green");
                }
            }
        }
        public override void interact(Entity player, Part parentPart, Ship parentShip, Region region)
        {
            Ship dockShip = canDock(parentShip, region);
            if (dockShip != null)
            {
                // Finds the first part on the docking ship that holds an Airlock; canDock only
                // returns a ship with one, so airlockPart is set before it is used below.
                Part airlockPart = null;

                foreach (Part part in dockShip.parts)
                {
                    foreach (Module module in part.modules)
                    {
                        if (module is Airlock)
                        {
                            airlockPart = part;
                            // break leaves only the inner loop; the null check below ends the
                            // outer loop.
                            break;
                        }
                    }
                    if (airlockPart != null)
                    {
                        break;
                    }
                }

                // Moves the player from one ship's entity list to the other, then places it two
                // units right and two units down from the target airlock part's position.
                parentShip.entities.Remove(player);
                dockShip.entities.Add(player);

                player.pos = new Vector2(airlockPart.pos.X + 2, airlockPart.pos.Y + 2);

                player.onSwitchActiveShip(dockShip);
            }
        }
        public override void draw(SpriteBatch spriteBatch, Ship parentShip, Region region){}
        public Ship canDock(Ship parentShip, Region region)
        {
            List<Ship> ships = region.collision(parentShip, 0);

            foreach (Ship ship in ships)
            {
                foreach (Part part in ship.parts)
                {
                    foreach (Module module in part.modules)
                    {
                        if (module is Airlock)
                        {
                            return ship;
                        }
                    }
                }
            }

            return null;
        }
    }
}
