using System;
using System.Collections.Generic;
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

    /// <summary>
    /// Something that moves about the map: a person, a wizard, an ice cream truck or a plain
    /// truck. Pos is its top-left corner in the world.
    /// </summary>
    public abstract class Actor
    {
        protected Vector2 Pos;
        protected Vector2 Speed;
        protected Dictionary<string, Sprite> sprites;
        protected direction dir;
        protected Rectangle size;                   //the hit box
        protected int iceCreamQuantity;
        protected List<int> scoops;                 //colours carried; null lets the player pick
        protected float resolve;
        protected float maxResolve;
        protected Sprite meter;                     //the smile meter
        protected bool cuted;

        public Timer stopTimer;
        public bool isStopped;
        public bool isEnemy;
        public bool hit;

        public Vector2 Position { get { return Pos; } }
        public int Width { get { return sprites[spriteName()].Width; } }
        public int Height { get { return sprites[spriteName()].Height; } }
        public Rectangle Size { get { return size; } set { size = value; } }
        public Vector2 Center { get { return Pos + new Vector2(Width / 2, Height / 2); } }
        public int IceCreamQuantity { get { return iceCreamQuantity; } }
        public float Resolve { get { return resolve; } }
        public bool Cuted { get { return cuted; } set { cuted = value; } }

        protected abstract void move();

        /// <summary>
        /// Animates the sprite for the current direction; moving is left to the subclass.
        /// </summary>
        public virtual void Update(GameTime gameTime, List<Node> navGraph, Random rand)
        {
            sprites[spriteName()].Update(gameTime);
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch batch)
        {
            sprites[spriteName()].Draw(batch, Pos);
        }

        /// <summary>
        /// The smile meter, centred above the actor: frame 0 at full resolve, 10 at none.
        /// </summary>
        public void drawMeter(SpriteBatch batch)
        {
            float smile = 1 - MathHelper.Clamp(resolve / maxResolve, 0, 1);
            meter.Frame = (int)(smile * 10);
            meter.Draw(batch, Pos + new Vector2((Width - meter.Width) / 2, -meter.Height - 5));
        }

        public void sapResolve(float amount)
        {
            resolve -= amount;
        }

        /// <summary>
        /// Hands all its ice cream and scoops to the player.
        /// </summary>
        public void giveIceCream(Player player)
        {
            player.addIceCream(iceCreamQuantity, scoops);
            iceCreamQuantity = 0;
            scoops = new List<int>();
        }

        private string spriteName()
        {
            switch (dir)
            {
                case direction.DOWN: return "front";
                case direction.UP: return "back";
                case direction.LEFT: return "left";
                default: return "right";
            }
        }
    }
}
