/*
 * Represents one placed ship part, loaded by name from a PartFile. It animates through the frames
 * of its current state and forwards update and interact calls to its modules. The two-name
 * changeState plays a transition state first, and update switches to the target state when the
 * transition's last frame ends. The current state also selects the collision array used by
 * getCollision and the frame returned by getImageRect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using FileTypes;
using Cyvolor.Modules;

namespace Cyvolor
{
    public class Part
    {
        public string name;
        public Vector2 pos;
        public Vector2 size;
        public string image;
        public Texture2D texture;
        public string currentState;
        public bool fillBG;
        public string transitionTo = "";
        public List<Module> modules = new List<Module>();

        private Dictionary<string, PartFile.State> states;
        private int currentFrame = 0;
        private int ticksPerFrame;
        private int elapsedTicks = 0;

        public Part(string name, Vector2 pos, ContentManager content, GraphicsDeviceManager graphics)
        {
            // The part data is read from the Parts folder and the texture from the Images folder;
            // each module named in the file is created through Module.getModule.
            PartFile partFile = content.Load<PartFile>(@"Parts\" + name);
            this.name = name;
            this.pos = pos;
            this.size = partFile.size;
            this.image = partFile.image;
            this.currentState = partFile.defaultState;
            this.fillBG = partFile.fillBG;
            this.ticksPerFrame = partFile.ticksPerFrame;
            this.states = partFile.states;

            foreach (string modName in partFile.modules)
            {
                modules.Add(Module.getModule(modName, content, graphics));
            }

            this.texture = content.Load<Texture2D>(@"Images\" + image);
        }

        public void update(Ship pShip, Region region)
        {
            //Tick Timer
            if (elapsedTicks >= ticksPerFrame) //Don't update every tick
            {
                if (currentFrame == states[currentState].frames.Count() - 1) //If this is last frame
                {
                    if (transitionTo != "")
                    {
                        // A pending transition takes effect only after its last frame has been
                        // shown, and the new state starts at frame 0.
                        currentState = transitionTo;
                        transitionTo = "";
                    }

                    currentFrame = 0; //Go to first frame
                }
                else
                {
                    currentFrame++; //Advance to next frame
                }

                // Resetting here gives one frame per ticksPerFrame + 1 updates, for example every
                // fourth update when ticksPerFrame is 3.
                elapsedTicks = 0;
            }
            else
            {
                elapsedTicks++;
            }

            //Update Modules
            foreach (Module module in modules)
            {
                // Modules run after the animation step, so a state change they make is animated
                // from the next update on.
                module.update(this, pShip, region);
            }
        }

        public void interact(Entity player, Ship pShip, Region region)
        {
            foreach (Module module in modules)
            {
                module.interact(player, this, pShip, region);
            }
        }

        public void changeState(string newState)
        {
            changeState(newState, false);
        }

        /// <summary>
        /// With keepFrame true the frame index carries over, so the new state needs at least that
        /// many frames.
        /// </summary>
        public void changeState(string newState, bool keepFrame)
        {
            if (!keepFrame)
                currentFrame = 0;
            currentState = newState;
        }

        public void changeState(string newState, string transitionState)
        {
            changeState(newState, transitionState, false);
        }

        /// <summary>
        /// Queues newState in transitionTo and plays transitionState now; update makes the switch
        /// when the transition's last frame ends.
        /// </summary>
        public void changeState(string newState, string transitionState, bool keepFrame)
        {
            transitionTo = newState;
            changeState(transitionState, keepFrame);
        }

        public Rectangle getImageRect()
        {
            // An unknown state name throws from the dictionary lookup.
            return states[currentState].frames[currentFrame];
        }

        public int getCollision(int posX, int posY)
        {
            // Collision values are stored row by row in part-local cells. For example, with width
            // 4, cell (1, 2) is index 1 + 2 * 4 = 9.
            return states[currentState].collision[posX + (posY * (int)size.X)];
        }
    }
}
