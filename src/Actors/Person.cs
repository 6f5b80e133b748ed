using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.map;
using IceCreamDragon.support;

namespace IceCreamDragon.Actors
{
    /// <summary>
    /// Someone walking with an ice cream cone. Type 1 walks straight on; type 2, starting on node
    /// beg, walks the nav graph to dest, then on to a random neighbour of each node it reaches.
    /// </summary>
    class Person : Actor
    {
        private const int ICE_CREAM_PER_SCOOP = 10;

        private int type;
        private int dest;           //the node walked to
        private float walkSpeed;

        protected Vector2 coneDrawPos;  //where the cone is held, from Pos

        public Person(Vector2 position, Dictionary<string, Sprite> sprites, int type, Vector2 speed,
                        int beg, int dest, float res, Random rand, float distMod)
        {
            Pos = position;
            this.sprites = sprites;
            this.type = type;
            Speed = speed;
            walkSpeed = speed.Length();
            this.dest = dest;
            resolve = res;
            maxResolve = res;
            meter = sprites["meter"];
            iceCreamQuantity = (int)(rand.Next(1, 4) * ICE_CREAM_PER_SCOOP * distMod);
            generateScoops(rand);
            face();
        }

        /// <summary>
        /// One colour, 0 to 3, for every scoop's worth of ice cream carried.
        /// </summary>
        protected void generateScoops(Random rand)
        {
            scoops = new List<int>();
            for (int i = 0; i < iceCreamQuantity / ICE_CREAM_PER_SCOOP; i++)
                scoops.Add(rand.Next(4));
        }

        public override void Update(GameTime gameTime, List<Node> navGraph, Random rand)
        {
            base.Update(gameTime, navGraph, rand);
            if (type == 2)
            {
                Vector2 target = navGraph[dest].Location;
                if (Vector2.Distance(Pos, target) <= walkSpeed)
                {
                    List<int> next = navGraph[dest].AdjacentNodes;
                    dest = next[rand.Next(next.Count)];
                    target = navGraph[dest].Location;
                }
                if (target != Pos)
                    Speed = Vector2.Normalize(target - Pos) * walkSpeed;
            }
            if (!cuted)
                move();
        }

        protected override void move()
        {
            Pos += Speed;
            face();
        }

        //faces the main axis of motion
        private void face()
        {
            if (Math.Abs(Speed.X) >= Math.Abs(Speed.Y))
                dir = Speed.X < 0 ? direction.LEFT : direction.RIGHT;
            else
                dir = Speed.Y < 0 ? direction.UP : direction.DOWN;
        }

        public override void Draw(GameTime gameTime, SpriteBatch batch)
        {
            base.Draw(gameTime, batch);
            drawCone(batch);
            drawMeter(batch);
        }

        /// <summary>
        /// The cone in the hand on the side it is seen, with the scoops stacked on it.
        /// </summary>
        protected virtual void drawCone(SpriteBatch batch)
        {
            switch (dir)
            {
                case direction.DOWN: coneDrawPos = new Vector2(28, 36); break;
                case direction.UP: coneDrawPos = new Vector2(-4, 36); break;
                case direction.RIGHT: coneDrawPos = new Vector2(30, 34); break;
                default: coneDrawPos = new Vector2(-6, 34); break;
            }

            sprites["cone"].Draw(batch, Pos + coneDrawPos);

            if (iceCreamQuantity > 0)
            {
                for (int i = 0; i < scoops.Count; i++)
                    sprites["ic" + scoops[i]].Draw(batch, Pos + coneDrawPos - new Vector2(2, 8 * (i + 1)));
            }
        }
    }
}
