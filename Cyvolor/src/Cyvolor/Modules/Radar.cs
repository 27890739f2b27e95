/*
 * Proximity module. Each update colors its part red when another ship's hull intersects the parent
 * ship's, yellow when the intersection test finds a ship only after the hull is inflated by range,
 * and green otherwise. Interacting opens a popup that maps the whole region with every ship's hull
 * rectangle, drawing the player's own ship brighter and on top; Escape closes it on release.
 * Because the region wraps at its edges, drawing splits any hull that crosses a border and shows
 * the overhanging piece on the opposite side.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Modules
{
    class Radar : Module
    {
        private GraphicsDeviceManager graphics;

        private Texture2D whitePixel;

        private SpriteFont font;

        /// <summary>
        /// Set while Escape is held; the popup closes on the first update after the key is
        /// released.
        /// </summary>
        private bool closing = false;

        /// <summary>
        /// Extra margin passed to region.collision for the yellow check.
        /// </summary>
        private int range = 50;

        public Radar(ContentManager content, GraphicsDeviceManager graphics)
        {
            this.graphics = graphics;

            whitePixel = content.Load<Texture2D>("Images\\WhitePixel");
            font = content.Load<SpriteFont>("SpriteFont1");
        }  
        public override void update(Part parentPart, Ship parentShip, Region region)
        {
            if (popupActive)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Escape) & !closing)
                {
                    closing = true;
                }
                else if (!Keyboard.GetState().IsKeyDown(Keys.Escape) & closing)
                {
                    popupActive = false;
                    closing = false;
                }
            }

            // Runs whether or not the popup is open, so the part's color follows nearby ships at
            // all times.
            List<Ship> closeShips = region.collision(parentShip, 0);           

            if (closeShips.Count > 0)
            {
                if (parentPart.currentState != "red")
                {
                    parentPart.changeState("red", true);
                }
            }
            else
            {
                // The wider check runs only when no ship intersects, so red takes priority over
                // yellow.
                List<Ship> nearbyShips = region.collision(parentShip, range);

                if (nearbyShips.Count > 0)
                {
                    if (parentPart.currentState != "yellow")
                    {
                        parentPart.changeState("yellow", true);
                    }
                }
                else
                {
                    if (parentPart.currentState != "green")
                    {
                        parentPart.changeState("green", true);
                    }
                }
            }
        }
        public override void interact(Entity player, Part parentPart, Ship parentShip, Region region)
        {
            if (!popupActive)
            {
                popupActive = true;
            }
        }
        public override void draw(SpriteBatch spriteBatch, Ship parentShip, Region region)
        {
            // A green frame one pixel larger on each side, then a black map area of region.size
            // placed at (10, 10).
            spriteBatch.Draw(whitePixel, new Rectangle(9, 9, (int)region.size.X + 2, (int)region.size.Y + 2), Color.Green);
            spriteBatch.Draw(whitePixel, new Rectangle(10, 10, (int)region.size.X, (int)region.size.Y), Color.Black);

            foreach (Ship ship in region.ships)
            {
                if (parentShip != ship)
                {
                    drawShip(spriteBatch, ship, region, new Vector2(10,10), Color.Green);
                }
            }

            // The player's own ship is drawn last so it appears above the others.
            drawShip(spriteBatch, parentShip, region, new Vector2(10,10), Color.LimeGreen);
        }
        private void drawShip(SpriteBatch spriteBatch, Ship ship, Region region, Vector2 offset, Color color)
        {
            drawShip(spriteBatch, ship.getHullRect(1,true), region, offset, color);
        }
        /// <summary>
        /// Cuts off any part of the rectangle that extends past a region edge, draws that piece
        /// recursively on the opposite side, and trims shipRect to the part that lies inside. For
        /// example, with a region width of 100, a hull at X -10 and Width 30 gives drawArea X 90
        /// and Width 10, and shipRect becomes X 0 and Width 20.
        /// </summary>
        private void drawShip(SpriteBatch spriteBatch, Rectangle shipRect, Region region, Vector2 offset, Color color)
        {
            Rectangle drawArea;

            if (shipRect.X < 0)
            {
                drawArea = shipRect;
                drawArea.X = (int)region.size.X + drawArea.X;
                drawArea.Width = (int)region.size.X - drawArea.X;
                
                shipRect.X = 0;
                shipRect.Width = shipRect.Width - drawArea.Width;

                drawShip(spriteBatch, drawArea, region, offset, color);
            }

            if (shipRect.Y < 0)
            {
                drawArea = shipRect;
                drawArea.Y = (int)region.size.Y + drawArea.Y;
                drawArea.Height = (int)region.size.Y - drawArea.Y;

                shipRect.Y = 0;
                shipRect.Height = shipRect.Height - drawArea.Height;

                drawShip(spriteBatch, drawArea, region, offset, color);
            }

            // For example, with width 100, a hull at X 90 and Width 20 has Right 110, giving a
            // piece at X 0 with Width 10 and trimming shipRect to Width 10.
            if (shipRect.Right >= region.size.X)
            {
                drawArea = shipRect;
                drawArea.X = 0;
                drawArea.Width = shipRect.Right - (int)region.size.X;

                shipRect.Width = shipRect.Width - drawArea.Width;

                drawShip(spriteBatch, drawArea, region, offset, color);
            }

            if (shipRect.Bottom >= region.size.Y)
            {
                drawArea = shipRect;
                drawArea.Y = 0;
                drawArea.Height = shipRect.Bottom - (int)region.size.Y;

                shipRect.Height = shipRect.Height - drawArea.Height;

                drawShip(spriteBatch, drawArea, region, offset, color);
            }


            // The offset is applied last, after all splitting, so the edge tests stay in region
            // coordinates.
            shipRect.X = shipRect.X + (int)offset.X;
            shipRect.Y = shipRect.Y + (int)offset.Y;

            spriteBatch.Draw(whitePixel, shipRect, color);
        }
    }
}
