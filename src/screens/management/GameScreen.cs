using System;
using Microsoft.Xna.Framework;

namespace IceCreamDragon.screens.management
{
    /// <summary>
    /// One layer of the game, such as a menu or the game itself, driven by the ScreenManager. A
    /// screen comes on over TransitionOnTime, goes off over TransitionOffTime while another covers
    /// it, and an exiting screen is removed once it has gone off.
    /// </summary>
    public abstract class GameScreen
    {
        private float transitionPosition = 1;   //0 fully on, 1 fully off
        private ScreenState screenState = ScreenState.TransitionOn;

        public ScreenManager ScreenManager { get; internal set; }
        public PlayerIndex? ControllingPlayer { get; internal set; }
        public TimeSpan TransitionOnTime { get; protected set; }
        public TimeSpan TransitionOffTime { get; protected set; }
        public bool IsExiting { get; protected internal set; }
        public bool IsPopup { get; protected set; }
        public ScreenState ScreenState { get { return screenState; } }

        /// <summary>
        /// 1 when fully on, falling to 0 as the screen goes off.
        /// </summary>
        public float TransitionAlpha { get { return 1f - transitionPosition; } }

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (IsExiting)
            {
                screenState = ScreenState.TransitionOff;
                if (!stepTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                screenState = stepTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                screenState = stepTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves the transition one step in the given direction; false once it has ended.
        /// </summary>
        private bool stepTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero ? 1 :
                (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            transitionPosition = MathHelper.Clamp(transitionPosition + delta * direction, 0, 1);
            return transitionPosition > 0 && transitionPosition < 1;
        }

        public virtual void HandleInput(InputState input) { }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Lets the screen go off before it is removed.
        /// </summary>
        public void ExitScreen()
        {
            IsExiting = true;
        }
    }
}
