/*
 * Holds one ship's layout and motion: rooms as rectangles, plus parts and entities, in coordinates
 * that getHullRect treats as relative to pos. update runs every part and entity, then moves the
 * ship by vel. getCollision classifies a point by checking parts before rooms. getHullRect returns
 * the bounding box of all rooms, optionally grown and shifted to world position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace Cyvolor {
    public class Ship {
        public Vector2 pos;
        public Vector2 vel = Vector2.Zero;
        public List<Rectangle> rooms;
        public List<Part> parts;
        public List<Entity> entities;

        public Ship(Vector2 spawnPos) {
            pos = spawnPos;
            rooms = new List<Rectangle>();
            parts = new List<Part>();
            entities = new List<Entity>();
        }

        public void update(Region region) {
            foreach (Part part in parts) {
                part.update(this, region);
            }

            foreach (Entity entity in entities) {
                entity.update(this);
            }

            // vel is applied once per call, after parts and entities have run with the old pos.
            pos += vel;
        }

        public void addRoom(Rectangle pos) {
            rooms.Add(pos);
        }

        public void addPart(string name, Vector2 pos, ContentManager content, GraphicsDeviceManager graphics) {
            Part part = new Part(name, pos, content, graphics);
            parts.Add(part);
        }

        /// <summary>
        /// Returns what object type the given point is contained within.
        /// 0 = Hull, 1 = Empty Space, 2 = Wall, 3 = Ground
        /// </summary>
        public int getCollision(Vector2 pos) {
            // Any room that contains the point counts, so overlapping rooms change nothing.
            bool containedInRoom = false;

            foreach (Rectangle room in rooms) {
                if (room.Contains((int)pos.X, (int)pos.Y)) {
                    containedInRoom = true;
                }
            }

            // Parts are checked in list order, and the first decisive answer ends the search; a
            // part answering 0 without fillBG leaves the choice to later parts and the room test.
            // Example: a part at (32, 16) of size (16, 16) and the point (40, 20) query the part
            // at local (8, 4).
            foreach (Part part in parts) {
                Vector2 partSize = part.size;
                Rectangle partRect = new Rectangle((int)part.pos.X, (int)part.pos.Y, (int)partSize.X, (int)partSize.Y);

                if (partRect.Contains((int)pos.X, (int)pos.Y)) {
                    int collision = part.getCollision((int)pos.X - partRect.X, (int)pos.Y - partRect.Y);

                    if (collision != 0 | part.fillBG) {
                        return collision;
                    }
                }
            }

            // No part claimed the point: outside every room gives 1, inside any room gives 0.
            if (!containedInRoom) {
                return 1;
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Gets a rectangle containing all of the rooms.
        /// </summary>
        /// <param name="inflate">How many pixels to inflate the rectangle.</param>
        public Rectangle getHullRect(int inflate) {
            return getHullRect(inflate, false);
        }

        /// <summary>
        /// Gets a rectangle containing all of the rooms as relative or absolute coordinates.
        /// </summary>
        /// <param name="inflate">How many pixels to inflate the rectangle.</param>
        /// <param name="absolutePos">Whether or not to make the outcome absolute.</param>
        public Rectangle getHullRect(int inflate, bool absolutePos) {
            // Seeds the bounds with the first room, so rooms needs at least one entry; an empty
            // list throws.
            Rectangle hull = rooms[0];

            // Grows the box to the union of all rooms. Example: (0, 0, 100, 50) and (-20, 10, 30,
            // 80) give (-20, 0, 120, 90); moving X left also widens the box so the right edge
            // stays put.
            foreach(Rectangle room in rooms) {
                if (room.X < hull.X) {
                    hull.Width += hull.X - room.X;
                    hull.X = room.X;
                }
                if (room.Y < hull.Y) {
                    hull.Height += hull.Y - room.Y;
                    hull.Y = room.Y;
                }
                if (room.X + room.Width > hull.X + hull.Width) {
                    hull.Width = (room.X + room.Width) - hull.X;
                }
                if (room.Y + room.Height > hull.Y + hull.Height) {
                    hull.Height = (room.Y + room.Height) - hull.Y;
                }
            }

            // Inflate pushes each side outward: with 5, (-20, 0, 120, 90) becomes (-25, -5, 130,
            // 100).
            hull.Inflate(inflate, inflate);

            if (absolutePos) {
                // The ship position is truncated to int before the shift.
                hull.X += (int)pos.X;
                hull.Y += (int)pos.Y;
            }

            return hull;
        }
    }
}
