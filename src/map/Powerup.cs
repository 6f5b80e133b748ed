using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.support;

namespace IceCreamDragon.map
{
    /// <summary>
    /// A bonus lying on the map, centred on its position: amount is the factor it gives its stat
    /// for length.
    /// </summary>
    public class Powerup
    {
        public float amount;
        public type powerupType;
        public TimeSpan length;

        private Vector2 position;
        private Sprite sprite;

        public Powerup(float amount, type powerupType, TimeSpan length, Vector2 pos, Sprite s)
        {
            this.amount = amount;
            this.powerupType = powerupType;
            this.length = length;
            position = pos;
            sprite = s;
            sprite.Origin = new Vector2(sprite.Width / 2, sprite.Height / 2);
        }

        public void Update(GameTime t)
        {
            sprite.Update(t);
        }

        public void Draw(SpriteBatch b)
        {
            sprite.Draw(b, position);
        }
    }
}
