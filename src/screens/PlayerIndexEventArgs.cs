using System;
using Microsoft.Xna.Framework;

namespace IceCreamDragon.screens
{
    /// <summary>
    /// Immutable: the index is set once in the constructor and only read afterwards.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        // Class ensures we can indicate which player pressed the button
        PlayerIndex playerIndex;
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }
        public PlayerIndex PlayerIndex { get { return playerIndex; } }
    }
}
