/*
 * Turns tile names from the level file into Tile objects carrying textures, no-fly zones, spawn
 * points, buildings and, for one kind, a powerup spawn point, all in tile-local coordinates that
 * Map later shifts into map space. Every texture is loaded once in the constructor and looked up
 * by asset path on each build. The shared Random picks the shop and house variants and the
 * apartment colours.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IceCreamDragon.Buildings;

namespace IceCreamDragon.map
{
    public class TileBuilder
    {
        /// <summary>
        /// Keyed by asset path; filled once in the constructor and only read afterwards.
        /// </summary>
        Dictionary<string,Texture2D> mapTextures;

        /// <summary>
        /// Every key buildTile indexes is listed here, including all three shop variants and their
        /// closed forms.
        /// </summary>
        private string[] mapTextureNames = { "tiles/road_h", "tiles/road_v", "tiles/road_i", "tiles/blocktile", 
            "tiles/icecreamshop_1", "tiles/icecreamshop_2", "tiles/icecreamshop_3", "tiles/icecreamshop_1_closed", 
            "tiles/icecreamshop_2_closed", "tiles/icecreamshop_3_closed", "tiles/park", "tiles/pond", "tiles/noshop_1", 
            "tiles/noshop_2","tiles/apartment","tiles/apartment2"};

        Random rand;

        public TileBuilder(ContentManager content, Random r)
        {
            mapTextures = new Dictionary<string, Texture2D>();

            foreach (string name in mapTextureNames)
            {
                mapTextures.Add(name, content.Load<Texture2D>(name));
            }
            rand = r;
        }

        /// <summary>
        /// Fresh lists are made per call, so no two tiles share them; an unrecognised name returns
        /// null.
        /// </summary>
        public Tile buildTile(string name, Vector2 position)
        {
            List<Rectangle> noFlyZones = new List<Rectangle>();
            List<SpawnPoint> spawnPoints = new List<SpawnPoint>();
            List<SpawnPoint.ActorEnum> allowedActors = new List<SpawnPoint.ActorEnum>();
            List<Building> buildings = new List<Building>();
            List<Texture2D> texture = new List<Texture2D>();
            List<PowerupSpawnPoint> powerSpawn = new List<PowerupSpawnPoint>();
            switch (name)
            {
                case ("no_shop"):
                    // The no-fly zone starts 25 pixels in from the tile's top-left corner and is
                    // 450 by 275.
                    noFlyZones.Add(new Rectangle(25,25, 450, 275));
                    texture.Add(mapTextures["tiles/blocktile"]);
                    buildings.Add(new Building(new Vector2(0,0), mapTextures["tiles/noshop_1"]));
                    buildings.Add(new Building(new Vector2(250, 0), mapTextures["tiles/noshop_2"]));
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("shop"):
                    noFlyZones.Add(new Rectangle(25, 25, 450, 275));
                    // Next(1, 4) yields 1 to 3 and Next(1, 3) yields 1 or 2; a roll of 2 picks
                    // tiles/icecreamshop_2 and, below, tiles/icecreamshop_2_closed.
                    string shopRand = "tiles/icecreamshop_" + rand.Next(1, 4);
                    string houseRand = "tiles/noshop_" + rand.Next(1, 3);
                    // The shop's entrance sits at (125, 375) within the tile, and the house always
                    // takes the right-hand slot at x 250.
                    buildings.Add(new Building(new Vector2(0, 0), mapTextures[shopRand], mapTextures[shopRand + "_closed"],new Vector2(125,375)));
                    buildings.Add(new Building(new Vector2(250, 0), mapTextures[houseRand]));
                    texture.Add(mapTextures["tiles/blocktile"]);
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("house"):
                    noFlyZones.Add(new Rectangle(25, 25, 450, 275));
                    texture.Add(mapTextures["tiles/blocktile"]);
                    buildings.Add(new Building(new Vector2(0,0), mapTextures["tiles/apartment"],randomColor()));
                    buildings.Add(new Building(new Vector2(250, 0), mapTextures["tiles/apartment2"], randomColor()));
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("road_h"):
                    texture.Add(mapTextures["tiles/road_h"]);
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("road_i"):
                    texture.Add(mapTextures["tiles/road_i"]);
                    // Both spawn points receive the same allowedActors list object.
                    allowedActors.Add(SpawnPoint.ActorEnum.Person);
                    spawnPoints.Add(new SpawnPoint(new Vector2(0, 400),allowedActors));
                    spawnPoints.Add(new SpawnPoint(new Vector2(525, 400), allowedActors));
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case("road_ip"):
                    texture.Add(mapTextures["tiles/road_i"]);
                    allowedActors.Add(SpawnPoint.ActorEnum.Person);
                    spawnPoints.Add(new SpawnPoint(new Vector2(0, 400),allowedActors));
                    spawnPoints.Add(new SpawnPoint(new Vector2(525, 400), allowedActors));
                    // The only kind with a powerup spawn point, so the only one using the Tile
                    // overload that takes it.
                    powerSpawn.Add(new PowerupSpawnPoint(new Vector2(300,250)));
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings, powerSpawn);
                case ("road_v"):
                    texture.Add(mapTextures["tiles/road_v"]);
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                // The T-junction kinds reuse the road_i texture and differ only in the truck kinds
                // allowed and where their single spawn point sits.
                case ("road_t_left"):
                    texture.Add(mapTextures["tiles/road_i"]);
                    allowedActors.Add(SpawnPoint.ActorEnum.ICTruckR);
                    allowedActors.Add(SpawnPoint.ActorEnum.TruckR);
                    spawnPoints.Add(new SpawnPoint(new Vector2(10, 190), allowedActors));
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("road_t_right"):
                    texture.Add(mapTextures["tiles/road_i"]);
                    allowedActors.Add(SpawnPoint.ActorEnum.ICTruckL);
                    allowedActors.Add(SpawnPoint.ActorEnum.TruckL);
                    spawnPoints.Add(new SpawnPoint(new Vector2(350, 10), allowedActors));
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("road_t_top"):
                    texture.Add(mapTextures["tiles/road_i"]);
                    allowedActors.Add(SpawnPoint.ActorEnum.ICTruckF);
                    spawnPoints.Add(new SpawnPoint(new Vector2(130, 10), allowedActors));
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("road_t_bot"):
                    texture.Add(mapTextures["tiles/road_i"]);
                    allowedActors.Add(SpawnPoint.ActorEnum.ICTruckB);
                    spawnPoints.Add(new SpawnPoint(new Vector2(350, 350), allowedActors));
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("park"):
                    texture.Add(mapTextures["tiles/park"]);
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                case ("pond"):
                    texture.Add(mapTextures["tiles/pond"]);
                    return new Tile(texture, position, noFlyZones, spawnPoints, buildings);
                default:
                    return null;
            }
        }

        private Color randomColor()
        {
            // Next(256) yields 0 to 255 for each channel, so any opaque colour can result.
            return new Color(rand.Next(256),rand.Next(256),rand.Next(256));
        }
    }
}
