using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.screens.management;

namespace IceCreamDragon.screens
{
    /// <summary>
    /// Switches screens in two stages: every screen is told to exit, then once this is the only
    /// screen left and active, the target screens are added.
    /// </summary>
    internal class LoadingScreen : GameScreen
    {
        private bool loadingIsSlow;              //whether the screen we are loading takes a long time
        private bool otherScreensAreGone;        //whether all other screens have signaled they are exiting

        private GameScreen[] screensToLoad;      //the screens to load

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingScreen"/> class.
        /// private constructor - use static load method instead
        /// </summary>
        /// <param name="screenManager">The screen manager.</param>
        /// <param name="loadingIsSlow">if set to <c>true</c> [loading is slow].</param>
        /// <param name="screensToLoad">The screens to load.</param>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // ScreenState becomes Active only after this half-second fade-in, so the target
            // screens are never added before it ends.
            TransitionOnTime = TimeSpan.FromSeconds(.5);
        }

        /// <summary>
        /// Fades out the current screen and fades in the loading screen which then loads the next screen.
        /// </summary>
        /// <param name="screenManager"></param>
        /// <param name="loadingIsSlow"></param>
        /// <param name="controllingPlayer"></param>
        /// <param name="screensToLoad"></param>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            //force all other screens to exit
            foreach(GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen
            screenManager.AddScreen(new LoadingScreen(screenManager, loadingIsSlow, screensToLoad), controllingPlayer);
        }


        /// <summary>
        /// The flag is set in Draw, so the switch happens on the first Update after a Draw that saw
        /// a single screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (otherScreensAreGone)
            {
                // Removed before the new screens are added, so it is not part of the resulting
                // stack.
                ScreenManager.RemoveScreen(this);   //remove the loading screen
                foreach (GameScreen screen in screensToLoad)    //load all the screens we need
                {
                    // Null entries are skipped, so Load can be passed null screens.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                //fix any lag after switching
                ScreenManager.Game.ResetElapsedTime();
            }
        }


        /// <summary>
        /// Draws the screen to load while no screens remain, we just want to switch
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public override void Draw(GameTime gameTime)
        {
            // indicate that all other screens are gone (after all of them have exited)
            if (ScreenState == ScreenState.Active && ScreenManager.GetScreens().Length == 1)
            { otherScreensAreGone = true; }

            // if we are loading a slow screen, just display a simple loading message
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.SilkscreenMed;
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

                // Center the text in the viewport.
                const string message = "Loading...";
                Vector2 textSize = font.MeasureString(message);
                // A 1280x720 viewport and 200x40 text give (540, 340).
                Vector2 textPosition = (viewportSize - textSize) / 2;

                // Scaled by TransitionAlpha so the text fades in with the screen.
                Color color = Color.Black * TransitionAlpha;

                spriteBatch.Begin();
                spriteBatch.DrawString(font, message, textPosition, color);
                spriteBatch.End();
            }
        }

    }
}
