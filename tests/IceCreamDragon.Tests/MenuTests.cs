/*
 * Drives the game's menus through the shared GameFixture by pressing keys, choosing entries by
 * index and letting screen transitions finish with Settle. Each test then asserts which screen is
 * left. Each test starts from a screen the fixture opens, either the main menu or a running game,
 * and follows one menu path. Keyboard input is either sent through the fixture or built as an
 * InputState and handed straight to a screen's HandleInput.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IceCreamDragon.Actors;
using IceCreamDragon.screens;
using IceCreamDragon.screens.management;
using Xunit;

namespace IceCreamDragon.Tests
{
    /// <summary>
    /// Tests in the xUnit "Game" collection run one after another, so they never drive the shared
    /// fixture at the same time.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameFixture f;

        public MenuTests(GameFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Fails the test unless exactly one screen is open, and returns that screen.
        /// </summary>
        private GameScreen OnlyScreen()
        {
            return Assert.Single(f.Screens.GetScreens());
        }

        [Fact]
        public void MainMenuListsItsEntriesAndStartsTheChosenOne()
        {
            GameScreen menu = f.MainMenu();
            IList<MenuEntry> entries = GameFixture.Get<List<MenuEntry>>(menu, "menuEntries");
            Assert.Equal(new[] { "Play Standard Game", "Play Raining Fireballs Game", "Options", "How To Play", "Exit" },
                entries.Select(e => e.Text));

            // From the first entry, Down, Down, Up, Down lands on index 2, which the entry list
            // above shows is Options.
            f.Press(Keys.Down);
            f.Press(Keys.Down);
            f.Press(Keys.Up);
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Settle();
            Assert.IsType<OptionsMenuScreen>(OnlyScreen());
        }

        [Fact]
        public void OptionsCycleTheResolutionToggleFullScreenAndGoBack()
        {
            f.MainMenu();
            f.Choose(2);
            f.Settle();
            Configuration config = f.Screens.config;

            // Each Enter on the first options entry moves to the next size in this order, and each
            // size must reach the configuration, the back buffer and the camera alike.
            int[][] cycle = { new[] { 1680, 1050 }, new[] { 1920, 1080 }, new[] { 640, 360 }, new[] { 1280, 720 } };
            foreach (int[] size in cycle)
            {
                f.Press(Keys.Enter);
                Assert.Equal(size, new[] { config.screenWidth, config.screenHeight });
                PresentationParameters parameters = f.Game.GraphicsDevice.PresentationParameters;
                Assert.Equal(size, new[] { parameters.BackBufferWidth, parameters.BackBufferHeight });
                Assert.Equal(new Vector2(size[0], size[1]), f.Screens.camera.resolution);
            }

            // The second entry toggles full screen on, and a second Enter turns it off; the third
            // entry returns to the main menu.
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.True(config.isFullScreen);
            Assert.True(f.Screens.graphics.IsFullScreen);
            f.Press(Keys.Enter);
            Assert.False(config.isFullScreen);

            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Settle();
            Assert.IsType<MainMenuScreen>(OnlyScreen());

            // Escape on the options menu also returns to the main menu.
            f.Choose(2);
            f.Settle();
            f.Press(Keys.Escape);
            f.Settle();
            Assert.IsType<MainMenuScreen>(OnlyScreen());
        }

        [Fact]
        public void HowToPlayOpensAndGoesBack()
        {
            f.MainMenu();
            f.Choose(3);
            f.Settle();
            Assert.IsType<InstructionsScreen>(OnlyScreen());
            // Both Enter and Escape close the instructions screen.
            f.Press(Keys.Enter);
            f.Settle();
            Assert.IsType<MainMenuScreen>(OnlyScreen());

            f.Choose(3);
            f.Settle();
            f.Press(Keys.Escape);
            f.Settle();
            Assert.IsType<MainMenuScreen>(OnlyScreen());
        }

        [Fact]
        public void ExitClosesTheGame()
        {
            f.MainMenu();
            // Index 4 is Exit in the main menu's entry list.
            f.Choose(4);
            Assert.True(f.TakeExit());
        }

        [Fact]
        public void EscapePausesAndThePauseMenuResumesQuitsOrExits()
        {
            GameplayScreen game = f.StartGame(0);
            Player player = GameFixture.Get<Player>(game, "player");

            // Escape pauses at once, before Settle, and pauses the music with the game.
            f.Press(Keys.Escape);
            Assert.True(game.paused);
            Assert.Equal(SoundState.Paused, game.gameplayMusic.State);
            f.Settle();
            // While paused, ten more frames must leave the hoard unchanged.
            float hoard = player.Hoard;
            f.Update(1 / 60.0, 10);
            Assert.Equal(hoard, player.Hoard);

            // Pause menu index 0 resumes: the menu closes, the music plays again and the next
            // frame melts the hoard.
            f.Choose(0);
            f.Settle();
            Assert.False(game.paused);
            Assert.Equal(SoundState.Playing, game.gameplayMusic.State);
            Assert.Same(game, OnlyScreen());
            f.Update(1 / 60.0);
            Assert.True(player.Hoard < hoard);

            // Escape held on from the press that resumed the game does not pause it again.
            f.Press(Keys.Escape);
            f.Settle();
            f.Press(Keys.Escape);
            InputState held = GameFixture.Holding(Keys.Escape);
            // Copying the current state into the last one turns the Escape into a key held since
            // the previous update rather than a new press.
            held.LastKeyboardState = held.CurrentKeyboardState;
            game.HandleInput(held);
            Assert.False(game.paused);
            f.Settle();

            f.Press(Keys.Escape);
            f.Settle();
            // Pause menu index 1 quits to the main menu; index 2 below exits the game.
            f.Choose(1);
            f.Settle();
            Assert.IsType<MainMenuScreen>(OnlyScreen());

            f.StartGame(0);
            f.Press(Keys.Escape);
            f.Settle();
            f.Choose(2);
            Assert.True(f.TakeExit());
        }

        [Fact]
        public void GameOverMenuOpensWhenTheHoardIsGoneAndLeadsBack()
        {
            GameplayScreen game = f.StartGame(0);
            // The hoard melts 0.05 per frame, as the world tests check, so 6001 frames take about
            // 300 from it, which empties it and pauses the game under a GameOverScreen.
            f.Update(1 / 60.0, 6001);
            Assert.True(game.paused);
            f.Settle();
            Assert.IsType<GameOverScreen>(f.Top());

            // Game over index 0 leads to the main menu and index 1 exits.
            f.Choose(0);
            f.Settle();
            Assert.IsType<MainMenuScreen>(OnlyScreen());

            f.StartGame(0);
            f.Update(1 / 60.0, 6001);
            f.Settle();
            f.Choose(1);
            Assert.True(f.TakeExit());
        }

        [Fact]
        public void ExitingScreenStaysUntilItsTransitionEnds()
        {
            GameScreen menu = f.MainMenu();
            menu.ExitScreen();
            // Two 0.3 second updates bound the off transition: the screen is still listed in
            // TransitionOff after the first and gone after the second, so it ends between 0.3 and
            // 0.6 seconds.
            f.Update(0.3);
            Assert.Contains(menu, f.Screens.GetScreens());
            Assert.Equal(ScreenState.TransitionOff, menu.ScreenState);
            f.Update(0.3);
            Assert.DoesNotContain(menu, f.Screens.GetScreens());
        }

        [Fact]
        public void KeyPressAndReleaseAreSeenOnce()
        {
            PlayerIndex index;
            // The first assertion shows that Holding builds a state where the key is down now but
            // was not before, so it counts as a new press.
            InputState input = GameFixture.Holding(Keys.Space);
            Assert.True(input.IsNewKeyPress(Keys.Space, null, out index));
            input.LastKeyboardState = input.CurrentKeyboardState;
            Assert.False(input.IsNewKeyPress(Keys.Space, null, out index));
            Assert.True(input.IsKeyDown(Keys.Space, null, out index));

            // Update reads the keyboard, where nothing is held.
            input.Update();
            Assert.True(input.IsKeyRelease(Keys.Space, null, out index));
            input.Update();
            Assert.False(input.IsKeyRelease(Keys.Space, null, out index));
        }
    }
}
