/*
 * Credits screen that prints a fixed list of text lines. On the first frame that Escape is down,
 * it raises closeScreen through onCloseScreen, deleting no screens below and unhiding one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Screens
{
    class Credits : Screen
    {
        ContentManager content;

        GraphicsDeviceManager graphics;

        SpriteFont font;

        /// <summary>
        /// Ensures onCloseScreen is raised only once even while Escape stays held; it is never
        /// reset, so this instance closes only once.
        /// </summary>
        bool closing = false;

        public Credits(ContentManager content, GraphicsDeviceManager graphics)
        {
            this.content = content;
            this.graphics = graphics;

            font = content.Load<SpriteFont>("SpriteFont1");
        }

        public override void update(GameTime gameTime)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Escape) & !closing)
            {
                closing = true;
                onCloseScreen(this, 0, 1);
            }
        }
        public override void draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The screen begins and ends its own batch, so the caller must not already have one
            // open when calling draw.
            spriteBatch.Begin();
            spriteBatch.DrawString(font, "Developed by Jordan Vale", new Vector2(20, 20), Color.Red);
            spriteBatch.DrawString(font, "Temporary Megaman sprite property of Capcom", new Vector2(20, 40), Color.Red);
            spriteBatch.DrawString(font, "Starfield background provided by gamedev.tutsplus.com", new Vector2(20, 60), Color.Red);
            spriteBatch.DrawString(font, "All other artwork created by Jordan Vale", new Vector2(20, 80), Color.Red);
            spriteBatch.DrawString(font, "Press escape to go back.", new Vector2(20, 120), Color.Red);
            spriteBatch.End();
        }
    }
}
