/*
 * Steering module whose popup is an eight-way direction pad. interact opens the popup, and while
 * it is open update reads the keyboard and mouse each frame. A left click inside one of the eight
 * rectangles sets the ship's velocity in that direction, or stops the ship if that direction is
 * already active, and switches the part's state to match. Escape closes the popup once it is
 * released. The action flag is a latch shared by the Escape and click paths, so a held key or
 * button triggers only once; draw shades the active direction green and the rest red.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Modules
{
    class Helm : Module
    {
        private GraphicsDeviceManager graphics;

        /// <summary>
        /// Stretched over each rectangle and tinted to draw the backdrop and every button.
        /// </summary>
        private Texture2D whitePixel;

        /// <summary>
        /// Set when Escape is first pressed; the popup shuts on the first update after the key is
        /// released.
        /// </summary>
        private bool closing = false;
        /// <summary>
        /// Latch set on the first frame of a press and cleared on release, so holding Escape or the
        /// mouse button does not repeat the action.
        /// </summary>
        private bool action = false;

        /// <summary>
        /// Current direction: 0 is stopped, and 1 to 8 run clockwise from up to up-left, matching
        /// the rectangles below and the cases in move and draw.
        /// </summary>
        private int moveDir = 0;
        /// <summary>
        /// Speed applied on each axis; diagonals use it on both axes at once, so they move about
        /// 1.41 times as fast as straight directions.
        /// </summary>
        private float moveSpeed = 1;

        /// <summary>
        /// Screen position of the pad; the constructor shifts every rectangle by it, and draw uses
        /// it to place the backdrop.
        /// </summary>
        private Vector2 offset = new Vector2(10,10);

        /// <summary>
        /// Button rectangles in pad-local coordinates, arranged around an empty centre inside a 330
        /// by 330 area; for example, upRect spans x 150 to 180 and y 0 to 125 before the offset is
        /// applied.
        /// </summary>
        private Rectangle upRect = new Rectangle(150,0,30,125);
        private Rectangle upRightRect = new Rectangle(205,75,50,50);
        private Rectangle rightRect = new Rectangle(205,150,125,30);
        private Rectangle downRightRect = new Rectangle(205,205,50,50);
        private Rectangle downRect = new Rectangle(150,205,30,125);
        private Rectangle downLeftRect = new Rectangle(75,205,50,50);
        private Rectangle leftRect = new Rectangle(0,150,125,30);
        private Rectangle upLeftRect = new Rectangle(75,75,50,50);

        public Helm(ContentManager content, GraphicsDeviceManager graphics)
        {
            this.graphics = graphics;

            whitePixel = content.Load<Texture2D>("Images\\WhitePixel");
            
            // Rectangle is a struct, so Offset changes each field in place; afterward upRect is
            // (160, 10, 30, 125).
            upRect.Offset((int)offset.X, (int)offset.Y);
            upRightRect.Offset((int)offset.X, (int)offset.Y);
            rightRect.Offset((int)offset.X, (int)offset.Y);
            downRightRect.Offset((int)offset.X, (int)offset.Y);
            downRect.Offset((int)offset.X, (int)offset.Y);
            downLeftRect.Offset((int)offset.X, (int)offset.Y);
            leftRect.Offset((int)offset.X, (int)offset.Y);
            upLeftRect.Offset((int)offset.X, (int)offset.Y);
        }

        public override void update(Part parentPart, Ship parentShip, Region region)
        {
            // Input is read only while the popup is open; when it is closed Helm leaves the ship's
            // velocity as it was last set.
            if (popupActive)
            {
                // Escape takes priority over clicks: while the key is held, no click is read.
                if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                {
                    // Only the first frame of the press sets closing; if action is already latched
                    // by a held mouse button, this Escape press does nothing.
                    if (!action)
                    {
                        action = true;

                        closing = true;
                    }
                }
                else if (!Keyboard.GetState().IsKeyDown(Keys.Escape) & closing)
                {
                    // Both flags are reset so the next opening starts unlatched.
                    popupActive = false;

                    action = false;
                    closing = false;
                }
                else if (Mouse.GetState().LeftButton == ButtonState.Pressed & !action)
                {
                    // Latches until the button is released, so one click toggles only once; a
                    // click outside every rectangle still latches but changes nothing.
                    action = true;

                    Point mouseClick = new Point(Mouse.GetState().X, Mouse.GetState().Y);

                    // Each button toggles: clicking the active direction calls move(0) to stop,
                    // and clicking any other sets that direction. For example, with moveDir 3 a
                    // click on rightRect stops the ship, while a click on upRect sets moveDir 1.
                    if (upRect.Contains(mouseClick))
                    {
                        if (moveDir == 1)
                        {
                            move(0, parentShip, parentPart);
                        }
                        else
                        {
                            move(1, parentShip, parentPart);
                        }
                    }
                    else if (upRightRect.Contains(mouseClick))
                    {
                        if (moveDir == 2)
                        {
                            move(0, parentShip, parentPart);
                        }
                        else
                        {
                            move(2, parentShip, parentPart);
                        }
                    }
                    else if (rightRect.Contains(mouseClick))
                    {
                        if (moveDir == 3)
                        {
                            move(0, parentShip, parentPart);
                        }
                        else
                        {
                            move(3, parentShip, parentPart);
                        }
                    }
                    else if (downRightRect.Contains(mouseClick))
                    {
                        if (moveDir == 4)
                        {
                            move(0, parentShip, parentPart);
                        }
                        else
                        {
                            move(4, parentShip, parentPart);
                        }
                    }
                    else if (downRect.Contains(mouseClick))
                    {
                        if (moveDir == 5)
                        {
                            move(0, parentShip, parentPart);
                        }
                        else
                        {
                            move(5, parentShip, parentPart);
                        }
                    }
                    else if (downLeftRect.Contains(mouseClick))
                    {
                        if (moveDir == 6)
                        {
                            move(0, parentShip, parentPart);
                        }
                        else
                        {
                            move(6, parentShip, parentPart);
                        }
                    }
                    else if (leftRect.Contains(mouseClick))
                    {
                        if (moveDir == 7)
                        {
                            move(0, parentShip, parentPart);
                        }
                        else
                        {
                            move(7, parentShip, parentPart);
                        }
                    }
                    else if (upLeftRect.Contains(mouseClick))
                    {
                        if (moveDir == 8)
                        {
                            move(0, parentShip, parentPart);
                        }
                        else
                        {
                            move(8, parentShip, parentPart);
                        }
                    }
                }
                else if (Mouse.GetState().LeftButton == ButtonState.Released & action)
                {
                    // Releasing the button clears the latch; this branch is reached only when
                    // Escape is up and closing is false.
                    action = false;
                }                
            }
        }

        public override void interact(Entity player, Part parentPart, Ship parentShip, Region region)
        {
            // Only opens the popup; update closes it when Escape is released.
            if (!popupActive)
            {
                popupActive = true;
            }
        }

        public override void draw(SpriteBatch spriteBatch, Ship parentShip, Region region)
        {
            // All eight buttons start red; the switch below turns the one matching moveDir lime
            // green, and moveDir 0 leaves them all red.
            Color moveUpColor = Color.Red;
            Color moveUpRightColor = Color.Red;
            Color moveRightColor = Color.Red;
            Color moveDownRightColor = Color.Red;
            Color moveDownColor = Color.Red;
            Color moveDownLeftColor = Color.Red;
            Color moveLeftColor = Color.Red;
            Color moveUpLeftColor = Color.Red;

            switch (moveDir)
            {
                case 1:
                    moveUpColor = Color.LimeGreen;

                    break;
                case 2:
                    moveUpRightColor = Color.LimeGreen;

                    break;
                case 3:
                    moveRightColor = Color.LimeGreen;

                    break;
                case 4:
                    moveDownRightColor = Color.LimeGreen;

                    break;
                case 5:
                    moveDownColor = Color.LimeGreen;

                    break;
                case 6:
                    moveDownLeftColor = Color.LimeGreen;

                    break;
                case 7:
                    moveLeftColor = Color.LimeGreen;

                    break;
                case 8:
                    moveUpLeftColor = Color.LimeGreen;

                    break;
            }

            // Translucent black backdrop 340 pixels square, starting 5 pixels before the offset,
            // which frames the 330-square pad with a 5-pixel border.
            spriteBatch.Draw(whitePixel, new Rectangle((int)offset.X - 5, (int)offset.Y - 5, 340, 340), Color.Black * 0.75f);
            
            spriteBatch.Draw(whitePixel, upRect, moveUpColor);
            spriteBatch.Draw(whitePixel, upRightRect, moveUpRightColor);
            spriteBatch.Draw(whitePixel, rightRect, moveRightColor);
            spriteBatch.Draw(whitePixel, downRightRect, moveDownRightColor);
            spriteBatch.Draw(whitePixel, downRect, moveDownColor);
            spriteBatch.Draw(whitePixel, downLeftRect, moveDownLeftColor);
            spriteBatch.Draw(whitePixel, leftRect, moveLeftColor);
            spriteBatch.Draw(whitePixel, upLeftRect, moveUpLeftColor);
        }

        /// <summary>
        /// Stores newDir so update's toggle test and draw's highlight both see it, then sets the
        /// ship's velocity and switches the part to the matching named state; a value outside 0 to
        /// 8 changes only moveDir.
        /// </summary>
        private void move(int newDir, Ship ship, Part part)
        {
            moveDir = newDir;

            switch (newDir)
            {
                case 0:
                    ship.vel = Vector2.Zero;

                    part.changeState("stop");

                    break;
                case 1:
                    // Up is negative Y, because screen coordinates grow downward.
                    ship.vel = new Vector2(0, -moveSpeed);

                    part.changeState("up");

                    break;
                case 2:
                    ship.vel = new Vector2(moveSpeed, -moveSpeed);

                    part.changeState("upRight");

                    break;
                case 3:
                    ship.vel = new Vector2(moveSpeed, 0);

                    part.changeState("right");

                    break;
                case 4:
                    ship.vel = new Vector2(moveSpeed, moveSpeed);

                    part.changeState("downRight");

                    break;
                case 5:
                    ship.vel = new Vector2(0, moveSpeed);

                    part.changeState("down");

                    break;
                case 6:
                    ship.vel = new Vector2(-moveSpeed, moveSpeed);

                    part.changeState("downLeft");

                    break;
                case 7:
                    ship.vel = new Vector2(-moveSpeed, 0);

                    part.changeState("left");

                    break;
                case 8:
                    ship.vel = new Vector2(-moveSpeed, -moveSpeed);

                    part.changeState("upLeft");

                    break;
            }
        }
    }
}
