using System;
using Microsoft.Xna.Framework;

namespace IceCreamDragon
{
    /// <summary>
    /// The view onto the world, as large as the resolution and kept inside the map. The HUD and
    /// the menus are laid out on a 1920x1080 canvas that is scaled to the resolution.
    /// </summary>
    public class Camera
    {
        private const float CANVAS_WIDTH = 1920;
        private const float CANVAS_HEIGHT = 1080;

        public Vector2 resolution;
        public int MapWidth;
        public int MapHeight;

        private Vector2 topLeft;    //world position of the screen's top-left corner

        public Camera(Vector2 resolution)
        {
            this.resolution = resolution;
        }

        /// <summary>
        /// Centres the view on target, then pushes it back inside the map.
        /// </summary>
        public void Move(Vector2 target)
        {
            topLeft = target - resolution / 2;
            topLeft.X = Math.Max(0, Math.Min(topLeft.X, MapWidth - resolution.X));
            topLeft.Y = Math.Max(0, Math.Min(topLeft.Y, MapHeight - resolution.Y));
        }

        public Rectangle visibleArea()
        {
            return new Rectangle((int)topLeft.X, (int)topLeft.Y, (int)resolution.X, (int)resolution.Y);
        }

        public Matrix ScreenTransformation()
        {
            return Matrix.CreateTranslation(-topLeft.X, -topLeft.Y, 0);
        }

        public Matrix UITransformation()
        {
            return Matrix.CreateScale(resolution.X / CANVAS_WIDTH, resolution.Y / CANVAS_HEIGHT, 1);
        }
    }
}
