/*
 * Checks that the game opens with the main menu as its only screen.
 */
using IceCreamDragon.screens;
using Xunit;

namespace IceCreamDragon.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture f;

        public StartTests(GameFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void GameStartsOnTheMainMenuAlone()
        {
            // Single fails unless StartScreens holds exactly one screen.
            Assert.IsType<MainMenuScreen>(Assert.Single(f.StartScreens));
        }
    }
}
