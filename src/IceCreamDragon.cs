using Microsoft.Xna.Framework;
using IceCreamDragon.screens;
using IceCreamDragon.screens.management;

namespace IceCreamDragon
{
    /// <summary>
    /// The game: owns the graphics device, the display settings, the camera and the screen
    /// manager, and opens on the main menu.
    /// </summary>
    public class IceCreamDragon : Game
    {
        GraphicsDeviceManager graphics;
        Configuration config;
        ScreenManager screenManager;

        public IceCreamDragon()
        {
            graphics = new GraphicsDeviceManager(this);
            config = new Configuration();
            Camera camera = new Camera(new Vector2(config.screenWidth, config.screenHeight));
            screenManager = new ScreenManager(this, camera, config, graphics);
            Components.Add(screenManager);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            config.Apply(this, graphics);
            // Initializes the screen manager, which loads its own content (selectSprite among it)
            // before LoadContent below runs.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            screenManager.AddScreen(new MainMenuScreen(Content, screenManager.selectSprite), null);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.LightSkyBlue);
            base.Draw(gameTime);
        }
    }
}
