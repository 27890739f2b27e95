/*
 * Simulates a player body on a ship's collision grid, where every query goes through
 * ship.getCollision and a non-zero result means solid. Each update applies gravity, advances the
 * walk animation and facing, and moves by velocity. It then calls checkCollisions repeatedly to
 * push the body out of solid cells, until a call finds no overlap or two pushes cancel. Positions
 * and sizes are in grid cells. airborne tests the row under the body's feet; jump, the walk
 * animation and the frame chosen by getImageRect all depend on it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Cyvolor
{
    public class Entity
    {
        /// <summary>
        /// Top-left corner in grid cells. It may be fractional; checkCollisions snaps it to a whole
        /// value on the axis it pushes along.
        /// </summary>
        public Vector2 pos;
        /// <summary>
        /// Per-update displacement in cells. Positive Y points down, since gravity adds to it.
        /// </summary>
        public Vector2 vel = new Vector2(0, 0);
        /// <summary>
        /// Only the Y component is read here: falling speed is capped at 3 cells per update.
        /// </summary>
        public Vector2 maxVel = new Vector2(0.2f, 3);
        /// <summary>
        /// Only the Y component is read here: 0.015 cells per update is added to vel.Y as gravity.
        /// </summary>
        private Vector2 accel = new Vector2(0.1f, 0.015f);
        /// <summary>
        /// Width and height in cells. The corner cells are at pos and pos + size - 1, so an aligned
        /// body of the default size covers 2 by 3 cells.
        /// </summary>
        public Vector2 size = new Vector2(2, 3);
        private Texture2D image;
        /// <summary>
        /// Walking frame index, 0 to 2, read by getImageRect.
        /// </summary>
        private int walkPhase = 0;
        /// <summary>
        /// framesElapsed counts up to this value and is reset on the following update, so the walk
        /// phase advances once every 8 updates spent moving on the ground.
        /// </summary>
        private int framesBetweenPhase = 7;
        private int framesElapsed = 0;
        /// <summary>
        /// Keeps its last value when vel.X is 0, so a stopped body faces the way it last moved.
        /// </summary>
        public bool faceRight = true;
        private ContentManager content;
        /// <summary>
        /// Raised by onSwitchActiveShip with the ship passed to it.
        /// </summary>
        public event switchActiveShipHandler switchActiveShip;

        /// <summary>
        /// Spawns at the grid origin.
        /// </summary>
        public Entity(ContentManager content) : this(new Vector2(0, 0), content) { }

        public Entity(Vector2 spawnPos, ContentManager content)
        {
            this.content = content;
            pos = spawnPos;
            // The texture is loaded once and getImage returns it as is; getImageRect picks the
            // frames from it.
            image = content.Load<Texture2D>(@"Images\Player");
        }

        public Texture2D getImage()
        {
            return image;
        }

        /// <summary>
        /// Frames are 40x60, laid out left to right: standing at x 0, three walking frames at 40,
        /// 80 and 120 (40 + 40 * walkPhase), and the airborne frame at 160. Airborne is tested
        /// first, so a body moving sideways in the air shows the airborne frame.
        /// </summary>
        public Rectangle getImageRect(Ship ship)
        {
            if (airborne(ship))
            {
                return new Rectangle(160, 0, 40, 60);
            }
            else if (vel.X != 0)
            {
                return new Rectangle((40+(40*walkPhase)), 0, 40, 60);
            }
            else
            {
                return new Rectangle(0, 0, 40, 60);
            }
        }

        public Vector2 update(Ship ship)
        {
            // Gravity grows vel.Y by accel.Y until the next step would pass maxVel.Y, then clamps
            // it. For example, at 2.99 another step would give 3.005, so vel.Y is set to exactly
            // 3.
            if (vel.Y <= (maxVel.Y-accel.Y))
            {
                vel.Y += accel.Y;
            }
            else
            {
                vel.Y = maxVel.Y;
            }

            // The walk animation runs only on the ground while moving sideways. In the air or
            // standing still, the phase and the counter keep their values.
            if (!airborne(ship))
            {
                if (vel.X != 0)
                {
                    if (framesElapsed >= framesBetweenPhase)
                    {
                        framesElapsed = 0;
                        // Cycles 0, 1, 2, 0 to match the three walking frames.
                        if (walkPhase == 2)
                        {
                            walkPhase = 0;
                        }
                        else
                        {
                            walkPhase++;
                        }
                    }
                    else
                    {
                        framesElapsed++;
                    }
                }
            }

            if (vel.X > 0)
            {
                faceRight = true;
            }
            else if (vel.X < 0)
            {
                faceRight = false;
            }

            // The body moves first and overlaps are resolved afterwards, so collisions are checked
            // at the new position.
            pos += vel;
            Vector2 adjust = Vector2.Zero;
            Vector2 prevAdjust = Vector2.Zero;

            // Each checkCollisions call resolves one overlap and moves pos itself. Looping pushes
            // a body wedged against several cells out one contact at a time.
            adjust = checkCollisions(ship);
            while (adjust != Vector2.Zero)
            {
                // Stops when a push exactly undoes the previous one, such as +0.5 then -0.5 in X,
                // so the body cannot bounce between two cells forever. By then both pushes have
                // already been applied to pos.
                if (adjust == Vector2.Negate(prevAdjust))
                {
                    break;
                }
                prevAdjust = adjust;
                adjust = checkCollisions(ship);
            }

            // Returns the last push recorded before the loop stopped, or zero when the first check
            // found no overlap.
            return prevAdjust;
        }

        /// <summary>
        /// Jumps only from the ground. Gravity adds 0.015 per update, so a vel.Y of -0.4 turns
        /// positive after 27 updates (-0.4 + 27 * 0.015 = 0.005), which sets the jump height.
        /// </summary>
        public void jump(Ship ship)
        {
            if (!airborne(ship))
                vel.Y = -0.4f;
        }

        
        
        /// <summary>
        /// Resolves at most one overlap per call, checking the left, right, top and bottom edges,
        /// then the corners. On the first solid cell it moves pos, zeroes the velocity pointing
        /// into the cell and returns the push; zero means no overlap was found.
        /// </summary>
        private Vector2 checkCollisions(Ship ship)
        {
            Vector2 topLeft = pos;
            // The -1 makes each far corner the last occupied cell, not the one past it.
            Vector2 topRight = new Vector2(pos.X + size.X - 1, pos.Y);
            Vector2 bottomLeft = new Vector2(pos.X, pos.Y + size.Y - 1);
            Vector2 bottomRight = new Vector2(pos.X + size.X - 1, pos.Y + size.Y - 1);
            
            Vector2 adjust = Vector2.Zero;
            
            // bounds spans the grid cells the body touches; a fractional position straddles one
            // extra cell on that axis. For example, pos (3.5, 4) with size (2, 3) gives Left 3,
            // Right 5, Top 4, Bottom 6.
            Rectangle bounds = new Rectangle();
            bounds.X = (int)Math.Floor(pos.X);
            bounds.Y = (int)Math.Floor(pos.Y);
            bounds.Width = (int)size.X - 1;
            bounds.Height = (int)size.Y - 1;
            if (bounds.X != pos.X)
                bounds.Width += 1;
            if (bounds.Y != pos.Y)
                bounds.Height += 1;

            //Left
            for (int i = bounds.Top + 1; i < bounds.Bottom; i++)
            {
                // Left edge, with the corner rows excluded because the corner checks cover them. A
                // hit pushes right to the next whole X, for example from 3.5 to 4.
                if (ship.getCollision(new Vector2(bounds.Left,i)) != 0)
                {
                    adjust.X = (float)Math.Ceiling(pos.X) - pos.X;
                    vel.X = 0;
                    pos += adjust;
                    return adjust;
                }
            }

            //Right
            for (int i = bounds.Top + 1; i < bounds.Bottom; i++)
            {
                // A right-edge hit pushes left to the whole X below, for example from 3.5 to 3.
                if (ship.getCollision(new Vector2(bounds.Right,i)) != 0)
                {
                    adjust.X = (float)Math.Floor(pos.X) - pos.X;
                    vel.X = 0;
                    pos += adjust;
                    return adjust;
                }
            }

            //Top
            for (int i = bounds.Left + 1; i < bounds.Right; i++)
            {
                // A top hit pushes down to the next whole Y and zeroes vel.Y, which ends a jump
                // against a ceiling.
                if (ship.getCollision(new Vector2(i,bounds.Top)) != 0)
                {
                    adjust.Y = (float)Math.Ceiling(pos.Y) - pos.Y;
                    vel.Y = 0;
                    pos += adjust;
                    return adjust;
                }
            }

            //Bottom
            for(int i = bounds.Left + 1; i < bounds.Right; i++)
            {
                // A bottom hit pushes up to the whole Y below and zeroes vel.Y, which is how
                // landing stops a fall.
                if (ship.getCollision(new Vector2(i,bounds.Bottom)) != 0)
                {
                    adjust.Y = (float)Math.Floor(pos.Y) - pos.Y;
                    vel.Y = 0;
                    pos += adjust;
                    return adjust;
                }
            }

            // When pos is whole on both axes, each corner lies in exactly one cell. A hit moves
            // the body one whole cell: down for the top corners, up for the bottom ones.
            if (pos.X == Math.Floor(pos.X) && pos.Y == Math.Floor(pos.Y))
            {
                if (ship.getCollision(topLeft) != 0)
                {
                    adjust.Y = 1;
                    vel.Y = 0;
                    pos += adjust;
                    return adjust;
                }

                if (ship.getCollision(topRight) != 0)
                {
                    adjust.Y = 1;
                    vel.Y = 0;
                    pos += adjust;
                    return adjust;
                }

                if (ship.getCollision(bottomLeft) != 0)
                {
                    adjust.Y = -1;
                    vel.Y = 0;
                    pos += adjust;
                    return adjust;
                }

                if (ship.getCollision(bottomRight) != 0)
                {
                    adjust.Y = -1;
                    vel.Y = 0;
                    pos += adjust;
                    return adjust;
                }
            }
            else
            {
                #region topLeft block checks
                // When pos is fractional, a corner can straddle up to four cells, tested as
                // floor/ceiling combinations of its coordinates. getCornerAdjust picks the push,
                // and only the velocity components moving against that push are zeroed, so sliding
                // along a wall keeps the other component.
                Vector2 testPos = new Vector2((float)Math.Floor(topLeft.X),(float)Math.Floor(topLeft.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(topLeft,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Floor(topLeft.X),(float)Math.Ceiling(topLeft.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(topLeft,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Ceiling(topLeft.X),(float)Math.Floor(topLeft.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(topLeft,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Ceiling(topLeft.X),(float)Math.Ceiling(topLeft.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(topLeft,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }
                #endregion

                #region topRight block checks
                testPos = new Vector2((float)Math.Floor(topRight.X),(float)Math.Floor(topRight.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(topRight,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Floor(topRight.X),(float)Math.Ceiling(topRight.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(topRight,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Ceiling(topRight.X),(float)Math.Floor(topRight.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(topRight,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Ceiling(topRight.X),(float)Math.Ceiling(topRight.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(topRight,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }
                #endregion

                #region bottomLeft block checks
                // The bottom corners are tested after the top ones, so when both touch, this call
                // resolves the top contact and the loop in update handles the rest.
                testPos = new Vector2((float)Math.Floor(bottomLeft.X),(float)Math.Floor(bottomLeft.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(bottomLeft,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Floor(bottomLeft.X),(float)Math.Ceiling(bottomLeft.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(bottomLeft,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Ceiling(bottomLeft.X),(float)Math.Floor(bottomLeft.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(bottomLeft,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Ceiling(bottomLeft.X),(float)Math.Ceiling(bottomLeft.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(bottomLeft,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }
                #endregion

                #region bottomRight block checks
                testPos = new Vector2((float)Math.Floor(bottomRight.X),(float)Math.Floor(bottomRight.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(bottomRight,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Floor(bottomRight.X),(float)Math.Ceiling(bottomRight.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(bottomRight,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Ceiling(bottomRight.X),(float)Math.Floor(bottomRight.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(bottomRight,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }

                testPos = new Vector2((float)Math.Ceiling(bottomRight.X),(float)Math.Ceiling(bottomRight.Y));
                if (ship.getCollision(testPos) != 0)
                {
                    adjust = getCornerAdjust(bottomRight,testPos);
                    if ((adjust.X > 0 && vel.X < 0) || (adjust.X < 0 && vel.X > 0))
                    {
                        vel.X = 0;
                    }
                    if ((adjust.Y > 0 && vel.Y < 0) || (adjust.Y < 0 && vel.Y > 0))
                    {
                        vel.Y = 0;
                    }
                    pos += adjust;
                    return adjust;
                }
                #endregion
            }


            // No edge or corner cell was solid.
            return Vector2.Zero;
        }

        /// <summary>
        /// d is the offset from the corner to the solid cell's origin. Each component lies between
        /// -1 and 1, because the cell comes from flooring or ceiling the corner's coordinates.
        /// </summary>
        private Vector2 getCornerAdjust(Vector2 playerPos, Vector2 targetPos)
        {
            Vector2 testPos = targetPos - playerPos;
            
            if (testPos.X == 0 && testPos.Y == 0)
            {
                return Vector2.Zero;
            }

            // With an offset on one axis only, the push along that axis is d - sign(d), which
            // leaves the corner just outside the cell. For example, corner x 3.5 against cell 4
            // gives d 0.5 and a push of -0.5, moving the corner to 3.
            if (testPos.X == 0)
            {
                return new Vector2(0,testPos.Y - Math.Sign(testPos.Y));
            }

            if (testPos.Y == 0)
            {
                return new Vector2(testPos.X - Math.Sign(testPos.X), 0);
            }

            // With a diagonal offset, the overlap on an axis is 1 - |d|, so pushing along the axis
            // with the larger |d| is the shorter way out. For example, d (0.75, -0.5) gives the
            // push (-0.25, 0).
            if (Math.Abs(testPos.X) > Math.Abs(testPos.Y))
            {
                if (testPos.X < 0)
                {
                    return new Vector2(1+testPos.X, 0);
                }
                else
                {
                    return new Vector2(testPos.X-1, 0);
                }
            }

            if (Math.Abs(testPos.X) < Math.Abs(testPos.Y))
            {
                if (testPos.Y < 0)
                {
                    return new Vector2(0, 1+testPos.Y);
                }
                else
                {
                    return new Vector2(0, testPos.Y-1);
                }
            }

            // Equal |d| on both axes chooses no push, and the zero is passed on by
            // checkCollisions.
            return Vector2.Zero;
        }

        /// <summary>
        /// Looks at the row just below the body, floor(pos.Y) + size.Y, and returns false at the
        /// first solid cell found there. true means nothing is under the feet.
        /// </summary>
        public bool airborne(Ship ship)
        {
            // Both the floor and ceiling columns under each side edge are checked, so a body
            // straddling the edge of a gap still stands on the cell it overlaps.
            if (ship.getCollision(new Vector2((float)Math.Floor(this.pos.X), (float)Math.Floor(this.pos.Y) + this.size.Y)) != 0)
            {
                return false;
            }
            else if (ship.getCollision(new Vector2((float)Math.Ceiling(this.pos.X), (float)Math.Floor(this.pos.Y) + this.size.Y)) != 0)
            {
                return false;
            }
            else if (ship.getCollision(new Vector2((float)Math.Floor(this.pos.X + this.size.X - 1), (float)Math.Floor(this.pos.Y) + this.size.Y)) != 0)
            {
                return false;
            }
            else if (ship.getCollision(new Vector2((float)Math.Ceiling(this.pos.X + this.size.X - 1), (float)Math.Floor(this.pos.Y) + this.size.Y)) != 0)
            {
                return false;
            }
            else
            {
                // Covers the inner columns between the two side edges; with the default width of 2
                // this loop does not run.
                for (int i = 1; i < this.size.X - 1; i++)
                {
                    if (ship.getCollision(new Vector2((float)Math.Round(this.pos.X + i), (float)Math.Floor(this.pos.Y) + this.size.Y)) != 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Inclusive box test against a box at tPos of size tSize, where touching edges count as
        /// overlap. On each axis, the first case covers a target spanning the whole body and the
        /// second covers either target edge lying inside the body's span. For example, body x 3 to
        /// 5 and target x 5 to 6 overlap because 5 &lt;= 5.
        /// </summary>
        public bool overlaps(Vector2 tPos, Vector2 tSize)
        {
            bool xOverlap = false;
            bool yOverlap = false;

            if (tPos.X <= this.pos.X && tPos.X + tSize.X >= this.pos.X + this.size.X)
            {
                xOverlap = true;
            }
            else if ((tPos.X >= this.pos.X && tPos.X <= this.pos.X + this.size.X) || 
                (tPos.X + tSize.X >= this.pos.X && tPos.X + tSize.X <= this.pos.X + this.size.X))
            {
                xOverlap = true;
            }

            if (tPos.Y <= this.pos.Y && tPos.Y + tSize.Y >= this.pos.Y + this.size.Y)
            {
                yOverlap = true;
            }
            else if ((tPos.Y >= this.pos.Y && tPos.Y <= this.pos.Y + this.size.Y) ||
                (tPos.Y + tSize.Y >= this.pos.Y && tPos.Y + tSize.Y <= this.pos.Y + this.size.Y))
            {
                yOverlap = true;
            }

            if (xOverlap && yOverlap)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Invokes the handlers directly, so at least one must be subscribed before this is called.
        /// </summary>
        public void onSwitchActiveShip(Ship newShip)
        {
            switchActiveShip(newShip);
        }
    }
}
