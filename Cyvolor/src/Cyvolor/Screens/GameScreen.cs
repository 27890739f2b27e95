/*
 * Runs the in-game screen of a tile-based ship game. Each update reads keyboard and mouse input
 * through a key configuration, moves the player and lets it interact with ship parts. In its build
 * and delete modes it edits the active ship's rooms and parts. It then updates the region and
 * points the camera at the player. Draw renders the active ship, the player, a preview for the
 * current mode, optional debug text, a mode label and any open popup, all inside one SpriteBatch
 * Begin/End pair. World positions are in tiles, and getPan, getDrawRect and getPos convert between
 * tiles and screen pixels around the camera for all drawing, hit tests and previews.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using Cyvolor.Modules;

namespace Cyvolor.Screens
{
    /// <summary>
    /// Holds the active region, ship, player and camera plus several edge-detection flags. A
    /// one-press action compares the current key or mouse state with its flag, so it fires once per
    /// press rather than on every frame the button is held.
    /// </summary>
    class GameScreen : Screen
    {
        //Content
        ContentManager content;
        GraphicsDeviceManager graphics;

        //Options
        Ship activeShip;
        /// <summary>
        /// Pixel size of one tile; every conversion between tile coordinates and screen pixels
        /// multiplies or divides by it, so with zero pan tile x 3 is drawn at pixel 60.
        /// </summary>
        Vector2 tileSize = new Vector2(20, 20);
        Texture2D whitePixel;
        SpriteFont font;
        Entity activePlayer;
        Camera activeCamera;
        KeyConfig kConfig;
        Region activeRegion;
        /// <summary>
        /// Selects which editing branch update runs, which preview draw shows and which label is
        /// printed; only the values 0 to 4 are set here.
        /// </summary>
        int playerMode = 0;
        //Player modes = 
        // 0: Normal
        // 1: Build Room Mode
        //2: Delete Room
        //3: Build Part Mode
        //4: Delete Part
        int selectedPart = 0;
        /// <summary>
        /// Must match the number of names getPartName maps (indices 0 to 8), because part cycling
        /// wraps at totalParts - 1; any index past that table gets an empty name.
        /// </summary>
        int totalParts = 9;
        /// <summary>
        /// Edge flags that stay true while the interact or debug key is still held from a press
        /// that was already handled.
        /// </summary>
        bool interactDown = false;
        bool debugDown = false;

        //Debug
        bool debugEnabled = false;
        /// <summary>
        /// Debug readouts, filled in by update only while debug is enabled and then printed by
        /// draw.
        /// </summary>
        bool isAirborne = false;
        Vector2 adjust = Vector2.Zero;
        bool canInteract = false;
        int framerate = 0;

        //Build room mode
        bool buildingRoom = false; //If we are building a room
        /// <summary>
        /// When false, a new room is refused if it touches or overlaps an existing room once it has
        /// been grown by one tile on each side.
        /// </summary>
        bool roomsCanOverlap = false;
        /// <summary>
        /// Unrounded tile coordinate where the left button went down; on release, getRect combines
        /// it with the release point to form the room.
        /// </summary>
        Vector2 startPos = Vector2.Zero; //Start position of creating a new room
        bool deletingRoom = false;

        
        /// <summary>
        /// Edge flags for part cycling, part placing and part deleting, so that each press acts
        /// only once.
        /// </summary>
        bool switchPart = false;
        bool buildingPart = false;
        bool deletingPart = false;
    
        //Construct and initialize the game screen
        public GameScreen(ContentManager content, GraphicsDeviceManager graphics)
        {
            this.graphics = graphics;
            this.content = content;

            //Load our key configuration
            kConfig = new KeyConfig("Keys.cfg");

            //The region the ship is in, so that it can access other ships
            activeRegion = new Region(new Vector2(400, 400));

            //Add our created ships to the region
            activeShip = new Ship(new Vector2(10, 10));
            // Rooms are rectangles in tile units. The free column 16, between the room ending at
            // 16 and the one starting at 17, is the one-tile gap that the non-overlap rule in
            // build room mode also requires.
            activeShip.addRoom(new Rectangle(0, 0, 16, 14));
            activeShip.addRoom(new Rectangle(17, 5, 20, 9));
            activeShip.addRoom(new Rectangle(38, 0, 16, 14));
            activeShip.addRoom(new Rectangle(17, 0, 20, 4));
            //Add part locations
            activeShip.addPart("Window", new Vector2(3, 2), content, graphics);
            // Parts are created by name at tile positions, with the content manager and graphics
            // device passed along to each one.
            activeShip.addPart("Door", new Vector2(14, 10), content, graphics);
            activeShip.addPart("Door", new Vector2(35, 10), content, graphics);
            activeShip.addPart("Computer", new Vector2(49, 11), content, graphics);
            activeShip.addPart("Door", new Vector2(35, 0), content, graphics);
            activeShip.addPart("Platform", new Vector2(38, 4), content, graphics);
            activeShip.addPart("Platform", new Vector2(38, 9), content, graphics);
            activeShip.addPart("Platform", new Vector2(42, 9), content, graphics);
            activeShip.addPart("Helm", new Vector2(18, 1), content, graphics);
            activeShip.addPart("Radar", new Vector2(22, 1), content, graphics);
            activeShip.addPart("Airlock", new Vector2(24, 9), content, graphics);
            //Add our ship to our region
            activeRegion.ships.Add(activeShip);

            //Create other ships to test other areas
            Ship newShip = new Ship(new Vector2(100, 100));
            newShip.addRoom(new Rectangle(0, 0, 10, 10));
            newShip.addRoom(new Rectangle(11, 0, 10, 10));
            newShip.addPart("Door", new Vector2(8, 6), content, graphics);
            newShip.addPart("Airlock", new Vector2(1, 5), content, graphics);
            newShip.addPart("Radar", new Vector2(18, 7), content, graphics);
            //Add it to our region
            activeRegion.ships.Add(newShip);

            // newShip is reused for each further ship, and each ship is added to the region before
            // the variable is pointed at the next, so the earlier ships stay in the region's list.
            newShip = new Ship(new Vector2(150, 300));
            newShip.addRoom(new Rectangle(0, 0, 40, 5));
            //Add it to our region
            activeRegion.ships.Add(newShip);

            newShip = new Ship(new Vector2(300, 200));
            newShip.addRoom(new Rectangle(0, 0, 5, 5));
            newShip.addPart("RandomAI", new Vector2(2, 2), content, graphics);
            //Add it to our region
            activeRegion.ships.Add(newShip);

            //Create our player entity
            activePlayer = new Entity(new Vector2(5, 11), content);
            //Recieve event to change ship
            activePlayer.switchActiveShip += switchActiveShip;
            //Add our player to our ship
            activeShip.entities.Add(activePlayer);

            //Create our camera
            activeCamera = new Camera(activePlayer.pos + (activePlayer.size / 2));

            //Load textures + fonts
            whitePixel = content.Load<Texture2D>("Images\\WhitePixel");
            // The font is used by draw for the debug lines and the mode label.
            font = content.Load<SpriteFont>("SpriteFont1");
        }

        //Update the screen every frame
        public override void update(GameTime gameTime)
        {

            //Do not update the screen if a popup is active
            if (isPopupActive(activeShip) == null) {
                //Open pause menu
                if (Keyboard.GetState().IsKeyDown(kConfig.getKey("pause")))
                {
                    // Checked on every frame the pause key is down, handing a new PauseMenu and
                    // the PausePrevious action to the screen-change handler.
                    onNewScreen(this, new PauseMenu(content, graphics), Screen.SwitchAction.PausePrevious);

                }

                //Move the player left or right
                if (Keyboard.GetState().IsKeyDown(kConfig.getKey("moveLeft")))
                {
                    //Move player left
                    activePlayer.vel.X = -(activePlayer.maxVel.X);
                }
                else if (Keyboard.GetState().IsKeyDown(kConfig.getKey("moveRight")))
                {
                    //Move player right
                    activePlayer.vel.X = activePlayer.maxVel.X;
                }
                else
                {
                    //Stop player from moving
                        activePlayer.vel.X = 0;
                }

                //Jump the player
                if (Keyboard.GetState().IsKeyDown(kConfig.getKey("jump")))
                {
                    // Called on every frame the jump key is held, with the active ship passed in;
                    // whether a jump happens is decided inside Entity.jump.
                    activePlayer.jump(activeShip);
                }

                //Limit the number of times the key button will activate if held down
                if (Keyboard.GetState().IsKeyDown(kConfig.getKey("interact")) & !interactDown)
                {
                    //Set the flag
                    interactDown = true;

                    //Interact with any part the user is overlapping, if they are not overlapping then nothing should happen.
                    //Iterate through all parts in the current ship
                    foreach (Part part in activeShip.parts)
                    {
                        // Every part the player overlaps is interacted with, not only the first,
                        // so two stacked parts both respond to one press.
                        if (activePlayer.overlaps(part.pos, part.size))
                        {
                            part.interact(activePlayer, activeShip, activeRegion);
                        }
                    }
                }
                else if (!Keyboard.GetState().IsKeyDown(kConfig.getKey("interact")) & interactDown)
                {
                    //Button is no longer being pressed, reset the flag
                    interactDown = false;
                }

                //Player mode switching
                if (Keyboard.GetState().IsKeyDown(kConfig.getKey("defaultMode")))
                {
                    // Only the first held mode key in this chain takes effect; with no mode key
                    // held, the mode stays as it was.
                    playerMode = 0;
                }
                else if (Keyboard.GetState().IsKeyDown(kConfig.getKey("buildRoomMode")))
                {
                    playerMode = 1;

                }
                else if (Keyboard.GetState().IsKeyDown(kConfig.getKey("deleteRoomMode")))
                {
                    playerMode = 2;
                }
                else if (Keyboard.GetState().IsKeyDown(kConfig.getKey("buildPartMode")))
                {
                    playerMode = 3;
                }
                else if (Keyboard.GetState().IsKeyDown(kConfig.getKey("deletePartMode")))
                {
                    playerMode = 4;
                }

                //A room still being dragged is dropped when leaving build room mode
                if (playerMode != 1)
                {
                    // Leaving build room mode mid-drag drops the drag, so returning to the mode
                    // does not finish a stale room from the old startPos.
                    buildingRoom = false;
                }

                //Player modes
                if (playerMode == 1)
                {
                    //Add a rectangle that is clicked by the mouse
                    if (Mouse.GetState().LeftButton == ButtonState.Pressed & !buildingRoom)
                    {
                        //Record our rectangle start position
                        buildingRoom = true;
                        // Mouse pixels are converted to unrounded tile coordinates using the pan
                        // for the camera's current position; rounding is left to getRect.
                        startPos = getPos(new Vector2(Mouse.GetState().X, Mouse.GetState().Y), tileSize, Vector2.One, getPan(activeCamera.pos));
                    }
                    else if (Mouse.GetState().LeftButton == ButtonState.Released & buildingRoom)
                    {

                        //Create our room on the ship
                        buildingRoom = false; //We are finished drawing

                        //Get the second corner of the rectangle
                        Vector2 endPos = getPos(new Vector2(Mouse.GetState().X, Mouse.GetState().Y), tileSize, Vector2.One, getPan(activeCamera.pos));
                        // getRect floors the smaller corner and rounds up the larger one. A drag
                        // from (2.3, 4.7) to (5.1, 1.2) therefore gives origin (2, 1) and size 4
                        // by 4, whichever direction it was dragged.
                        Rectangle room = getRect(startPos, endPos); //Create the rectangle

                        if (roomsCanOverlap)
                        {
                            activeShip.addRoom(room); //Add the room to the ship
                        }
                        else
                        {
                            bool intersects = false;
                            Rectangle start = room;
                            // Growing only the candidate by one tile makes touching rooms count as
                            // intersecting. Beside a room spanning 0 to 16, a new room starting at
                            // x 16 grows to 15 and is refused. One starting at 17 grows to 16,
                            // which Intersects treats as merely touching, so it is allowed.
                            start.Inflate(1, 1);
                            foreach (Rectangle validRoom in activeShip.rooms)
                            {
                                if (validRoom.Intersects(start))
                                {
                                    intersects = true;
                                    break;
                                }
                            }
                            if (!intersects)
                            {
                                activeShip.addRoom(room); //Add the room to the ship
                            }
                        }
                    }
                }
                else if (playerMode == 2)
                {
                    //Remove a rectangle that is selected by the mouse
                    if (Mouse.GetState().LeftButton == ButtonState.Pressed & !deletingRoom)
                    {
                        // Deletion happens once per press; the flag blocks further deletions until
                        // the button is released.
                        deletingRoom = true;
                        Vector2 point = getPos(new Vector2(Mouse.GetState().X, Mouse.GetState().Y), tileSize, Vector2.One, getPan(activeCamera.pos));
                        // Matching rooms are gathered first and removed after the loop, because
                        // removing from rooms while enumerating it would throw.
                        List<Rectangle> toDelete = new List<Rectangle>();

                        foreach (Rectangle room in activeShip.rooms)
                        {
                            // The strict comparisons test the unrounded point, so any click inside
                            // a room's tiles selects it. Rooms the player currently overlaps are
                            // skipped and kept.
                            if (point.X > room.Left & point.X < room.Right & point.Y > room.Top & point.Y < room.Bottom)
                            {
                                //See if we're not colliding with a player
                                if (activePlayer.overlaps(new Vector2(room.X, room.Y), new Vector2(room.Width, room.Height)) == false)
                                {
                                    //We can delete this room
                                    toDelete.Add(room);


                                }
                            }
                        }
                        foreach (Rectangle room in toDelete)
                        {
                            // Rectangle is a value type, so Remove deletes the first room in the
                            // list that is equal to it.
                            activeShip.rooms.Remove(room);

                        }
                    }
                    else if (Mouse.GetState().LeftButton == ButtonState.Released & deletingRoom)
                    {
                        deletingRoom = false;
                    }

                      

                }
                else if (playerMode == 3)
                {
                    //Switch which part they are building with
                    if (Keyboard.GetState().IsKeyDown(kConfig.getKey("partSelectForward")) & !switchPart)
                    {
                        switchPart = true;

                        // Cycling wraps both ways: with totalParts 9, forward from 8 goes to 0 and
                        // back from 0 goes to 8.
                        if (selectedPart < (totalParts - 1))
                        {
                            selectedPart++;
                        }
                        else
                        {
                            selectedPart = 0;
                        }

                    }
                    else if (Keyboard.GetState().IsKeyDown(kConfig.getKey("partSelectBack")) & !switchPart)
                    {
                        switchPart = true;

                        if (selectedPart > 0)
                        {
                            selectedPart--;
                        }
                        else
                        {
                            selectedPart = (totalParts - 1);
                        }
                    }
                    else if (!Keyboard.GetState().IsKeyDown(kConfig.getKey("partSelectForward")) & !Keyboard.GetState().IsKeyDown(kConfig.getKey("partSelectBack")) & switchPart)
                    {
                        switchPart = false;

                    }

                    if (Mouse.GetState().LeftButton == ButtonState.Pressed & !buildingPart)
                    {
                        buildingPart = true;

                        Vector2 place = getPos(new Vector2(Mouse.GetState().X, Mouse.GetState().Y), tileSize, Vector2.One, getPan(activeCamera.pos));
                        // Flooring snaps the point to the tile under the cursor, so (12.6, 3.2)
                        // becomes (12, 3).
                        Vector2 finalPos = new Vector2((float)Math.Floor(place.X), (float)Math.Floor(place.Y)); //Round position to nearest block
                        // One part is added per press, named by the current selection, with no
                        // check against rooms or existing parts.
                        activeShip.parts.Add(new Part(getPartName(selectedPart), finalPos, content, graphics));
                    }
                    else if (Mouse.GetState().LeftButton == ButtonState.Released & buildingPart)
                    {
                        buildingPart = false;
                    }
                }
                else if (playerMode == 4)
                {
                    //Remove a part that is selected by the mouse
                    if (Mouse.GetState().LeftButton == ButtonState.Pressed & !deletingPart)
                    {
                        deletingPart = true;

                        List<Part> toDelete = new List<Part>();

                        foreach (Part part in activeShip.parts)
                        {
                            // Part deletion hit-tests in screen pixels against each part's drawn
                            // rectangle, unlike room deletion, which tests in tile coordinates.
                            // Every part under the cursor is removed.
                            Rectangle drawRect = getDrawRect(part.size, part.pos, tileSize, Vector2.One, getPan(activeCamera.pos));

                            if (drawRect.Contains(Mouse.GetState().X, Mouse.GetState().Y))
                            {
                                toDelete.Add(part);
                            }
                        }

                        foreach (Part part in toDelete)
                        {
                            activeShip.parts.Remove(part);
                        }
                    }
                    else if (Mouse.GetState().LeftButton == ButtonState.Released & deletingPart)
                    {
                        deletingPart = false;
                    }
                }

                //Enable/disable debug
                if (Keyboard.GetState().IsKeyDown(kConfig.getKey("debug")) & !debugDown)
                {
                    //Set the debugDown state to down
                    debugDown = true;

                    //Toggle debug mode
                    if (!debugEnabled)
                    {
                        debugEnabled = true;
                    }
                    else
                    {
                        debugEnabled = false;
                    }
                }
                else if (!Keyboard.GetState().IsKeyDown(kConfig.getKey("debug")) & debugDown)
                {
                    //Set the debugDown state to up
                    debugDown = false;
                }
            }
            else
            {
                //If we have a popup active, clear any input
                activePlayer.vel.X = 0f;
            }

            //Update our gameobjects
            activeRegion.update();
            // This runs whether or not a popup is open, so the region keeps updating while input
            // is frozen. The camera target is the player's centre taken after the region update.
            activeCamera.targetPos = activePlayer.pos + (activePlayer.size / 2);
            activeCamera.update();

            //Debug logic
            if (debugEnabled)
            {
                // These values are only recomputed while debug is on, so they keep their last
                // values once it is turned off.
                isAirborne = activePlayer.airborne(activeShip);

                canInteract = false;
                foreach (Part part in activeShip.parts)
                {
                    if (activePlayer.overlaps(part.pos, part.size))
                    {
                        canInteract = true;
                    }
                }

                // An ElapsedGameTime.Milliseconds of 16 gives 1 / 0.016 = 62.5, which is truncated
                // to 62.
                framerate = (int)(1 / (gameTime.ElapsedGameTime.Milliseconds / 1000f));
            }
        }

        //Draw every gameobject
        public override void draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

            // Begin with default settings draws sprites in call order, so later calls cover
            // earlier ones. The order is ship, player, mode preview, debug text, mode label and
            // finally any popup on top.
            spriteBatch.Begin();

            //Draw our ship
            drawShip(activeShip, spriteBatch);

            //Draw our entities
            drawPlayer(activePlayer, spriteBatch);

            //DrawModePreview
            if (playerMode == 1)
            {
                Vector2 cur = getPos(new Vector2(Mouse.GetState().X, Mouse.GetState().Y), tileSize, Vector2.One, getPan(activeCamera.pos));
                Color curColor = Color.Green;
                if (buildingRoom)
                {
                    Rectangle newRoom = getRect(startPos, cur);

                    // c tints the room preview and curColor tints the cursor. Both turn red when
                    // the dragged room, grown by one tile as in update, would be refused, so the
                    // preview shows what releasing the button will do.
                    Color c = Color.Green;
                    foreach (Rectangle room in activeShip.rooms)
                    {
                        Rectangle preview = newRoom;
                        preview.Inflate(1, 1);
                        if (room.Intersects(preview) & !roomsCanOverlap)
                        {
                            c = Color.Red;
                            curColor = Color.Red;
                            break;
                        }
                    }
                    spriteBatch.Draw(whitePixel, getDrawRect(newRoom, tileSize, Vector2.One, getPan(activeCamera.pos)), c * 0.5f);
                }

                // The cursor is a single tile at the floored tile position under the mouse.
                Rectangle cursor = getDrawRect(Vector2.One, new Vector2((float)Math.Floor(cur.X), (float)Math.Floor(cur.Y)), tileSize, Vector2.One, getPan(activeCamera.pos));


                //Draw the cursor
                if (curColor != Color.Red)
                {
                    foreach (Rectangle room in activeShip.rooms)
                    {
                        Rectangle pos = room; pos.Inflate(1, 1);
                        // Even when no drag is active, the cursor turns red when its tile lies
                        // inside any room grown by one tile, marking tiles next to or inside
                        // existing rooms.
                        if (pos.Contains((int)Math.Floor(cur.X), (int)Math.Floor(cur.Y)) & !roomsCanOverlap)
                        {
                            curColor = Color.Red;
                            break;
                        }
                    }
                }
                // With overlap allowed, the cursor stays green because both checks require
                // roomsCanOverlap to be false.
                spriteBatch.Draw(whitePixel, cursor, curColor);
            }
            else if (playerMode == 2)
            {
                Vector2 cur = getPos(new Vector2(Mouse.GetState().X, Mouse.GetState().Y), tileSize, Vector2.One, getPan(activeCamera.pos));

                foreach (Rectangle room in activeShip.rooms)
                {
                    // Uses the same strict point-in-room test as deletion in update, but it also
                    // highlights rooms the player overlaps, which a click would not delete.
                    Rectangle preview = room; //Make a copy to modify

                    //Check for collissions
                    if (cur.X > room.Left & cur.X < room.Right & cur.Y > room.Top & cur.Y < room.Bottom)
                    {
                        //Draw as an indicator
                        spriteBatch.Draw(whitePixel, getDrawRect(preview, tileSize, Vector2.One, getPan(activeCamera.pos)), Color.Red * 0.5f);
                    }
                }
            }
            else if (playerMode == 3)
            {
                //Draw the preview of the selected part
                Vector2 cur = getPos(new Vector2(Mouse.GetState().X, Mouse.GetState().Y), tileSize, Vector2.One, getPan(activeCamera.pos));
                // Follows the same index as placement in update, so the preview always shows the
                // part a click would add.
                string type = getPartName(selectedPart);

                //Preview the part
                Part ppart = new Part(type, cur, content, graphics);
                // A temporary Part is built each frame only for this preview and is never added to
                // the ship. Its position is floored when drawn, so it sits on the tile where a
                // click would place it.
                spriteBatch.Draw(ppart.texture, getDrawRect(ppart.size, new Vector2((float)Math.Floor(ppart.pos.X), (float)Math.Floor(ppart.pos.Y)), tileSize, Vector2.One, getPan(activeCamera.pos)), ppart.getImageRect(), Color.Green * 0.5f);
            }

            //Draw our debug information
            if (debugEnabled)
            {
                // Debug lines are stacked 20 pixels apart from the top-left corner; the airborne,
                // interact and framerate values come from update.
                spriteBatch.DrawString(font, "Pos: " + activePlayer.pos.X + ", " + activePlayer.pos.Y, new Vector2(0, 0), Color.Red);
                spriteBatch.DrawString(font, "Camera: " + activeCamera.pos.X + ", " + activeCamera.pos.Y, new Vector2(0, 20), Color.Red);
                spriteBatch.DrawString(font, "Vel: " + (activePlayer.vel.X) + ", " + activePlayer.vel.Y, new Vector2(0, 40), Color.Red);
                spriteBatch.DrawString(font, "Airborne: " + isAirborne.ToString(), new Vector2(0, 60), Color.Red);
                spriteBatch.DrawString(font, "Adjust: " + adjust.X + ", " + adjust.Y, new Vector2(0, 80), Color.Red);
                spriteBatch.DrawString(font, "CanInteract: " + canInteract.ToString(), new Vector2(0, 100), Color.Red);
                spriteBatch.DrawString(font, "MousePos(Raw): " + Mouse.GetState().X + ", " + Mouse.GetState().Y, new Vector2(0, 120), Color.Red);
                Vector2 mousePos = getPos(new Vector2(Mouse.GetState().X, Mouse.GetState().Y), tileSize, Vector2.One, getPan(activeCamera.pos));
                spriteBatch.DrawString(font, "MousePos(Coord): " + mousePos.X + ", " + mousePos.Y, new Vector2(0, 140), Color.Red);
                spriteBatch.DrawString(font, "MousePos(Int): " + Math.Floor(mousePos.X) + ", " + Math.Floor(mousePos.Y), new Vector2(0, 160), Color.Red);
                spriteBatch.DrawString(font, "Framerate: " + framerate, new Vector2(0, 180), Color.Red);
            }

            // A mode value outside 0 to 4 leaves the label empty.
            string mode = "";
            switch (playerMode)
            {
                case 0:
                    mode = "Default Mode";
                    break;
                case 1:
                    mode = "Build Room";
                    break;
                case 2:
                    mode = "Delete Room";
                    break;
                case 3:
                    // The label shows the selected part's name so the player can see the current
                    // choice while cycling.
                    mode = "Build Part (" + getPartName(selectedPart) + ")";
                    break;
                case 4:
                    mode = "Delete Part";
                    break;
            }
            // The label sits 20 pixels above the bottom of the preferred back-buffer height.
            spriteBatch.DrawString(font, mode, new Vector2(0, graphics.PreferredBackBufferHeight - 20), Color.Red);

            //Draw any active popups
            Module popup = isPopupActive(activeShip);
            // Uses the same lookup as update, so the popup drawn is the one that is blocking
            // input.
            if (popup != null)
            {
                popup.draw(spriteBatch, activeShip, activeRegion);
            }

            spriteBatch.End();
        }

        //Get name according to corresponding number
        private string getPartName(int partNum)
        {
            // The index order sets the cycling order in build part mode.
            switch (partNum)
            {
                case 0:
                    return "Computer";
                case 1:
                    return "Barrier";
                case 2:
                    return "Door";
                case 3:
                    return "Window";
                case 4:
                    return "Platform";
                case 5:
                    return "Radar";
                case 6:
                    return "Helm";
                case 7:
                    return "Airlock";
                case 8:
                    return "RandomAI";
            }
            // Any index outside 0 to 8 yields an empty name.
            return "";
        }

        //Draw the player
        private void drawPlayer(Entity player, SpriteBatch spriteBatch)
        {
            //Apply effects to texture
            Rectangle texPos = getDrawRect(player.size, player.pos, tileSize, Vector2.One, getPan(activeCamera.pos));

            // Only the sprite effect differs between the two branches: facing left mirrors the
            // frame horizontally. The source rectangle comes from the entity, given the active
            // ship.
            if (player.faceRight)
            {
                //Facing right
                spriteBatch.Draw(player.getImage(), texPos, player.getImageRect(activeShip), Color.White, 0f, new Vector2(0, 0), SpriteEffects.None, 0f);
            }
            else
            {
                //Facing left
                spriteBatch.Draw(player.getImage(), texPos, player.getImageRect(activeShip), Color.White, 0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0f);
            }
        }
        
        //Draw the ship's room's and parts
         private void drawShip(Ship ship, SpriteBatch spriteBatch)
         {
             //Draw the outline of our ship
             spriteBatch.Draw(whitePixel, getDrawRect(activeShip.getHullRect(1), tileSize, Vector2.One, getPan(activeCamera.pos)), Color.DimGray); //Full


             //Draw the ship's room's (icons)
             foreach (Rectangle room in ship.rooms)
             {

                 //Draw each rectangle
                 Rectangle pos = getDrawRect(room, tileSize, Vector2.One, getPan(activeCamera.pos));
                 // Rooms are drawn after the hull rectangle, so they show in a lighter gray over
                 // its dim outline.
                 spriteBatch.Draw(whitePixel, pos, Color.DarkGray);
             }

             //Draw any room parts
             foreach (Part part in ship.parts)
             {
                 // Parts with fillBG get a room-coloured backing here, in a separate loop that
                 // runs before any part texture, so no backing covers another part's texture.
                 if (part.fillBG)
                 {
                     Rectangle pos = getDrawRect(part.size, part.pos, tileSize, Vector2.One, getPan(activeCamera.pos));
                     spriteBatch.Draw(whitePixel, pos, Color.DarkGray);
                 }
             }

             //Draw each part
             foreach (Part part in ship.parts)
             {
                 Vector2 size = part.size;
                 Color color = Color.White;
                 // In delete part mode, parts under the mouse are tinted red using the same pixel
                 // test that update uses to delete them.
                 if (playerMode == 4)
                 {
                     Rectangle test = getDrawRect(size, part.pos, tileSize, Vector2.One, getPan(activeCamera.pos));
                     if (test.Contains(Mouse.GetState().X, Mouse.GetState().Y))
                     {
                         color = Color.Red;
                     }
                 }
                 Rectangle pos = getDrawRect(size, part.pos, tileSize, Vector2.One, getPan(activeCamera.pos));
                 spriteBatch.Draw(part.texture, pos, part.getImageRect(), color);
             }
         }

         //Get a location to draw a rectangle on the screen. Default params
         private Rectangle getDrawRect(Rectangle src, Vector2 tileSize)
         {
             // Unit scale and zero pan: the rectangle lands at its tile position times tileSize
             // with no camera offset.
             return getDrawRect(src, tileSize, Vector2.One, Vector2.Zero);
         }

         //Get a location to draw a rectangle on the screen. Default params
         private Rectangle getDrawRect(Vector2 size, Vector2 pos, Vector2 tileSize)
         {
             return getDrawRect(size, pos, tileSize, Vector2.One, Vector2.Zero);
         }

         //Get a location to draw a rectangle on the screen. Based off the tileSize,pan and scale
         private Rectangle getDrawRect(Rectangle src, Vector2 tileSize, Vector2 scale, Vector2 pan)
         {
             // Splits the rectangle into a size and a position for the main overload.
             return getDrawRect(new Vector2(src.Width, src.Height), new Vector2(src.X, src.Y), tileSize, scale, pan);
         }

         //Get a location to draw a rectangle on the screen. Based off the tileSize, pan, scale
         private Rectangle getDrawRect(Vector2 size, Vector2 pos, Vector2 tileSize, Vector2 scale, Vector2 pan)
         {
             Rectangle r = new Rectangle();
             // The position is shifted by the pan in tiles, then scaled to pixels and floored; the
             // size gets no offset. With an 800-pixel-wide buffer, 20-pixel tiles and camera x 15,
             // pan x is 20 - 15 = 5, so a part at x 3 starts at pixel (3 + 5) * 20 = 160.
             r.X = (int)Math.Floor((pos.X + pan.X) * tileSize.X * scale.X);
             r.Y = (int)Math.Floor((pos.Y + pan.Y) * tileSize.Y * scale.Y);
             // Width and height are truncated toward zero by the cast rather than floored.
             r.Width = (int)(size.X * tileSize.X * scale.X);
             r.Height = (int)(size.Y * tileSize.Y * scale.Y);
             return r;
         }

         //Get the position that the mouse is on
         private Vector2 getPos(Vector2 screenPos, Vector2 tileSize, Vector2 scale, Vector2 pan)
         {
             Vector2 pos = new Vector2();
             // This is the inverse of getDrawRect's position step, without rounding: pixel 160
             // with the same pan gives 160 / 20 - 5 = 3.
             pos.X = (screenPos.X / (scale.X * tileSize.X)) - pan.X;
             pos.Y = (screenPos.Y / (scale.Y * tileSize.Y)) - pan.Y;
             return pos;
         }

         //Get the pan which offsets our zooming
         private Vector2 getPan(Vector2 target)
         {
             Vector2 pan = new Vector2();
             // The pan is the tile offset that puts the target at the centre of the screen: half
             // the screen width in tiles minus the target's x, and the same for y.
             pan.X = ((graphics.PreferredBackBufferWidth / tileSize.X) / 2) - target.X;
             pan.Y = ((graphics.PreferredBackBufferHeight / tileSize.Y) / 2) - target.Y;
             return pan;
         }
 
         //Gets a rectangle from two points
         private Rectangle getRect(Vector2 corner1, Vector2 corner2)
         {

             //Create a valid rectangle
             Rectangle r = new Rectangle();
             // Each branch takes, per axis, the smaller coordinate as the floored origin and the
             // larger as the rounded-up far edge, so the rectangle covers both corners. Equal
             // coordinates fall through to the later branches and give a size of 1 for a
             // fractional value and 0 for a whole one.
             if (corner2.X > corner1.X & corner2.Y > corner1.Y)
             {
                 r = new Rectangle((int)Math.Floor(corner1.X), (int)Math.Floor(corner1.Y), (int)(Math.Ceiling(corner2.X) - Math.Floor(corner1.X)), (int)(Math.Ceiling(corner2.Y) - Math.Floor(corner1.Y)));
             }
             else if (corner2.X > corner1.X)
             {
                 r = new Rectangle((int)Math.Floor(corner1.X), (int)Math.Floor(corner2.Y), (int)(Math.Ceiling(corner2.X) - Math.Floor(corner1.X)), (int)(Math.Ceiling(corner1.Y) - Math.Floor(corner2.Y)));
             }
             else if (corner2.Y > corner1.Y)
             {
                 r = new Rectangle((int)Math.Floor(corner2.X), (int)Math.Floor(corner1.Y), (int)(Math.Ceiling(corner1.X) - Math.Floor(corner2.X)), (int)(Math.Ceiling(corner2.Y) - Math.Floor(corner1.Y)));
             }
             else
             {
                 r = new Rectangle((int)Math.Floor(corner2.X), (int)Math.Floor(corner2.Y), (int)(Math.Ceiling(corner1.X) - Math.Floor(corner2.X)), (int)(Math.Ceiling(corner1.Y) - Math.Floor(corner2.Y)));
             }
             return r;
         }

         //Determines if any of the parts in our ship are active and will be drawn preferentially
         private Module isPopupActive(Ship ship)
         {
             // Parts are searched in list order, and the modules within each part in order. The
             // first module with an open popup is returned, or null when there is none.
             foreach (Part part in ship.parts)
             {
                 foreach (Module module in part.modules)
                 {
                     //Test which module is active
                     if (module.popupActive)
                     {
                         return module;
                     }
                 }
             }
             return null;
         }

         //Handle switchShip event from the player
         private void switchActiveShip(Ship newShip)
         {

             //Change our ship
             activeShip = newShip;

             //Change our camera position to prevent it from bugging out
             activeCamera.pos = activePlayer.pos + (activePlayer.size / 2);

         }
    }
}
