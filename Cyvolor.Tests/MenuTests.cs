/*
 * Drives the start screens by key presses alone. The main menu's options are reached by moving the
 * highlight with Up and Down and choosing one with Enter, and each sub-screen is left with Escape.
 * The screen list holds the star background at index 0 and the main menu at index 1, and the tests
 * read their private fields to check fade, scrolling, highlight and visibility. The last test
 * builds a KeyConfig straight from a temporary file.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Cyvolor.Screens;
using Xunit;

namespace Cyvolor.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsStarBackgroundAndMainMenuWhoseHighlightWraps()
        {
            using (var run = new GameHarness())
            {
                // Ten frames let the background start scrolling and fading in, so fade is expected
                // above zero and at most one.
                run.Frames(10);

                Assert.Equal("Cyvolor2D", run.Game.Window.Title);
                Assert.IsType<StarBackground>(run.Screens[0]);
                Assert.IsType<MainMenu>(run.Screens[1]);
                Assert.InRange(GameHarness.Field<float>(run.Screens[0], "fade"), 0.01f, 1f);
                Assert.True(GameHarness.Field<float>(run.Screens[0], "scrollPos") > 0);

                MainMenu menu = (MainMenu)run.Screens[1];
                // There are four options, 0 to 3: Up from 0 wraps to 3, and Down from 3 wraps back
                // to 0.
                run.Press(Keys.Up);
                Assert.Equal(3, GameHarness.Field<int>(menu, "activeOption"));
                run.Press(Keys.Down);
                Assert.Equal(0, GameHarness.Field<int>(menu, "activeOption"));
                run.Press(Keys.Down);
                Assert.Equal(1, GameHarness.Field<int>(menu, "activeOption"));
            }
        }

        [Fact]
        public void OptionsListsTheKeysOfKeysCfgAndEscapeGoesBack()
        {
            using (var run = new GameHarness())
            {
                // Option 1 is Options; opening it hides the main menu.
                run.Press(Keys.Down);
                run.Press(Keys.Enter);

                OptionsMenu options = Assert.IsType<OptionsMenu>(run.Top);
                Assert.False(run.Screens[1].canDraw);
                KeyConfig keys = GameHarness.Field<KeyConfig>(options, "kConfig");
                // Each line of Keys.cfg names an action before its colon. All 13 actions must map
                // to keys other than Kanji, the value for an action not in the file, and no two
                // may share a key.
                string[] actions = File.ReadAllLines("Keys.cfg").Select(line => line.Split(':')[0]).ToArray();
                Assert.Equal(13, actions.Length);
                Assert.Equal(13, actions.Select(keys.getKey).Where(key => key != Keys.Kanji).Distinct().Count());

                run.Press(Keys.Escape);
                Assert.IsType<MainMenu>(run.Top);
                Assert.True(run.Top.canDraw && run.Top.canUpdate);
            }
        }

        [Fact]
        public void CreditsShowsAndEscapeGoesBack()
        {
            using (var run = new GameHarness())
            {
                // Option 2 is Credits.
                run.Press(Keys.Down);
                run.Press(Keys.Down);
                run.Press(Keys.Enter);
                Assert.IsType<Credits>(run.Top);
                Assert.False(run.Screens[1].canDraw);

                run.Press(Keys.Escape);
                Assert.IsType<MainMenu>(run.Top);
                Assert.True(run.Top.canDraw);
            }
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            using (var run = new GameHarness())
            {
                bool exited = false;
                run.Game.Exiting += (sender, args) => exited = true;
                // Up from 0 wraps to option 3, Quit, and Enter on it raises Exiting.
                run.Press(Keys.Up);
                run.Press(Keys.Enter);
                Assert.True(exited);
            }
        }

        [Fact]
        public void KeyConfigSkipsAnEmptyLineAndGivesKanjiForAnActionMissingFromTheFile()
        {
            // The file is deleted right after construction, so KeyConfig must read it in its
            // constructor; the blank lines must not break parsing.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "jump:Space\n\n");
            KeyConfig config = new KeyConfig(path);
            File.Delete(path);

            Assert.Equal(Keys.Space, config.getKey("jump"));
            Assert.Equal(Keys.Kanji, config.getKey("moveLeft"));
        }
    }
}
