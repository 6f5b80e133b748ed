using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using IceCreamDragon.Actors;
using IceCreamDragon.support;

namespace IceCreamDragon.map
{
    /// <summary>
    /// A place where actors walk or drive into the map, every few seconds while it is out of view.
    /// </summary>
    public class SpawnPoint
    {
        /// <summary>
        /// Each name is an ActorSchool.trainActor name.
        /// </summary>
        public enum ActorEnum { Person, fireball, ICTruckL, ICTruckR, ICTruckF, ICTruckB, TruckL, TruckR }

        private const int MIN_SPAWN_TIME = 3000;
        private const int SPAWN_SPREAD = 5000;

        public Vector2 position;
        public List<ActorEnum> allowedActors;
        public Timer timer;     //periodic, stopped until the map starts it

        private Map map;
        private ActorSchool school;
        private Random rand;
        private Rectangle visibleArea;

        /// <summary>
        /// A spawn point on a tile, in tile coordinates.
        /// </summary>
        public SpawnPoint(Vector2 pos, List<ActorEnum> allowed)
        {
            position = pos;
            allowedActors = allowed;
        }

        public SpawnPoint(Vector2 pos, List<ActorEnum> allowed, Map m, ActorSchool s, Random r)
            : this(pos, allowed)
        {
            map = m;
            school = s;
            rand = r;
            timer = new Timer(nextInterval(), spawnActor);
            timer.Periodic = true;
        }

        public void Update(GameTime t, Rectangle visibleArea)
        {
            // Cached for spawnActor, which runs inside timer.update.
            this.visibleArea = visibleArea;
            timer.update(t);
        }

        private void spawnActor()
        {
            if (!visibleArea.Contains((int)position.X, (int)position.Y))
            {
                ActorEnum actor = allowedActors[rand.Next(allowedActors.Count)];
                map.addActor(school.trainActor(actor.ToString(), position, map.CavePos));
            }
            timer.interval = nextInterval();
        }

        private TimeSpan nextInterval()
        {
            return new TimeSpan(0, 0, 0, 0, MIN_SPAWN_TIME + (int)(rand.NextDouble() * SPAWN_SPREAD));
        }
    }
}
