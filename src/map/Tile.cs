/*
 * A map section holding its stacked background textures, its position, and the no-fly rectangles,
 * spawn points and buildings placed on it.
 */
using System.Collections.Generic;
using IceCreamDragon.Buildings;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace IceCreamDragon.map
{
    public class Tile
    {
        public List<Rectangle> noFlyZones;
        public List<SpawnPoint> spawnPoints;
        public List<PowerupSpawnPoint> powerSpawn;
        public List<Building> buildings;
        private List<Texture2D> textureList;
        public Vector2 position;
        public int width;
        public int height;

        /// <summary>
        /// Width and height come from the first texture, so t must hold at least one. This overload
        /// leaves powerSpawn null.
        /// </summary>
        public Tile(List<Texture2D> t, Vector2 pos, List<Rectangle> noFly, List<SpawnPoint> spawn, List<Building> b) 
        {
            textureList = t;
            position = pos;
            noFlyZones = noFly;
            spawnPoints = spawn;
            buildings = b;
            width = t[0].Width;
            height = t[0].Height;
        }
        public Tile(List<Texture2D> t, Vector2 pos, List<Rectangle> noFly, List<SpawnPoint> spawn, List<Building> b, List<PowerupSpawnPoint> p)
        {
            textureList = t;
            position = pos;
            noFlyZones = noFly;
            spawnPoints = spawn;
            buildings = b;
            width = t[0].Width;
            height = t[0].Height;
            powerSpawn = p;
        }

        /// <summary>
        /// Every texture is drawn at the same position in list order, so later layers cover earlier
        /// ones, and Color.White leaves them untinted.
        /// </summary>
        public void Draw(GameTime t, SpriteBatch s)
        {
            foreach(Texture2D tex in textureList)
            {
                s.Draw(tex, position, Color.White);
            }
        }
    }
}
