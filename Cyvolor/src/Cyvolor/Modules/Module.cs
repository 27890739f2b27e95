using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Cyvolor.Modules
{
    /// <summary>
    /// Base class for the behaviour attached to a part. The game screen calls update, interact and
    /// draw with the part and ship that own the module.
    /// </summary>
    public abstract class Module
    {
        /// <summary>
        /// While any module on the active ship has this set, the game screen ignores player input
        /// and draws this module's interface on top of everything else.
        /// </summary>
        public bool popupActive = false;

        /// <summary>
        /// Updates the module
        /// </summary>
        /// <param name="parentPart">The part that owns this module</param>
        /// <param name="parentShip">The ship that contains the part that owns this module</param>
        public abstract void update(Part parentPart, Ship parentShip, Region region);
        /// <summary>
        /// Called when the player interacts with the module
        /// </summary>
        /// <param name="parentPart">The part that owns this module</param>
        /// <param name="parentShip">The ship that contains the part that owns this module</param>
        public abstract void interact(Entity player, Part parentPart, Ship parentShip, Region region);
        /// <summary>
        /// Draws the module interface
        /// </summary>
        /// <param name="parentShip">The ship this module is on</param>
        public abstract void draw(SpriteBatch spriteBatch, Ship parentShip, Region region);

        /// <summary>
        /// Creates a new module of the named type
        /// </summary>
        /// <param name="name">The name of the type of module</param>
        public static Module getModule(string name, ContentManager content, GraphicsDeviceManager graphics)
        {
            // Names must match exactly, including case.
            switch (name)
            {
                case "testModule":
                    return new TestModule(content, graphics);

                case "door":
                    return new Door();

                case "radar":
                    return new Radar(content, graphics);

                case "helm":
                    return new Helm(content, graphics);

                case "airlock":
                    return new Airlock();

                case "randomai":
                    return new RandomAI();

                default:
                    // An unrecognised name returns null, so callers must check the result before
                    // using it.
                    return null;
            }
        }
    }
}
