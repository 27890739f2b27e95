/*
 * Caches part data and part images from a content manager, keyed by part name. Each lookup first
 * calls loadIfNew, which loads the "Parts" asset and the "Images" texture on a name's first
 * request and stores both in parallel dictionaries, so later calls reuse them.
 */
using System.Collections.Generic;
using System.Linq;
using FileTypes;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Cyvolor
{
    internal class PartLibrary
    {
        /// <summary>
        /// Keeps the same keys as partImages, because loadIfNew adds to both together.
        /// </summary>
        private Dictionary<string, FileTypes.Part> parts;
        private Dictionary<string, Texture2D> partImages;
        private ContentManager content;

        public PartLibrary(ContentManager content) {
            this.content = content;

            this.parts = new Dictionary<string, FileTypes.Part>();
            this.partImages = new Dictionary<string, Texture2D>();
        }

        private FileTypes.Part getPart(string name)
        {
            this.loadIfNew(name);

            return this.parts[name];
        }

        public Texture2D getImage(string name)
        {
            this.loadIfNew(name);

            return this.partImages[name];
        }

        public Vector2 getSize(string name)
        {
            FileTypes.Part part = this.getPart(name);

            return part.size;
        }

        public int getCollision(string name, int posX, int posY)
        {
            FileTypes.Part part = this.getPart(name);

            // Collision is a flat row-major array; with width 4, position (1, 2) reads index 9.
            return part.collision[posX + posY * (int)part.size.X];
        }

        public bool partExists(string name)
        {
            return true;
        }

        private void loadIfNew(string name)
        {
            if (!parts.ContainsKey(name))
            {
                // This part is new, load it from file
                FileTypes.Part part = content.Load<FileTypes.Part>("Parts\\"+name);
                // Both loads finish before either Add, so a failed image load leaves neither
                // dictionary changed.
                Texture2D partImage = content.Load<Texture2D>("Images\\" + name);

                // and add it to the library
                parts.Add(name, part);
                partImages.Add(name, partImage);
            }
        }
    }
}
