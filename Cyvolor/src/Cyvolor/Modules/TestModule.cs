/*
 * Shows a full-screen test popup when its part is interacted with, and closes it when Escape is
 * released. Opening sets the part's state to "active" and closing returns it to "default", while
 * update watches the keyboard only while the popup is open.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Modules
{
    class TestModule : Module
    {
        GraphicsDeviceManager graphics;
        Texture2D whitePixel;
        SpriteFont font;
        /// <summary>
        /// Set while Escape is held, so the popup closes when the key is released rather than when
        /// it is pressed.
        /// </summary>
        bool closing = false;

        public TestModule(ContentManager content, GraphicsDeviceManager graphics)
        {
            this.graphics = graphics;
            this.whitePixel = content.Load<Texture2D>(@"Images\WhitePixel");
            this.font = content.Load<SpriteFont>(@"SpriteFont1");
        }

        public override void update(Part parentPart, Ship parentShip, Region region)
        {
            if (popupActive)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Escape) && !closing)
                {
                    closing = true;
                }

                if (!Keyboard.GetState().IsKeyDown(Keys.Escape) && closing)
                {
                    closing = false;
                    popupActive = false;
                    parentPart.changeState("default");
                }
            }
        }

        public override void interact(Entity player, Part parentPart, Ship parentShip, Region region)
        {
            // Ignored while the popup is already open.
            if (!popupActive)
            {
                parentPart.changeState("active");
                popupActive = true;
            }
        }

        public override void draw(SpriteBatch spriteBatch, Ship parentShip, Region region)
        {
            // Draws a translucent black panel inset 10 pixels from each side of the preferred
            // back-buffer size, with two red text lines spaced 20 pixels apart.
            spriteBatch.Draw(whitePixel, new Rectangle(10, 10,
                graphics.PreferredBackBufferWidth - 20, graphics.PreferredBackBufferHeight - 20),
                Color.Black * 0.75f);
            spriteBatch.DrawString(font, "This is a test module to prove that everything is working correctly.", new Vector2(20, 20), Color.Red);
            spriteBatch.DrawString(font, "Press escape to close this popup.", new Vector2(20, 40), Color.Red);
        }
    }
}
