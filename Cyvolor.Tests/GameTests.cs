/*
 * Plays the game the way a user would, through GameHarness. Each test starts New Game, moves the
 * player or the ship by setting fields and by holding or pressing keys, then reads private
 * GameScreen fields through GameHarness.Field to check the outcome. A key held with Hold stays
 * down for every following frame until the next Hold, while Press gives one frame down and one up,
 * so one Press triggers an action once. Mouse clicks take window pixels, which Screen works out
 * from ship coordinates after pinning the camera on the player. Each test builds and disposes its
 * own game.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Cyvolor.Screens;
using Xunit;

namespace Cyvolor.Tests
{
    /// <summary>Jobs 5-18, played from New Game with the keys of Keys.cfg.</summary>
    public class GameTests
    {
        /// <summary>
        /// These read private GameScreen fields by name; a renamed field fails here at run time, as
        /// a null reference from GetField, not at compile time.
        /// </summary>
        static Ship ActiveShip(GameScreen game) => GameHarness.Field<Ship>(game, "activeShip");
        static Entity Player(GameScreen game) => GameHarness.Field<Entity>(game, "activePlayer");
        static Region Region(GameScreen game) => GameHarness.Field<Region>(game, "activeRegion");
        /// <summary>
        /// playerMode is 0 in default mode; keys 2 to 5 set it to 1 to 4 in the build and delete
        /// tests below.
        /// </summary>
        static int Mode(GameScreen game) => GameHarness.Field<int>(game, "playerMode");

        /// <summary>Settles the camera on the player and gives the window pixel of a ship position.</summary>
        static Point Screen(GameScreen game, float x, float y)
        {
            Camera camera = GameHarness.Field<Camera>(game, "activeCamera");
            // Setting pos directly means no waiting for the camera to reach its target, so the
            // conversion holds in the same frame; the point used is the player's centre.
            camera.pos = Player(game).pos + Player(game).size / 2;
            // Each ship unit is 20 pixels, with the camera's position 20 units right of and 12
            // units below the window's top left. With the camera at (11, 12.5), ship point (8.5,
            // 6.5) gives ((8.5 + 20 - 11) * 20, (6.5 + 12 - 12.5) * 20) = (350, 120).
            return new Point((int)((x + 20 - camera.pos.X) * 20), (int)((y + 12 - camera.pos.Y) * 20));
        }

        /// <summary>
        /// Clicks a ship position; the pixel is worked out once, before the press and release
        /// frames run.
        /// </summary>
        static void Click(GameHarness run, GameScreen game, float x, float y)
        {
            Point point = Screen(game, x, y);
            run.Click(point.X, point.Y);
        }

        [Fact]
        public void NewGameShowsThePlayersShipInARegionWithThreeOtherShipsAndTheCameraFollows()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                // New Game keeps the star background and main menu in the list but neither draws
                // nor updates them.
                Assert.True(run.Screens.Take(2).All(screen => !screen.canDraw && !screen.canUpdate));
                // Starting layout: four rooms and eleven parts on the player's ship, and four
                // ships in a 400 by 400 region. The part indices used below (1 door, 3 computer, 8
                // helm, 9 radar, 10 airlock) rest on this order.
                Assert.Equal(4, ActiveShip(game).rooms.Count);
                Assert.Equal(11, ActiveShip(game).parts.Count);
                Assert.Equal(new Vector2(400, 400), Region(game).size);
                Assert.Equal(4, Region(game).ships.Count);
                Assert.Equal(0, Mode(game));

                // The expected target (11, 12.5) is this position plus (1, 1.5), the same centre
                // Screen uses; after 10 frames the camera's X has not yet reached 11.
                Player(game).pos = new Vector2(10, 11);
                run.Frames(10);
                Camera camera = GameHarness.Field<Camera>(game, "activeCamera");
                Assert.Equal(new Vector2(11, 12.5f), camera.targetPos);
                Assert.InRange(camera.pos.X, 6.5f, 10.9f);
            }
        }

        [Fact]
        public void PlayerWalksIsStoppedByTheClosedDoorAndJumps()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Entity player = Player(game);

                // Right stays down for all 80 frames, and the walk ends at x 14, short of the
                // closed door's cell that RuleTests finds at (16, 11).
                GameHarness.Hold(Keys.Right);
                run.Frames(80);
                Assert.Equal(14, player.pos.X, 3);

                // Five frames of Left move the player exactly one unit back.
                GameHarness.Hold(Keys.Left);
                run.Frames(5);
                Assert.Equal(13, player.pos.X, 3);

                // With Space held for 20 frames the player rises above y 8 from 11; after release
                // it lands back on 11 within 60 frames.
                GameHarness.Hold(Keys.Space);
                run.Frames(20);
                GameHarness.Hold();
                Assert.True(player.pos.Y < 8);
                run.Frames(60);
                Assert.Equal(11, player.pos.Y, 3);
            }
        }

        [Fact]
        public void InteractOpensTheDoorLetsThePlayerThroughAndClosesIt()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Part door = ActiveShip(game).parts[1];
                // parts[1] is the door; x 13 puts the player next to it.
                Player(game).pos = new Vector2(13, 11);

                // One Press of E starts the opening. The 20 frames after it cover the opening
                // transition, which RuleTests times at 18 updates.
                run.Press(Keys.E);
                Assert.Equal("opening", door.currentState);
                run.Frames(20);
                Assert.Equal("open", door.currentState);

                GameHarness.Hold(Keys.Right);
                run.Frames(20);
                GameHarness.Hold();
                // Past x 16.5 the player has crossed the door's cell at x 16.
                Assert.True(Player(game).pos.X > 16.5f);

                // E on an open door starts closing it; left alone, the door would start closing
                // after 83 open updates, as RuleTests shows.
                run.Press(Keys.E);
                Assert.Equal("closing", door.currentState);
                run.Frames(20);
                Assert.Equal("closed", door.currentState);
            }
        }

        [Fact]
        public void ComputerOpensTheTestPopupUntilEscape()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Part computer = ActiveShip(game).parts[3];
                // parts[3] is the computer, reached from (48, 11).
                Player(game).pos = new Vector2(48, 11);

                // Its single module holds the popup flag, and opening the popup also sets the
                // part's state to active.
                run.Press(Keys.E);
                Assert.True(computer.modules.Single().popupActive);
                Assert.Equal("active", computer.currentState);

                // Escape goes to the open popup: the popup closes, the state returns to default,
                // and no pause menu is pushed.
                run.Press(Keys.Escape);
                Assert.False(computer.modules.Single().popupActive);
                Assert.Equal("default", computer.currentState);
                Assert.Same(game, run.Top);
            }
        }

        [Fact]
        public void HelmArrowMovesTheShipAndASecondClickStopsIt()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Ship ship = ActiveShip(game);
                Part helm = ship.parts[8];
                // parts[8] is the helm, reached from (18, 1) on the upper deck.
                Player(game).pos = new Vector2(18, 1);

                run.Press(Keys.E);
                Assert.True(helm.modules.Single().popupActive);

                // (250, 175) is a window pixel inside the popup, not a ship position, so it goes
                // straight to run.Click; this click sets the velocity to one unit to the right.
                run.Click(250, 175);
                Assert.Equal(new Vector2(1, 0), ship.vel);
                Assert.Equal("right", helm.currentState);
                // At vel (1, 0) the ship moves exactly one unit per frame, so five frames add 5 to
                // X.
                Vector2 moved = ship.pos;
                run.Frames(5);
                Assert.Equal(moved.X + 5, ship.pos.X);

                // The same arrow clicked while moving stops the ship and sets the state to stop.
                run.Click(250, 175);
                Assert.Equal(Vector2.Zero, ship.vel);
                Assert.Equal("stop", helm.currentState);

                run.Press(Keys.Escape);
                Assert.False(helm.modules.Single().popupActive);
            }
        }

        [Fact]
        public void RadarShowsGreenAndOpensTheRegionMap()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Part radar = ActiveShip(game).parts[9];
                Player(game).pos = new Vector2(22, 1);
                // parts[9] is the radar. Two frames let its update set the state, which is green
                // in the starting layout.
                run.Frames(2);
                Assert.Equal("green", radar.currentState);

                run.Press(Keys.E);
                Assert.True(radar.modules.Single().popupActive);
                // Two frames with the map open must run before Escape closes it.
                run.Frames(2);

                run.Press(Keys.Escape);
                Assert.False(radar.modules.Single().popupActive);
            }
        }

        [Fact]
        public void AirlockTakesThePlayerToTheDockedShipAndTheGameFollowsIt()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Ship ship = ActiveShip(game);
                Ship other = Region(game).ships[1];
                Part airlock = ship.parts[10];
                run.Frames(2);
                // ships[1] is the ship the airlock docks with. At the start it is too far away, so
                // the airlock shows red.
                Assert.Equal("red", airlock.currentState);

                // At (46, 100) the two hulls touch, as RuleTests checks, and with the player at
                // (24, 11) beside the airlock the state turns green.
                ship.pos = new Vector2(46, 100);
                Player(game).pos = new Vector2(24, 11);
                run.Frames(2);
                Assert.Equal("green", airlock.currentState);

                // Interacting moves the player into the other ship's entity list, makes that ship
                // active, and places the player at (3, 7) in it.
                run.Press(Keys.E);
                Assert.Same(other, ActiveShip(game));
                Assert.Contains(Player(game), other.entities);
                Assert.DoesNotContain(Player(game), ship.entities);
                Assert.Equal(new Vector2(3, 7), Player(game).pos);
            }
        }

        [Fact]
        public void RandomAIShipDriftsAtRandom()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Ship drifter = Region(game).ships[3];
                Vector2 start = drifter.pos;
                // ships[3] moves at random, so the loop waits up to 500 frames for its first move
                // and stops as soon as the position changes.
                for (int i = 0; i < 500 && drifter.pos == start; i++)
                    run.Frames(1);
                Assert.NotEqual(start, drifter.pos);
            }
        }

        [Fact]
        public void BuildRoomModeAddsADraggedRoomAndRefusesOneTouchingAnother()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Ship ship = ActiveShip(game);
                // Keys 2 to 5 select modes 1 to 4; this one is build room.
                run.Press(Keys.D2);
                Assert.Equal(1, Mode(game));

                // A drag from cell (2, 16) to cell (5, 18) makes a room that includes both end
                // cells: width 5 - 2 + 1 = 4 and height 18 - 16 + 1 = 3.
                Point from = Screen(game, 2.5f, 16.5f), to = Screen(game, 5.5f, 18.5f);
                // Mouse runs no frame of its own, so the two frames after the press let the game
                // see the button down before the release.
                run.Mouse(from.X, from.Y, true);
                run.Frames(2);
                run.Mouse(to.X, to.Y, false);
                run.Frames(1);
                Assert.Equal(new Rectangle(2, 16, 4, 3), ship.rooms.Last());

                // This drag would give (6, 15, 4, 2), whose left column is next to the new room's
                // right column at x 5. It is refused, and the count stays at five.
                from = Screen(game, 6.5f, 15.5f);
                to = Screen(game, 9.5f, 16.5f);
                run.Mouse(from.X, from.Y, true);
                run.Frames(2);
                run.Mouse(to.X, to.Y, false);
                run.Frames(1);
                Assert.Equal(5, ship.rooms.Count);

                // A drag left for another mode is dropped: no room from its start on coming back
                from = Screen(game, 2.5f, 22.5f);
                to = Screen(game, 5.5f, 24.5f);
                run.Mouse(from.X, from.Y, true);
                run.Frames(1);
                run.Press(Keys.D1);
                // The release is first seen in the frames of the Press below, after build room
                // mode has been chosen again.
                run.Mouse(to.X, to.Y, false);
                run.Press(Keys.D2);
                Assert.Equal(5, ship.rooms.Count);
            }
        }

        [Fact]
        public void DeleteRoomModeRemovesAClickedRoomButNotThePlayers()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Ship ship = ActiveShip(game);
                run.Press(Keys.D3);
                // Mode 2 deletes rooms.
                Assert.Equal(2, Mode(game));

                // (20.5, 7.5) lies in room (17, 5, 20, 9), which is removed.
                Click(run, game, 20.5f, 7.5f);
                Assert.DoesNotContain(new Rectangle(17, 5, 20, 9), ship.rooms);

                // (8.5, 6.5) lies in the player's room (0, 0, 16, 14), which stays, leaving three
                // of the four starting rooms.
                Click(run, game, 8.5f, 6.5f);
                Assert.Contains(new Rectangle(0, 0, 16, 14), ship.rooms);
                Assert.Equal(3, ship.rooms.Count);
            }
        }

        [Fact]
        public void BuildPartModeCyclesTheNinePartsAndPlacesTheSelectedOne()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Ship ship = ActiveShip(game);
                run.Press(Keys.D4);
                Assert.Equal(3, Mode(game));

                // PageDown steps from 0 to 1. The two PageUps go to 0 and then wrap to 8, the last
                // of nine parts.
                run.Press(Keys.PageDown);
                Assert.Equal(1, GameHarness.Field<int>(game, "selectedPart"));
                run.Press(Keys.PageUp);
                run.Press(Keys.PageUp);
                Assert.Equal(8, GameHarness.Field<int>(game, "selectedPart"));

                // The selected part, index 8, is RandomAI, and it goes to the clicked cell: (8.5,
                // 6.5) floored to (8, 6).
                Click(run, game, 8.5f, 6.5f);
                Assert.Equal(12, ship.parts.Count);
                Assert.Equal("RandomAI", ship.parts.Last().name);
                Assert.Equal(new Vector2(8, 6), ship.parts.Last().pos);
            }
        }

        [Fact]
        public void DeletePartModeRemovesTheClickedPartAndDefaultModeGoesBack()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                Ship ship = ActiveShip(game);
                run.Press(Keys.D5);
                // Mode 4 deletes parts; (4.5, 3) hits the ship's one Window.
                Assert.Equal(4, Mode(game));

                Click(run, game, 4.5f, 3f);
                Assert.Equal(10, ship.parts.Count);
                Assert.DoesNotContain(ship.parts, part => part.name == "Window");

                // Key 1 returns to default mode 0.
                run.Press(Keys.D1);
                Assert.Equal(0, Mode(game));
            }
        }

        [Fact]
        public void DebugKeyTogglesTheOverlay()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                // Each OemTilde press flips the flag; the frames in between draw with the overlay
                // on.
                run.Press(Keys.OemTilde);
                Assert.True(GameHarness.Field<bool>(game, "debugEnabled"));
                run.Frames(2);
                run.Press(Keys.OemTilde);
                Assert.False(GameHarness.Field<bool>(game, "debugEnabled"));
            }
        }

        [Fact]
        public void PauseMenuResumesOpensOptionsAsAPopupAndQuitsToTheMainMenu()
        {
            using (var run = new GameHarness())
            {
                GameScreen game = run.NewGame();
                // Escape with no popup open pushes the pause menu, which keeps the game drawn but
                // stops its updates.
                run.Press(Keys.Escape);
                PauseMenu pause = Assert.IsType<PauseMenu>(run.Top);
                Assert.False(game.canUpdate);
                Assert.True(game.canDraw);

                // Enter on the first option resumes: the pause menu goes and updates restart.
                run.Press(Keys.Enter);
                Assert.Same(game, run.Top);
                Assert.True(game.canUpdate);

                // The second option opens Options marked as a popup, and Escape returns to the
                // pause menu, which is still drawn.
                run.Press(Keys.Escape);
                run.Press(Keys.Down);
                run.Press(Keys.Enter);
                Assert.True(GameHarness.Field<bool>(Assert.IsType<OptionsMenu>(run.Top), "popup"));
                run.Press(Keys.Escape);
                Assert.IsType<PauseMenu>(run.Top);
                Assert.True(run.Top.canDraw);

                // The third option quits. The game and pause screens go, and the two that remain,
                // star background and main menu, are active again.
                run.Press(Keys.Down);
                run.Press(Keys.Enter);
                Assert.IsType<MainMenu>(run.Top);
                Assert.Equal(2, run.Screens.Count);
                Assert.True(run.Screens.All(screen => screen.canDraw && screen.canUpdate));
            }
        }
    }
}
