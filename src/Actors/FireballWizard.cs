/*
 * A Person that also shoots. A periodic timer launches fireballs aimed at the player position
 * recorded in the latest Update. Update moves the live fireballs and deactivates those that hit
 * the player or a map no-fly zone. It then prunes inactive fireballs and hands movement to
 * Person.Update. Draw renders the fireballs beneath the wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using IceCreamDragon.support;
using IceCreamDragon.map;

namespace IceCreamDragon.Actors
{
    class FireballWizard : Person
    {
        private const int FIRE_TIME = 2500;

        private List<Fireball> fireballs;   //state of all the fireballs

        /// <summary>
        /// Advanced only while the wizard is inside visibleArea, not Cuted and holding ice cream.
        /// Otherwise its elapsed time is frozen, not reset, so firing resumes partway through the
        /// 3000 ms interval.
        /// </summary>
        private Timer fire;                 //when to fire fireballs
        private Random r;                   //random object

        //the position of the player
        private Vector2 playerPos;

        /// <summary>
        /// The base receives res scaled by 1.5, so the 20 that ActorSchool passes becomes 30.
        /// </summary>
        public FireballWizard(Vector2 Position, Dictionary<string,Sprite> sprites, int type,
                                Vector2 speed, int beg, int dest, float res, Random rand, float distMod)
            : base(Position, sprites, type, speed, beg, dest, res * 1.5f, rand, distMod)
        {
            //time between firing fireballs
            fire = new Timer(new TimeSpan(0, 0, 0, 0, 3000), fireball);
            fire.Periodic = true;
            fire.Start();
            fireballs = new List<Fireball>();

            // Doubled before generateScoops runs, so scoop generation sees the doubled quantity.
            iceCreamQuantity *= 2;

            generateScoops(rand);

            // Assigning this after the timer is created is fine, because the timer only calls
            // fireball from Update, never during construction.
            r = rand;
        }

        public void Update(GameTime gameTime, List<Node> navGraph, Random rand, 
                                Rectangle visibleArea, Player p, Map m)
        {
            playerPos = p.Position;
            

            // Removal happens after the loop because changing a List during foreach throws. A
            // fireball deactivated in this frame is only collected on the next Update.
            List<Fireball> deadFireballs = new List<Fireball>();
            //update fireball state
            foreach (Fireball f in fireballs)
            {
                if (f.Active)
                {
                    f.Update(gameTime);

                    //check for collision with player
                    if (f.boundingBox.Intersects(p.HitBox))
                    {
                        f.Active = false;
                        p.removeIceCream(.5f);  //remove half an icecream
                    }

                    foreach (Rectangle r in m.NoFlyZones)
                    {
                        if (f.boundingBox.Intersects(r))
                        {
                            f.Active = false;   //kill it
                            break;
                        }
                    }
                }
                else
                { deadFireballs.Add(f);}
            }

            //remove dead fireballs
            foreach (Fireball fire in deadFireballs)
                fireballs.Remove(fire);

            //if the wizard is visible and has ice cream, fire
            if (visibleArea.Contains((int)Position.X, (int)Position.Y) && !Cuted && IceCreamQuantity > 0)
                fire.update(gameTime);

            base.Update(gameTime, navGraph, rand);
        }

        /// <summary>
        /// Fireballs are drawn first so the wizard is drawn over them.
        /// </summary>
        public override void Draw(GameTime gameTime, Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
        {
            foreach (Fireball f in fireballs)
            {
                f.Draw(batch);
            }

            base.Draw(gameTime, batch);
        }

        protected override void drawCone(Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
        {

            switch (dir)
            {
                case direction.DOWN: coneDrawPos = new Vector2(65, 36); break;
                case direction.UP: coneDrawPos = new Vector2(8, 27); break;
                case direction.RIGHT: coneDrawPos = new Vector2(63, 33); break;
                case direction.LEFT: coneDrawPos = new Vector2(16, 34); break;
                default: coneDrawPos = Vector2.Zero; break;//lol
            }

            sprites["cone"].Draw(batch, Pos + coneDrawPos);

            if (iceCreamQuantity > 0)
            {
                for (int i = 0; i < scoops.Count; i++)
                {
                    Sprite s;
                    switch (scoops[i])
                    {
                        case 0: s = sprites["ic0"]; break;
                        case 1: s = sprites["ic1"]; break;
                        case 2: s = sprites["ic2"]; break;
                        case 3: s = sprites["ic3"]; break;
                        default: s = sprites["ic0"]; break;
                    }
                    // Scoops stack 8 pixels apart above the cone: scoop 0 sits 8 pixels up and
                    // scoop 2 sits 24 pixels up.
                    s.Draw(batch, Pos + coneDrawPos - new Vector2(0, 8 * (i + 1)));
                }
            }
        }

        /// <summary>
        /// fires a fireball at the player
        /// </summary>
        private void fireball()
        {
            // Speed lies in [3, 6).
            float speed = (float)(3.0 + (r.NextDouble() * 3.0));

            // With the player 100 pixels directly right and a speed of 4, the velocity is (4, 0).
            Vector2 velocity = Vector2.Normalize(playerPos - Position) * speed;

            fireballs.Add(new Fireball(Position, velocity, sprites["fire"]));
                               
        }


    }
}
