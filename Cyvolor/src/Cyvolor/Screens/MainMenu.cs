/*
 * Title menu drawn over the scrolling background: the arrow keys move a highlight through four
 * entries, Enter acts on the highlighted one, and a three-frame player animation plays beside the
 * title. update reads the keyboard once per frame and opens the game, options or credits screen
 * through onNewScreen, or ends the game through onQuit. draw colours the chosen entry yellow and
 * the others red.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Cyvolor.Screens {
    class MainMenu : Screen {
        ContentManager content;
        GraphicsDeviceManager graphics;

        SpriteFont font;
        SpriteFont fontBig;
        Texture2D playerSprite;

        int ticksElapsed;
        int currentFrame = 0;
        int ticksBetweenFrame = 7;

        KeyboardState keyState;
        /// <summary>
        /// True from the frame a menu key is acted on until Down, Up and Enter are all released;
        /// this blocks repeats while a key is held.
        /// </summary>
        bool keyDown = false;

        /// <summary>
        /// Index of the highlighted entry, 0 to totalOptions - 1, in the same order as the cases in
        /// update and draw.
        /// </summary>
        int activeOption = 0;
        int totalOptions = 4;

        string version = "0.3a";

        public MainMenu(ContentManager content, GraphicsDeviceManager graphics) {
            this.content = content;
            this.graphics = graphics;

            this.font = content.Load<SpriteFont>("SpriteFont1");
            this.fontBig = content.Load<SpriteFont>("SpriteFont1_24");
            this.playerSprite = content.Load<Texture2D>("Images\\Player");
        }

        public override void update(GameTime gameTime) {
            // Set when any of Down, Up or Enter is held this frame. Because of the else-if chain,
            // holding Down keeps Up and Enter from being read.
            bool keyWasDown = false;
            keyState = Keyboard.GetState();

            if (keyState.IsKeyDown(Keys.Down)) {
                keyWasDown = true;
                if (!keyDown) {
                    keyDown = true;
                    // Wraps around: Down on entry 3 returns to 0, and Up on entry 0 goes to 3.
                    if (activeOption < totalOptions-1) {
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
                            // HideAll clears both flags on every screen in the list, the
                            // background included, while the game screen runs.
                            onNewScreen(this, new GameScreen(content, graphics), SwitchAction.HideAll);
                            break;
                        case 1:
                            // HidePrevious hides only this menu, so the star background keeps
                            // scrolling behind the options text; false tells the options page to
                            // skip its dark panel.
                            onNewScreen(this, new OptionsMenu(content, graphics, false), SwitchAction.HidePrevious);
                            break;
                        case 2:
                            onNewScreen(this, new Credits(content, graphics), SwitchAction.HidePrevious);
                            break;
                        case 3:
                            onQuit();
                            break;
                    }
                }
            }

            // Rearms input only once none of the three keys is held.
            if (keyDown & !keyWasDown) {
                keyDown = false;
            }

            // ticksElapsed climbs from 0 to 7, and the frame advances on the update that finds 7,
            // so each frame lasts eight updates and frames cycle 0, 1, 2.
            if (ticksElapsed == ticksBetweenFrame) {
                if (currentFrame == 2) {
                    currentFrame = 0;
                }
                else {
                    currentFrame++;
                }
                ticksElapsed = 0;
            }
            else { ticksElapsed++; }
        }

        public override void draw(GameTime gameTime, SpriteBatch spriteBatch) {
            Color option1Color = Color.Red;
            Color option2Color = Color.Red;
            Color option3Color = Color.Red;
            Color option4Color = Color.Red;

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
                case 3:
                    option4Color = Color.Yellow;
                    break;
            }

            spriteBatch.Begin();
            spriteBatch.DrawString(font, "Version " + version, new Vector2(0, 0), Color.Red);
            // Title and entries share an x of half the preferred width minus 100; entries sit 20
            // pixels apart starting at y 100.
            spriteBatch.DrawString(fontBig, "Cyvolor2D", new Vector2((graphics.PreferredBackBufferWidth / 2) - 100, 50), Color.Red);

            // Source x is 40 + 40 * frame, giving 40, 80 and 120, so each frame is a 40x60 cell
            // and the cell at x 0 is not used here.
            spriteBatch.Draw(playerSprite, new Rectangle((graphics.PreferredBackBufferWidth / 2) + 40, 30, 40, 60),new Rectangle(40+(40 * currentFrame), 0, 40, 60), Color.White);

            spriteBatch.DrawString(font, "New Game", new Vector2((graphics.PreferredBackBufferWidth/2)-100, 100), option1Color);
            spriteBatch.DrawString(font, "Options", new Vector2((graphics.PreferredBackBufferWidth / 2) - 100, 120), option2Color);
            spriteBatch.DrawString(font, "Credits", new Vector2((graphics.PreferredBackBufferWidth / 2) - 100, 140), option3Color);
            spriteBatch.DrawString(font, "Quit", new Vector2((graphics.PreferredBackBufferWidth / 2) - 100, 160), option4Color);
            spriteBatch.End();
        }
    }
}
