/*
 * Moves a projectile by a fixed velocity on each Update call and draws its animated sprite at that
 * point, with the Active flag gating both, so an inactive fireball neither moves nor appears.
 */
using IceCreamDragon.support;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace IceCreamDragon.Actors
{
    class Fireball
    {
        private Vector2 position;
        private Vector2 velocity;
        private Sprite sprite;

        private bool active;

        /// <summary>
        /// Width and height are shrunk by 10, so a 40x30 sprite yields a 30x20 box.
        /// </summary>
        public Rectangle boundingBox { get { return new Rectangle((int)position.X + 5, 
                                                                (int)position.Y - 5, 
                                                                sprite.Width - 10, 
                                                                sprite.Height - 10);}}

        public bool Active { get { return active; } set { active = value; } }

        public Fireball(Vector2 position, Vector2 velocity, Sprite s)
        {
            this.position = position;
            this.velocity = velocity;
            sprite = s;
            active = true;
        }

        public void Update(GameTime t)
        {
            if (active)
            {
                sprite.Update(t);
                // Velocity is added once per call and not scaled by elapsed time, so it is in
                // pixels per frame.
                position += velocity;
            }
        }

        public void Draw(SpriteBatch b)
        {
            if (active)
                sprite.Draw(b, position);
        }
    }
}
