using Microsoft.Xna.Framework;

namespace IceCreamDragon
{
    /// <summary>
    /// The display settings the options menu changes; the game applies them at start.
    /// </summary>
    public class Configuration
    {
        public int screenWidth = 1280;
        public int screenHeight = 720;
        public bool isFullScreen = false;

        public void Apply(IceCreamDragon game, GraphicsDeviceManager graphics)
        {
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
            graphics.IsFullScreen = isFullScreen;
            graphics.ApplyChanges();
        }
    }
}
