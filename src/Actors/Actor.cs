using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using IceCreamDragon.map;
using IceCreamDragon.support;

namespace IceCreamDragon.Actors
{
    /// <summary>
    /// Car turns these into a velocity of 3 per update.
    /// </summary>
    public enum direction { LEFT, RIGHT, UP, DOWN };
    public enum spriteState { MOVE_LEFT, MOVE_RIGHT, MOVE_DOWN, MOVE_UP, CUTE_ACTIVE }
    public enum playerState { NO_ACTION, CUTE_ACTIVE };
}
