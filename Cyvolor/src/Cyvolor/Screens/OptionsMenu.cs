/*
 * Read-only page listing the current key bindings, read from Keys.cfg through a new KeyConfig each
 * time the screen is built. Escape closes it and asks for one screen below to be shown again,
 * which undoes the HidePrevious used by the main and pause menus when they open it. When opened as
 * a popup it first draws a dark translucent panel, so the text stays readable over whatever is
 * still drawn beneath.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Screens {
    class OptionsMenu : Screen {
        ContentManager content;
        GraphicsDeviceManager graphics;

        Texture2D whitePixel;
        SpriteFont font;

        KeyConfig kConfig;

        /// <summary>
        /// True when opened as an overlay; draw uses it to add the backing panel.
        /// </summary>
        bool popup;

        /// <summary>
        /// Makes the close request happen once for this screen, however long Escape is held.
        /// </summary>
        bool closing = false;

        public OptionsMenu(ContentManager content, GraphicsDeviceManager graphics, bool popup) {
            this.content = content;
            this.graphics = graphics;
            this.popup = popup;

            whitePixel = content.Load<Texture2D>("Images\\WhitePixel");
            font = content.Load<SpriteFont>("SpriteFont1");

            kConfig = new KeyConfig("Keys.cfg");
        }

        public override void update(GameTime gameTime) {
            KeyboardState keyState = Keyboard.GetState();

            if (keyState.IsKeyDown(Keys.Escape) & !closing) {
                closing = true;
                // The counts match closeScreenHandler's deleteBelow and unhideBelow: no other
                // screen is removed, and the one directly below gets canUpdate and canDraw back.
                onCloseScreen(this, 0, 1);
            }
        }

        public override void draw(GameTime gameTime, SpriteBatch spriteBatch) {
            spriteBatch.Begin();
            
            if (popup) {
                // Panel inset 10 pixels from each edge. Multiplying an XNA Color also scales its
                // alpha, so this is black at 75 percent opacity.
                spriteBatch.Draw(whitePixel, new Rectangle(10, 10, graphics.PreferredBackBufferWidth - 20, graphics.PreferredBackBufferHeight - 20), Color.Black * 0.75f);
            }

            spriteBatch.DrawString(font, "Note that key configurations are not implemented for menus and popus yet, and", new Vector2(20, 20), Color.Red);
            spriteBatch.DrawString(font, "can only be changed via editing Keys.cfg manually.", new Vector2(20, 40), Color.Red);

            // Each line looks up KeyConfig by a fixed name. The left column holds movement and
            // general keys, and the right column holds build and delete modes and part selection.
            spriteBatch.DrawString(font, "Move Left: " + kConfig.getKey("moveLeft").ToString(), new Vector2(20,80), Color.Red);
            spriteBatch.DrawString(font, "Move Right: " + kConfig.getKey("moveRight").ToString(), new Vector2(20, 100), Color.Red);
            spriteBatch.DrawString(font, "Jump: " + kConfig.getKey("jump").ToString(), new Vector2(20, 120), Color.Red);
            spriteBatch.DrawString(font, "Interact: " + kConfig.getKey("interact").ToString(), new Vector2(20, 140), Color.Red);
            spriteBatch.DrawString(font, "Debug: " + kConfig.getKey("debug").ToString(), new Vector2(20, 160), Color.Red);
            spriteBatch.DrawString(font, "Pause: " + kConfig.getKey("pause").ToString(), new Vector2(20, 180), Color.Red);

            spriteBatch.DrawString(font, "Default Mode: " + kConfig.getKey("defaultMode").ToString(), new Vector2(250, 80), Color.Red);
            spriteBatch.DrawString(font, "Build Room Mode: " + kConfig.getKey("buildRoomMode").ToString(), new Vector2(250, 100), Color.Red);
            spriteBatch.DrawString(font, "Delete Room Mode: " + kConfig.getKey("deleteRoomMode").ToString(), new Vector2(250, 120), Color.Red);
            spriteBatch.DrawString(font, "Build Part Mode: " + kConfig.getKey("buildPartMode").ToString(), new Vector2(250, 140), Color.Red);
            spriteBatch.DrawString(font, "Delete Part Mode: " + kConfig.getKey("deletePartMode").ToString(), new Vector2(250, 160), Color.Red);
            spriteBatch.DrawString(font, "Select Next Part: " + kConfig.getKey("partSelectForward").ToString(), new Vector2(250, 180), Color.Red);
            spriteBatch.DrawString(font, "Select Previous Part: " + kConfig.getKey("partSelectBack").ToString(), new Vector2(250, 200), Color.Red);

            spriteBatch.DrawString(font, "Press escape to go back." , new Vector2(20, 240), Color.Red);
            spriteBatch.End();
        }
    }
}
