/*
 * Shows an options menu whose resolution entry cycles four preset sizes, whose fullscreen entry
 * toggles, and whose last entry goes back to the main menu. Both settings are written to the
 * screen manager's Configuration and applied at once.
 */
using System;
using Microsoft.Xna.Framework;
using IceCreamDragon.support;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.screens.management;

namespace IceCreamDragon.screens
{
    class OptionsMenuScreen : MenuScreen
    {
        Sprite selectSprite;

        Configuration config;

        MenuEntry res;
        MenuEntry fullscreen;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen(Microsoft.Xna.Framework.Content.ContentManager content, Sprite select)
            : base("Options", new Vector2(960,200))
        {
            selectSprite = select;
            menuTexture = content.Load<Texture2D>("UI/blankBG");
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // ScreenManager is already set here, since AddScreen assigns it before calling
            // LoadContent.
            config = ScreenManager.config;


            // Create our menu entries.
             res = new MenuEntry(String.Format("Resolution: {0:d} x {1:d}", config.screenWidth, config.screenHeight), selectSprite, Color.Black);
             fullscreen = new MenuEntry("Fullscreen: OFF", selectSprite, Color.Black);
            if (config.isFullScreen)
                fullscreen.Text = "Fullscreen: ON";
            else
                fullscreen.Text = "Fullscreen: OFF";

            MenuEntry back = new MenuEntry("Main Menu", selectSprite, Color.Black);

            
            res.Selected += ResOptionSelected;
            fullscreen.Selected += FullOptionSelected;
            back.Selected += OnCancel;

            MenuEntries.Add(res);
            MenuEntries.Add(fullscreen);
            MenuEntries.Add(back);
        }

        #region Handle Input

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
            // This screen leaves and a fresh main menu is pushed with the same select sprite.
            ScreenManager.AddScreen(new MainMenuScreen(ScreenManager.Game.Content, selectSprite), null);

        }

        void FullOptionSelected(object sender, PlayerIndexEventArgs e)
        {
            config.isFullScreen = !config.isFullScreen;
            // Applied right away, then the label is redrawn from the new value.
            config.Apply((IceCreamDragon)ScreenManager.Game, ScreenManager.graphics);

            if (config.isFullScreen)
                fullscreen.Text = "Fullscreen: ON";
            else
                fullscreen.Text = "Fullscreen: OFF";
        }

        void ResOptionSelected(object sender, PlayerIndexEventArgs e)
        {
            // The entry's own text stores the current size, cycling 1280x720, 1680x1050,
            // 1920x1080, 640x360 and back to 1280x720; any other text hits default, which keeps
            // the size but still reapplies it.
            switch (res.Text)
            {
                case "Resolution: 1280 x 720":
                    config.screenHeight = 1050;
                    config.screenWidth = 1680;
                    break;
                case "Resolution: 1680 x 1050":
                    config.screenHeight = 1080;
                    config.screenWidth = 1920;
                    break;
                case "Resolution: 1920 x 1080":
                    config.screenHeight = 360;
                    config.screenWidth = 640;
                    break;
                case "Resolution: 640 x 360":
                    config.screenHeight = 720;
                    config.screenWidth = 1280;
                    break;
                default:
                    break;
            }
            config.Apply((IceCreamDragon) ScreenManager.Game, ScreenManager.graphics);
            // The camera's resolution is updated to match the new screen size.
            ScreenManager.camera.resolution = new Vector2(config.screenWidth, config.screenHeight);

            // Rebuilt in the same format as in LoadContent so the next press matches a case.
            res.Text = String.Format("Resolution: {0:d} x {1:d}", config.screenWidth, config.screenHeight);
        }
        #endregion 
    }
}
