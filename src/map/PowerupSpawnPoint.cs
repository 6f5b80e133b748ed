using System;
using Microsoft.Xna.Framework;
using IceCreamDragon.support;
using Microsoft.Xna.Framework.Graphics;

namespace IceCreamDragon.map
{
    //a spawn point for powerups
    public class PowerupSpawnPoint
    {
        /// <summary>
        /// Must match the cases in spawnPowerUp: rand.Next(NUM_POWERUPS) yields 0, 1 or 2.
        /// </summary>
        private const int NUM_POWERUPS = 3;
        private const int MIN_SPAWN_TIME = 10 * 1000;   //10 seconds, lol
        private const int SPAWN_SPREAD = 5 * 1000;      //up to 5 seconds more

        private Vector2 position;
        private Timer spawnTimer;

        //the time at which the next powerup will be spawned
        private TimeSpan spawnTime;

        //random number generator
        private Random rand;

        //the game map
        private Map map;

        //spawner reference
        private PowerupSpawner spawn;

        //the powerup spawned at the last time
        private Powerup powerup;

        //whether there is a powerup to be spawned
        private bool hasPowerup;

        public bool HasPowerup
        {
            get { return hasPowerup; }
            set { hasPowerup = value; }
        }

        /// <summary>
        /// a powerup spawn point, spawns powerups on the map at random intervals
        /// </summary>
        /// <param name="pos"></param>
        public PowerupSpawnPoint(Vector2 pos)
        {
            position = pos;
        }

        //position in world coordinates
        public Vector2 Position
        {
            get { return position; }
        }

        //object describing when to spawn the next powerup
        public Timer SpawnTimer
        {
            get { return spawnTimer; }
        }

        //the current powerup at this spawn point
        public Powerup Powerup
        {
            get { return powerup; }
        }


        /// <summary>
        /// makes a spawn point that spawns powerups on the map at random intervals
        /// </summary>
        /// <param name="pos">position on game map</param>
        /// <param name="r">random obj</param>
        /// <param name="m">map reference</param>
        /// <param name="s">spawner reference</param>
        public PowerupSpawnPoint(Vector2 pos, Random r, Map m, PowerupSpawner s)
        {
            position = pos;
            rand = r;
            map = m;
            spawn = s;

            //choose random spawn time, up to SPAWN_SPREAD ms past the minimum
            int sTime = MIN_SPAWN_TIME + (int)(rand.NextDouble() * SPAWN_SPREAD);
            // sTime lies in [10000, 15000) ms; NextDouble 0.4 gives 10000 + 2000 = 12000 ms.
            spawnTime = new TimeSpan(0, 0, 0, 0, sTime);

            // The timer starts stopped and is not periodic, so it fires only after Start and then
            // stops itself after each spawn.
            spawnTimer = new Timer(spawnTime, spawnPowerUp);

            hasPowerup = false;
        }

        //periodic update function
        public void Update(GameTime t)
        {
            spawnTimer.update(t);
        }

        //spawns a powerup on the map
        private void spawnPowerUp()
        {
            int type = rand.Next(NUM_POWERUPS);

            switch (type)
            {
                case 0: powerup = spawn.spawnPowerup("speed", position);
                        map.addPowerup(powerup);
                        break;
                case 1: powerup = spawn.spawnPowerup("cute", position);
                        map.addPowerup(powerup);
                        break;
                default: powerup = spawn.spawnPowerup("hoard", position);
                         map.addPowerup(powerup);
                         break;
            }

            // Same range as the constructor; the new interval takes effect on the next Start.
            int st = MIN_SPAWN_TIME + (int)(rand.NextDouble() * SPAWN_SPREAD);
            spawnTimer.interval = new TimeSpan(0, 0, 0, 0, st);
            // Set after every spawn; nothing in this class clears it.
            HasPowerup = true;
        }

    }
}
