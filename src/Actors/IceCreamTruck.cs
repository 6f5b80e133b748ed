/*
 * Builds a non-enemy actor that travels in a straight line at 3 pixels per frame and carries a
 * resolve meter. Update runs the base actor logic and then moves it. Movement stops while it is
 * cuted or stopped, and a five-second timer clears the stopped flag through resetTimer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.support;
using IceCreamDragon.map;

namespace IceCreamDragon.Actors
{
    class IceCreamTruck : Actor
    {
        //keeps track of the beginning of the route
        private int beginning;
        //random number source
        private Random r;
        /// <summary>
        /// Defaults to 30 ice cream, 15 resolve and rightward travel, and leaves dir and beginning
        /// unset.
        /// </summary>
        public IceCreamTruck(Vector2 Position, Dictionary<string,Sprite> truckSprites, Random rand)
        {
            iceCreamQuantity = 30;
            Pos = Position;
            Speed = new Vector2(3, 0);
            sprites = truckSprites;
            resolve = 15.0f;
            maxResolve = resolve;
            r = rand;
            isStopped = false;
            stopTimer = new Timer(new TimeSpan(0,0,5), resetTimer);
            isEnemy = false;
            // The sprite dictionary must contain a "meter" entry, or the indexer throws
            // KeyNotFoundException.
            meter = truckSprites["meter"];
        }

        public IceCreamTruck(Vector2 Position, Dictionary<string,Sprite> truckSprites, int quantity, 
            direction d, int beg, float res, Random rand)
        {
            iceCreamQuantity = quantity;
            dir = d;
            // Speed follows the facing, so LEFT gives (-3, 0), and any other value leaves the
            // truck stationary.
            switch (d)
            {
                case direction.UP:
                    Speed = new Vector2(0, -3);
                    break;
                case direction.DOWN:
                    Speed = new Vector2(0, 3);
                    break;
                case direction.LEFT:
                    Speed = new Vector2(-3, 0);
                    break;
                case direction.RIGHT:
                    Speed = new Vector2(3, 0);
                    break;
                default:
                    Speed = Vector2.Zero;
                    break;
            }
            sprites = truckSprites;
            Pos = Position;
            beginning = beg;
            resolve = res;
            maxResolve = resolve;
            r = rand;
            isStopped = false;
            stopTimer = new Timer(new TimeSpan(0, 0, 5), resetTimer);
            isEnemy = false;
            meter = truckSprites["meter"];
        }

        protected override void move()
        {
            if(!cuted && !isStopped)
                Pos += Speed;
        }

        public override void Draw(GameTime gameTime, SpriteBatch batch)
        {
            base.Draw(gameTime, batch);
            // Drawn after the base sprite, so the meter is layered on top.
            drawMeter(batch);
        }

        public override void Update(GameTime gameTime, List<Node> navGraph, Random rand)
        {
            // Passes the truck's own Random rather than the rand argument.
            base.Update(gameTime, navGraph, r);
            move();
        }

        private void resetTimer()
        {
            isStopped = false;
        }
    }
}
