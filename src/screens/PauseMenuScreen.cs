/*
 * Pause menu shown over a GameplayScreen. Resume clears that screen's paused flag, resumes its
 * music and closes the menu. Quit passes a new MainMenuScreen to LoadingScreen.Load, which exits
 * every open screen first. Exit closes the game.
 */
using Microsoft.Xna.Framework;
using IceCreamDragon.screens.management;
using IceCreamDragon.support;
using Microsoft.Xna.Framework.Graphics;

namespace IceCreamDragon.screens
{
    internal class PauseMenuScreen : MenuScreen
    {

        private GameplayScreen screen;
        private Sprite selectSprite;

        public PauseMenuScreen(Camera camera, GameplayScreen screen, Sprite select)
            : base("Paused", new Vector2(960,175))
        {
            selectSprite = select;
            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", selectSprite, Color.Black);
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit to Main Menu", selectSprite, Color.Black);
            MenuEntry exitGameMenuEntry = new MenuEntry("Exit Game", selectSprite, Color.Black);

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            exitGameMenuEntry.Selected += ExitGameMenuEntrySelected;


            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
            MenuEntries.Add(exitGameMenuEntry);
            this.screen = screen;

        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // loadingIsSlow is false, so the loading screen draws no "Loading..." text while the
            // other screens exit.
            LoadingScreen.Load(ScreenManager, false, null,
                                               new MainMenuScreen(ScreenManager.Game.Content, ScreenManager.selectSprite));
        }

        void ExitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        /// <summary>
        /// The Resume entry is wired to OnCancel too, so both Resume and cancel unpause the game
        /// and resume its music before the menu exits.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            screen.paused = false;
            screen.gameplayMusic.Resume();
            ExitScreen();
        }
    }
}
