using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace IceCreamDragon.screens.management
{
    /// <summary>
    /// The keyboard as it is now and as it was at the previous update. Only the keyboard is read,
    /// so every check answers for the controlling player, or player one when there is none.
    /// </summary>
    public class InputState
    {
        public KeyboardState CurrentKeyboardState;
        public KeyboardState LastKeyboardState;

        public void Update()
        {
            LastKeyboardState = CurrentKeyboardState;
            CurrentKeyboardState = Keyboard.GetState();
        }

        public bool IsKeyDown(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return CurrentKeyboardState.IsKeyDown(key);
        }

        public bool IsKeyUp(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return CurrentKeyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// Down now and up at the previous update.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsKeyDown(key, controllingPlayer, out playerIndex) && LastKeyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// Down at the previous update and up now.
        /// </summary>
        public bool IsKeyRelease(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return IsKeyUp(key, controllingPlayer, out playerIndex) && LastKeyboardState.IsKeyDown(key);
        }
    }
}
