/*
 * A map vehicle that counts as an enemy and drives in a straight line at a fixed speed each update
 * unless halted. Other code can set isStopped and hit; the stopTimer, built with a three-second
 * span and ticked in Update, calls resetTimer to clear both so the car drives on.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using IceCreamDragon.map;
using IceCreamDragon.support;


namespace IceCreamDragon.Actors
{
    class Car : Actor
    {
        int beginning;
        Random r;

        public Car(Vector2 Position, Dictionary<string, Sprite> carSprites, Random rand)
        {
            Pos = Position;
            r = rand;
            isStopped = false;
            Speed = new Vector2(4, 0);
            sprites = carSprites;
            stopTimer = new Timer(new TimeSpan(0, 0, 3), resetTimer);
            isEnemy = true;
            hit = false;
        }

        /// <summary>
        /// Speed is 3 pixels per update along d, so LEFT gives (-3, 0). The hit box is sized from
        /// the sprite for d, so dir and sprites must be set before Size.
        /// </summary>
        public Car(Vector2 Position, Dictionary<string, Sprite> carSprites, int quantity, direction d, int beg, Random rand)
        {
            dir = d;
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
            sprites = carSprites;
            Pos = Position;
            beginning = beg;
            r = rand;
            isStopped = false;
            stopTimer = new Timer(new TimeSpan(0, 0, 3), resetTimer);
            isEnemy = true;
            iceCreamQuantity = quantity;
            hit = false;
            Size = new Rectangle((int)Pos.X, (int)Pos.Y, Width, Height);
        }

        protected override void move()
        {
            if (!isStopped)
                Pos += Speed;
        }

        /// <summary>
        /// The hit box is moved to Pos before move() runs, so Size trails the drawn position by one
        /// step of Speed.
        /// </summary>
        public override void Update(GameTime gameTime, List<Node> navGraph, Random r)
        {
            base.Update(gameTime, navGraph, r);
            size.X = (int)Pos.X;
            size.Y = (int)Pos.Y;
            stopTimer.update(gameTime);
            move();
        }

        private void resetTimer()
        {
            hit = false;
            isStopped = false;
        }
    }
}
