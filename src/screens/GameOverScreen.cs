/*
 * Ends a game with a two-entry menu: Main Menu hands a new main menu, built from the kept content
 * manager and selection sprite, to LoadingScreen.Load, and Exit closes the game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using IceCreamDragon.support;

namespace IceCreamDragon.screens
{
    /// <summary>
    /// Shown over the game once the hoard has melted away.
    /// </summary>
    class GameOverScreen : MenuScreen
    {
        /// <summary>
        /// Kept so the main menu built on selection gets the same content manager and selection
        /// sprite as this screen.
        /// </summary>
        private ContentManager content;
        private Sprite selectSprite;

        public GameOverScreen(ContentManager content, Sprite select)
            : base("Game Over: your hoard has melted!", new Vector2(960, 300))
        {
            this.content = content;
            selectSprite = select;

            MenuEntry mainMenuEntry = new MenuEntry("Main Menu", selectSprite, Color.Black);
            MenuEntry exitEntry = new MenuEntry("Exit", selectSprite, Color.Black);
            mainMenuEntry.Selected += MainMenuEntrySelected;
            exitEntry.Selected += ExitEntrySelected;
            MenuEntries.Add(mainMenuEntry);
            MenuEntries.Add(exitEntry);
        }

        void MainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, null, new MainMenuScreen(content, selectSprite));
        }

        void ExitEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }
    }
}
