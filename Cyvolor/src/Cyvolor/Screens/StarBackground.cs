/*
 * Bottom layer of the screen list: a starfield that fades in and scrolls left without end, drawn
 * as two copies side by side.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Screens {
    class StarBackground : Screen {
        ContentManager content;
        GraphicsDeviceManager graphics;

        Texture2D starfield;
        private float scrollPos = 0;
        private int maxPos = 800;
        private float movePerFrame = 0.2f;

        private float fade = 0;
        private float fadeRate = 0.0075f;

        public StarBackground(ContentManager content, GraphicsDeviceManager graphics) {
            this.content = content;
            this.graphics = graphics;

            this.starfield = content.Load<Texture2D>("Images\\Starfield");
        }

        public override void update(GameTime gameTime) {
            // fade rises by 0.0075 per update and is clamped to 1 on the last step, so full
            // brightness takes about 134 updates.
            if (fade < 1) {
                if (fade <= 1 - fadeRate) {
                    fade += fadeRate;
                } else {
                    fade = 1;
                }
            }

            // scrollPos moves 0.2 per update and returns to 0 once it reaches 799, roughly 4000
            // updates later.
            if (scrollPos < maxPos-1) {
                scrollPos += movePerFrame;
            } else {
                scrollPos = 0;
            }
        }

        public override void draw(GameTime gameTime, SpriteBatch spriteBatch) {
            spriteBatch.Begin();
            spriteBatch.Draw(starfield, new Vector2(0 - scrollPos, 0), Color.White * fade);
            // The second copy sits maxPos pixels right of the first, so it fills the gap the first
            // leaves as it slides off.
            spriteBatch.Draw(starfield, new Vector2(maxPos - scrollPos, 0), Color.White * fade);
            spriteBatch.End();
        }
    }
}
