using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.support;
using IceCreamDragon.Actors;

namespace IceCreamDragon.map
{
    class NodeSpawner
    {
        private List<Node> grid;
        private Timer spawn;
        private Random rand;
        private ActorSchool bravivik;
        private Map map;

        private Rectangle visibleArea;  //will we spawn in a visible area, or off screen?

        public Timer SpawnTimer
        {
            get
            {
                return spawn;
            }
            set
            {
                spawn = value;
            }
        }

        /// <summary>
        /// Interval lies in [150, 300) ms; NextDouble 0.2 gives 150 + 30 = 180 ms.
        /// </summary>
        private int MIN_SPAWN_TIME = 150;
        private int SPAWN_SPREAD = 150;

        public float wizardSpawnRate;

        /// <summary>
        /// Creates a npc spawner object that adds new actors to the game at a random interval
        /// </summary>
        /// <param name="nodes">The game's navgraph</param>
        /// <param name="r">For calculations</param>
        /// <param name="p">An actor factory</param>
        /// <param name="m">the game map's list of drawable objects to add this object to</param>
        public NodeSpawner(List<Node> nodes, Random r, ActorSchool p, Map m)
        {
            grid = nodes;
            bravivik = p;
            rand = r;
            map = m;

            TimeSpan spawnTime = new TimeSpan(0, 0, 0, 0, MIN_SPAWN_TIME + (int)(rand.NextDouble() * SPAWN_SPREAD));
            spawn = new Timer(spawnTime, spawnActor);
            // Periodic but created stopped; nothing spawns until SpawnTimer.Start is called.
            spawn.Periodic = true;

            wizardSpawnRate = .25f; //tweak for different wizard generation percentage
        }

        /// <summary>
        /// Update the NPC Spawner
        /// </summary>
        /// <param name="t"></param>
        /// <param name="visibleArea"></param>
        public void Update(GameTime t, Rectangle visibleArea)
        {
            // Cached because spawnActor runs inside spawn.update and needs the current view.
            this.visibleArea = visibleArea;
            spawn.update(t);
        }

        /// <summary>
        /// spawn a new actor in the game if it wont be visible to the player
        /// </summary>
        private void spawnActor()
        {

            //choose a random node to spawn the actor
            int c1 = rand.Next(0, grid.Count);
            
            //save this node's world coordinat
            Vector2 pos = grid[c1].Location;

            //get a random adjacent node to set the destination
            int c2 = grid[c1].AdjacentNodes[rand.Next(0, grid[c1].AdjacentNodes.Count)];

            // A node inside the view yields no actor this tick, so actors never appear on screen;
            // the interval is still rerolled below.
            if (!visibleArea.Contains((int)pos.X,(int)pos.Y))
            {
                // NextDouble is in [0, 1), so with a rate of .25 about one spawn in four is a
                // wizard.
                if (rand.NextDouble() <= wizardSpawnRate)   //generate a wizard
                    map.addActor(bravivik.trainActor("wizardwalk", pos, map.CavePos, c1, c2));
                else
                    map.addActor(bravivik.trainActor("randomwalk", pos, map.CavePos, c1, c2));
            }

            //change the spawn time
            int st = MIN_SPAWN_TIME + (int)(rand.NextDouble() * SPAWN_SPREAD);
            // Applies from the next cycle, since the timer resets elapsed right after this action
            // returns.
            spawn.interval = new TimeSpan(0, 0, 0, 0, st);
        }
    }
}
