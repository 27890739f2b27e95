/*
 * Holds the ships of a world that wraps at its edges. update advances each ship and then moves its
 * position back into the range 0 to size on each axis. collision lists the other ships whose hull
 * rectangles intersect a given ship's hull after that hull is grown by inflate.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Cyvolor
{
    public class Region
    {
        public Vector2 size;

        public List<Ship> ships;

        public Region(Vector2 size)
        {
            ships = new List<Ship>();

            this.size = size;
        }

        public void update()
        {
            foreach (Ship ship in ships)
            {
                ship.update(this);

                // Wraps by adding or subtracting one size; for example, with width 100, X -5
                // becomes 95 and X 103 becomes 3.
                if (ship.pos.X < 0)
                {
                    ship.pos.X = ship.pos.X + size.X;
                }
                else if (ship.pos.X >= size.X)
                {
                    ship.pos.X = ship.pos.X - size.X;
                }

                if (ship.pos.Y < 0)
                {
                    ship.pos.Y = ship.pos.Y + size.Y;
                }
                else if (ship.pos.Y >= size.Y)
                {
                    ship.pos.Y = ship.pos.Y - size.Y;
                }
            }
        }
        public List<Ship> collision(Ship ship, int inflate)
        {
            List<Ship> collisionShips = new List<Ship>();        

            // Only the querying ship's hull is grown; the other ships use scale 1, and the
            // querying ship itself is skipped.
            Rectangle shipHull = ship.getHullRect(1 + inflate, true);

            foreach (Ship curShip in ships)
            {
                if (curShip != ship)
                {
                    Rectangle curHull = curShip.getHullRect(1, true);

                    if (shipHull.Intersects(curHull))
                    {
                        collisionShips.Add(curShip);
                    }
                }
            }

            return collisionShips;
        }
    }
}
