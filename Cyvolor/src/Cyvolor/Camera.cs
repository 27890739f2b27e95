/*
 * Eases pos toward targetPos by 7.5 percent of the remaining gap on each update call, so the
 * camera slows as it nears the target.
 */
using Microsoft.Xna.Framework;

namespace Cyvolor
{
    class Camera
    {
        public Vector2 pos;
        public Vector2 targetPos;

        private float speed = 0.075f;

        public Camera(Vector2 pos)
        {
            this.pos = pos;
        }

        public void update()
        {
            Vector2 distanceToTarget = (targetPos - pos) * speed;

            pos += distanceToTarget;
        }
    }
}
