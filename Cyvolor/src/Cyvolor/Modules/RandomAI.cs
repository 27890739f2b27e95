/*
 * Drives its ship randomly. When the countdown reaches zero, it picks a new countdown from 1 to
 * maxTicks and sets each velocity axis to -1, 0 or 1. It then holds that velocity, decrementing
 * once per update, until the count runs out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Cyvolor.Modules
{
    class RandomAI : Module
    {
        private int ticksLeft = 0;
        private int maxTicks = 50;

        private Random rand = new Random();
        public override void update(Part parentPart, Ship parentShip, Region region)
        {
            if (ticksLeft == 0)
            {
                ticksLeft = rand.Next(1, maxTicks + 1);

                parentShip.vel.X = rand.Next(-1, 2);
                parentShip.vel.Y = rand.Next(-1, 2);
            }
            else
            {
                ticksLeft--;
            }
        }
        public override void interact(Entity player, Part parentPart, Ship parentShip, Region region) { }
        public override void draw(SpriteBatch spriteBatch, Ship parentShip, Region region) { }
    }
}
