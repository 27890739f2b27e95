/*
 * Holds a Vector2 size, an image string and an integer array, without behavior.
 */
using Microsoft.Xna.Framework;

namespace FileTypes
{
    public class Part
    {
        public Vector2 size;
        public string image;
        public int[] collision;
    }
}
