using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.Actors;
using IceCreamDragon.support;

namespace IceCreamDragon.Buildings
{
    /// <summary>
    /// A building on a block. Only ice cream shops hold ice cream: charmed at their entrance they
    /// give it all up, close, and restock after a while.
    /// </summary>
    public class Building
    {
        private const int BASE_ICE_CREAM = 50;
        private const float DISTANCE_PER_ICE_CREAM = 50;   //a shop holds 1 more per this far from the cave
        private const float MAX_RESOLVE = 40;
        private static readonly TimeSpan RESTOCK_TIME = new TimeSpan(0, 0, 30);

        public Vector2 position;
        public Texture2D texture;
        public Texture2D closedTexture;
        public Vector2 entrance;
        public Color color;
        public int maxIceCream;
        public float resolve;

        private int iceCream;
        private Timer restockTimer;

        public Building(Vector2 pos, Texture2D texture)
            : this(pos, texture, Color.White)
        {
        }

        public Building(Vector2 pos, Texture2D texture, Color color)
        {
            position = pos;
            this.texture = texture;
            this.color = color;
            restockTimer = new Timer(RESTOCK_TIME, restock);
        }

        /// <summary>
        /// A shop on a tile, in tile coordinates.
        /// </summary>
        public Building(Vector2 pos, Texture2D texture, Texture2D closedTexture, Vector2 entrance)
            : this(pos, texture)
        {
            this.closedTexture = closedTexture;
            this.entrance = entrance;
            maxIceCream = BASE_ICE_CREAM;
        }

        /// <summary>
        /// A shop in the world, open and full: the farther from the cave, the more it holds.
        /// </summary>
        public Building(Vector2 pos, Texture2D texture, Texture2D closedTexture, Vector2 entrance, Vector2 cavePos)
            : this(pos, texture, closedTexture, entrance)
        {
            maxIceCream += (int)(Vector2.Distance(entrance, cavePos) / DISTANCE_PER_ICE_CREAM);
            restock();
        }

        public int getAmountIceCream()
        {
            return iceCream;
        }

        public void sapResolve(float amount)
        {
            resolve -= amount;
        }

        /// <summary>
        /// Hands all its ice cream to the player and closes until restocked.
        /// </summary>
        public void raid(Player player)
        {
            player.addIceCream(iceCream, null);
            iceCream = 0;
            restockTimer.Start();
        }

        public void Update(GameTime t)
        {
            restockTimer.update(t);
        }

        private void restock()
        {
            iceCream = maxIceCream;
            resolve = MAX_RESOLVE;
        }

        public void Draw(GameTime t, SpriteBatch s)
        {
            s.Draw(closedTexture != null && iceCream == 0 ? closedTexture : texture, position, color);
        }
    }
}
