/*
 * The title menu offers five entries, each wired to a handler that starts a game, opens another
 * screen or quits.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IceCreamDragon.support;

namespace IceCreamDragon.screens
{
    class MainMenuScreen : MenuScreen
    {
        Sprite selectSprite;
        /// <summary>
        /// Entries are shown in the order they are added to MenuEntries, not the order they are
        /// created here, so Exit ends up last.
        /// </summary>
        public MainMenuScreen(ContentManager content, Sprite select)
            : base("", new Vector2(960, 700))
        {
            selectSprite = select;
            MenuEntry playGameMenuEntry = new MenuEntry("Play Standard Game", selectSprite, Color.Black);
            MenuEntry playFireballMenuEntry = new MenuEntry("Play Raining Fireballs Game", selectSprite, Color.Black);
            MenuEntry exitMenuEntry = new MenuEntry("Exit", selectSprite, Color.Black);
            MenuEntry opMenuEntry = new MenuEntry("Options", selectSprite, Color.Black);
            MenuEntry instMenuEntry = new MenuEntry("How To Play", selectSprite, Color.Black);
            playGameMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(PlayGameMenuEntrySelected);
            playFireballMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(PlayFireballMenuEntrySelected);
            opMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(OptMenuEntrySelected);
            // Exit goes through OnCancel, the same path as cancelling the menu, which closes the
            // game.
            exitMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(OnCancel);
            instMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(InstMenuEntrySelected);

            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(playFireballMenuEntry);
            MenuEntries.Add(opMenuEntry);
            MenuEntries.Add(instMenuEntry);
            MenuEntries.Add(exitMenuEntry);

            menuTexture = content.Load<Texture2D>("UI/titleScreen");
        }

        /// <summary>
        /// Both play entries load the same level file and differ only in the mode string, which
        /// GameplayScreen checks for "fireball".
        /// </summary>
        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(ScreenManager.camera, "Content/levels/level1.level", "standard"));
        }

        void PlayFireballMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(ScreenManager.camera, "Content/levels/level1.level", "fireball"));
        }

        void InstMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
             // Instructions and options both add their screen first and then exit this menu rather
             // than stacking over it.
             ScreenManager.AddScreen(new InstructionsScreen(ScreenManager.Game.Content, selectSprite), null);
             this.ExitScreen();
        }

        void OptMenuEntrySelected(object sender, PlayerIndexEventArgs e) 
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(ScreenManager.Game.Content, selectSprite), null);
            this.ExitScreen();
        }

        /// <summary>
        /// Cancelling the main menu quits the whole game instead of returning to an earlier screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ScreenManager.Game.Exit();
        }
    }
}
