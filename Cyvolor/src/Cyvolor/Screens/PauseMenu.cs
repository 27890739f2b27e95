/*
 * Three-entry pause overlay offering Resume, Options and Quit. The arrow keys and Enter pick an
 * entry, with the same one-action-per-press and wrap-around handling as the main menu. It draws a
 * small translucent black box with its text over the screens left visible beneath it. Each choice
 * leaves through the screen events: closing itself, opening an options popup, or closing itself
 * together with the screen below.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Screens {
    class PauseMenu : Screen {
        ContentManager content;
        GraphicsDeviceManager graphics;

        Texture2D whitePixel;
        SpriteFont font;

        int activeOption = 0;
        int totalOptions = 3;
        /// <summary>
        /// Stays true from the frame a key is acted on until Down, Up and Enter are all released.
        /// </summary>
        bool keyDown = false;
        
        public PauseMenu(ContentManager content, GraphicsDeviceManager graphics) {
            this.content = content;
            this.graphics = graphics;

            whitePixel = content.Load<Texture2D>("Images\\WhitePixel");
            font = content.Load<SpriteFont>("SpriteFont1");
        }

        public override void update(GameTime gameTime) {
            KeyboardState keyState = Keyboard.GetState();
            bool keyWasDown = false;

            if (keyState.IsKeyDown(Keys.Down)) {
                keyWasDown = true;
                if (!keyDown) {
                    keyDown = true;
                    if (activeOption < totalOptions - 1) {
                        activeOption++;
                    } else {
                        activeOption = 0;
                    }
                }
            }
            else if (keyState.IsKeyDown(Keys.Up)) {
                keyWasDown = true;
                if (!keyDown) {
                    keyDown = true;
                    if (activeOption > 0) {
                        activeOption--;
                    } else {
                        activeOption = totalOptions - 1;
                    }
                }
            }
            else if (keyState.IsKeyDown(Keys.Enter)) {
                keyWasDown = true;
                if (!keyDown) {
                    keyDown = true;
                    switch (activeOption) {
                        case 0:
                            // Closes this screen through the one-argument onCloseScreen.
                            onCloseScreen(this);
                            break;
                        case 1:
                            // true makes the options page draw its own dark panel; HidePrevious
                            // hides this menu until Escape on that page unhides the screen below
                            // it.
                            onNewScreen(this, new OptionsMenu(content, graphics, true), SwitchAction.HidePrevious);
                            break;
                        case 2:
                            // Asks to remove this menu and one screen beneath it, then show two
                            // more below those. In Game1's closeScreen, with a stack of
                            // background, main menu, a game screen and this menu, that queues the
                            // top two and turns the first two back on.
                            onCloseScreen(this, 1, 2);
                            break;
                    }
                }
            }

            if (keyDown & !keyWasDown) {
                keyDown = false;
            }
        }

        public override void draw(GameTime gameTime, SpriteBatch spriteBatch) {
            Color option1Color = Color.Red;
            Color option2Color = Color.Red;
            Color option3Color = Color.Red;

            switch (activeOption) {
                case 0:
                    option1Color = Color.Yellow;
                    break;
                case 1:
                    option2Color = Color.Yellow;
                    break;
                case 2:
                    option3Color = Color.Yellow;
                    break;
            }

            spriteBatch.Begin();
            // The box starts 110 pixels left of centre, is 150 wide and spans y 140 to 260,
            // framing the title at y 150 and the entries at 190, 210 and 230.
            spriteBatch.Draw(whitePixel, new Rectangle((graphics.PreferredBackBufferWidth/2)-110, 140, 150, 120), Color.Black * 0.75f);
            spriteBatch.DrawString(font, "Game Paused", new Vector2((graphics.PreferredBackBufferWidth / 2) - 100, 150), Color.Red);

            spriteBatch.DrawString(font, "Resume", new Vector2((graphics.PreferredBackBufferWidth / 2) - 100, 190), option1Color);
            spriteBatch.DrawString(font, "Options", new Vector2((graphics.PreferredBackBufferWidth / 2) - 100, 210), option2Color);
            spriteBatch.DrawString(font, "Quit", new Vector2((graphics.PreferredBackBufferWidth / 2) - 100, 230), option3Color);
            spriteBatch.End();
        }
    }
}
