/*
 * Checks the rules for ships, regions, entities and parts by calling their methods directly, with
 * no frames run: mostly on the ships New Game builds, otherwise on a bare Ship with one room.
 * Positions are set by hand so each result can be traced from fixed numbers. The player's ship
 * starts at (10, 10), and ships[1] is the ship it touches at (46, 100).
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Cyvolor.Modules;
using Cyvolor.Screens;
using Xunit;

namespace Cyvolor.Tests
{
    /// <summary>The rules that the jobs rest on, on the ships of New Game and the parts' content.</summary>
    public class RuleTests
    {
        static Region Region(GameScreen game) => GameHarness.Field<Region>(game, "activeRegion");

        [Fact]
        public void ShipCollisionIsEmptyInRoomsHullOutsideAndAPartsCellWhereItCounts()
        {
            using (var run = new GameHarness())
            {
                Ship ship = Region(run.NewGame()).ships[0];
                // getCollision reads cells in ship coordinates: 0 inside a room, 1 hull, 2 the
                // closed door at (16, 11), and 3 a part's cell at (39, 9).
                Assert.Equal(0, ship.getCollision(new Vector2(5, 11)));
                Assert.Equal(1, ship.getCollision(new Vector2(16, 5)));
                Assert.Equal(2, ship.getCollision(new Vector2(16, 11)));
                Assert.Equal(3, ship.getCollision(new Vector2(39, 9)));

                // An open door no longer blocks its cell.
                ship.parts[1].changeState("open");
                Assert.Equal(0, ship.getCollision(new Vector2(16, 11)));

                // A Window added at (60, 0), outside the hull rectangle, leaves the cell at (61,
                // 0) reading as hull.
                ship.addPart("Window", new Vector2(60, 0), run.Game.Content, run.Graphics);
                Assert.Equal(1, ship.getCollision(new Vector2(61, 0)));
            }
        }

        [Fact]
        public void HullRectSpansEveryRoomInflatedAndOptionallyAtTheShipsPosition()
        {
            using (var run = new GameHarness())
            {
                Ship ship = Region(run.NewGame()).ships[0];
                // With no position the rectangle spans all rooms, 54 by 14. Inflating by 1 adds a
                // cell on each side, giving 56 by 16, and with the ship at (10, 10) it starts at
                // (10 - 1, 10 - 1) = (9, 9).
                Assert.Equal(new Rectangle(0, 0, 54, 14), ship.getHullRect(0));
                Assert.Equal(new Rectangle(9, 9, 56, 16), ship.getHullRect(1, true));
            }
        }

        [Fact]
        public void RegionCollisionFindsTheShipsWhoseHullsMeetWithinTheInflation()
        {
            using (var run = new GameHarness())
            {
                Region region = Region(run.NewGame());
                Ship ship = region.ships[0];
                // The second argument widens the hulls before the test: at (10, 40) ships[1] is
                // within 50 but not touching, while at (46, 100) the hulls meet with no widening.
                Assert.Empty(region.collision(ship, 50));

                ship.pos = new Vector2(10, 40);
                Assert.Empty(region.collision(ship, 0));
                Assert.Equal(new[] { region.ships[1] }, region.collision(ship, 50));

                ship.pos = new Vector2(46, 100);
                Assert.Equal(new[] { region.ships[1] }, region.collision(ship, 0));
            }
        }

        [Fact]
        public void RegionBringsShipsThatLeaveBackOnTheOtherSide()
        {
            using (var run = new GameHarness())
            {
                Region region = Region(run.NewGame());
                Ship ship = region.ships[2];
                // Positions wrap at the region size of 400: 399.5 + 1 = 400.5 becomes 0.5, and 0.5
                // - 1 = -0.5 becomes 399.5. The reverse velocity undoes both.
                ship.pos = new Vector2(399.5f, 0.5f);
                ship.vel = new Vector2(1, -1);
                region.update();
                Assert.Equal(new Vector2(0.5f, 399.5f), ship.pos);

                ship.vel = new Vector2(-1, 1);
                region.update();
                Assert.Equal(new Vector2(399.5f, 0.5f), ship.pos);
            }
        }

        [Fact]
        public void EntityFallsLandsIsStoppedByAWallOrABlockAtItsHeadAndJumpsOnlyFromTheGround()
        {
            using (var run = new GameHarness())
            {
                Ship ship = new Ship(Vector2.Zero);
                // A bare ship with one 10 by 10 room, so the hull around it gives the walls and
                // the floor.
                ship.addRoom(new Rectangle(0, 0, 10, 10));
                Entity player = new Entity(new Vector2(4, 2), run.Game.Content);

                Assert.True(player.airborne(ship));
                // Sixty updates settle the falling player on y 7, three cells above the floor at
                // 10.
                for (int i = 0; i < 60; i++)
                    player.update(ship);
                Assert.Equal(7, player.pos.Y, 3);
                Assert.False(player.airborne(ship));

                // A Barrier at (6, 7) sits right at the player's right edge, x 6, so a full-speed
                // step right leaves the position unchanged.
                ship.addPart("Barrier", new Vector2(6, 7), run.Game.Content, run.Graphics);
                player.vel.X = player.maxVel.X;
                player.update(ship);
                Assert.Equal(new Vector2(4, 7), player.pos);

                for (int i = 0; i < 30; i++)
                {
                    // The velocity is set again before each update, and the wall at x 0 ends the
                    // walk.
                    player.vel.X = -player.maxVel.X;
                    player.update(ship);
                }
                Assert.Equal(0, player.pos.X, 3);

                // The first jump works from the ground; the second, made in the air, leaves the
                // upward velocity as it was.
                player.jump(ship);
                player.update(ship);
                float rising = player.vel.Y;
                Assert.True(rising < 0 && player.airborne(ship));
                player.jump(ship);
                Assert.Equal(rising, player.vel.Y);
                // Thirty more updates carry the player above y 2.5.
                for (int i = 0; i < 30; i++)
                    player.update(ship);
                Assert.True(player.pos.Y < 2.5f);
            }
        }

        [Fact]
        public void EntityOverlapsAnAreaItTouchesOrLiesInButNotOneApart()
        {
            using (var run = new GameHarness())
            {
                Entity player = new Entity(new Vector2(5, 5), run.Game.Content);
                // The player at (5, 5) is two cells wide and three tall. An area at x 7 touches
                // its right edge and counts, one at x 8 is a cell away and does not, and an area
                // from y 9 misses a player who ends at y 8.
                Assert.True(player.overlaps(new Vector2(7, 5), Vector2.One));
                Assert.True(player.overlaps(new Vector2(0, 0), new Vector2(20, 20)));
                Assert.False(player.overlaps(new Vector2(8, 5), Vector2.One));
                Assert.False(player.overlaps(new Vector2(5, 9), new Vector2(2, 2)));
            }
        }

        [Fact]
        public void TransitionStateLeadsToTheNewStateAfterItsLastFrameAndTheDoorClosesByItself()
        {
            using (var run = new GameHarness())
            {
                Ship ship = new Ship(Vector2.Zero);
                Region region = new Region(new Vector2(400, 400));
                Part door = new Part("Door", Vector2.Zero, run.Game.Content, run.Graphics);
                // interact is passed no player and still starts the opening transition.
                door.interact(null, ship, region);

                int ticks = 0;
                // The loop counts updates until the transition ends, 3 * 6 = 18 of them, after
                // which transitionTo is cleared.
                while (door.currentState == "opening")
                {
                    door.update(ship, region);
                    ticks++;
                }
                Assert.Equal("open", door.currentState);
                Assert.Equal("", door.transitionTo);
                Assert.Equal(3 * 6, ticks);

                // The door then stays open until 101 updates in all, 83 of them open, and starts
                // closing without any interaction.
                while (door.currentState == "open")
                {
                    door.update(ship, region);
                    ticks++;
                }
                Assert.Equal(101, ticks);
                Assert.Equal("closing", door.currentState);
            }
        }

        [Fact]
        public void RadarIsGreenYellowOrRedByTheDistanceToTheNearestShip()
        {
            using (var run = new GameHarness())
            {
                Region region = Region(run.NewGame());
                Ship ship = region.ships[0];
                Part radar = ship.parts[9];
                // The expected states run from green with the ships well apart, through yellow at
                // (10, 40) within the 50 used above, to red when the hulls touch at (46, 100).
                foreach (var (pos, state) in new[] { (new Vector2(10, 10), "green"), (new Vector2(10, 40), "yellow"), (new Vector2(46, 100), "red") })
                {
                    ship.pos = pos;
                    radar.update(ship, region);
                    Assert.Equal(state, radar.currentState);
                }
            }
        }

        [Fact]
        public void AirlockDocksOnlyWithATouchingShipThatHasAnAirlock()
        {
            using (var run = new GameHarness())
            {
                Region region = Region(run.NewGame());
                Ship ship = region.ships[0];
                Airlock airlock = (Airlock)ship.parts[10].modules.Single();
                // No ship touches at the start, so there is nothing to dock with.
                Assert.Null(airlock.canDock(ship, region));

                ship.pos = new Vector2(46, 100);
                Assert.Same(region.ships[1], airlock.canDock(ship, region));

                // At (100, 290) exactly one ship touches, and the test still expects null: that
                // ship has no airlock.
                ship.pos = new Vector2(100, 290);
                Assert.Single(region.collision(ship, 0));
                Assert.Null(airlock.canDock(ship, region));
            }
        }
    }
}
