/*
 * Reads a tab-separated level file into a grid of tiles keyed by pixel position, then copies each
 * tile's local no-fly zones, spawn points, powerup spawn points and buildings into map-wide lists
 * by adding the tile's position. loadTextureMap must run before Update or Draw, since it sets the
 * cave texture and creates the node spawner; Purnell and PowerupSpawn are handed to the spawn
 * points as they stand at that moment. Each Update trims actors that left the map, may despawn one
 * off-screen actor, and runs the spawners against a padded camera rectangle. It then settles
 * player contact with actors, powerups, buildings and the cave before updating everything, and
 * Draw renders tiles, cave, powerups, buildings and actors in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using IceCreamDragon.Actors;
using IceCreamDragon.screens;
using IceCreamDragon.Buildings;
using System.Timers;

namespace IceCreamDragon.map
{
    /// <summary>
    /// Manages rendering the game map, parsing the map file, knowing where's passable, etc..
    /// </summary>
    public class Map
    {
        private const double PERSON_SPAWN_RATE = .1;
        /// <summary>
        /// Chance per off-screen actor, per Update, of being despawned; the loop in Update stops at
        /// the first success, so at most one actor goes each frame.
        /// </summary>
        private const double PERSON_DESPAWN_RATE = .001;
        /// <summary>
        /// Margin in pixels added to every side of the camera rectangle, so things just outside the
        /// view still count as visible.
        /// </summary>
        private const int AREA_OFFSET = 50;
        /// <summary>
        /// Keyed by each tile's top-left pixel position; Add throws if two tiles land on the same
        /// position.
        /// </summary>
        Dictionary<Vector2, Tile> mapTextures;

        /// <summary>
        /// Read from the level header and checked against the summed tile widths and heights, so
        /// these are pixel sizes; notInMap uses them as the map bounds.
        /// </summary>
        public int mapWidth;
        public int mapHeight;

        List<Actor> actors;
        ActorSchool purnell;
        PowerupSpawner powerSpawn;
        List<Building> mapBuildings;
        List<Rectangle> mapNoFlyZones;
        List<SpawnPoint> mapSpawnPoints;
        NodeSpawner nodeSpawner;
        List<PowerupSpawnPoint> mapPowerSpawn;
        List<Powerup> powerups;
        Vector2 cavePos;
        Texture2D cave;
        List<Node> navGraph;

        Rectangle visibleArea;

        public Player player;

        public ActorSchool Purnell
        {
            get { return purnell; }
            set { purnell = value; }
        }

        public PowerupSpawner PowerupSpawn
        {
            get
            {
                return powerSpawn;
            }
            set
            {
                powerSpawn = value;
            }
        }

        private string[] mapTextureNames = { "devBG", "devBGsmall", "road_h"};

        public Random rand = new Random();

        public List<Actor> Actors
        {
            get { return actors; }
        }

        public List<Rectangle> NoFlyZones
        {
            get { return mapNoFlyZones; }
        }

        public Rectangle CaveLocation
        {
            // The rectangle is centred on cavePos, matching the centre origin used in Draw; with
            // cavePos (400, 300) and a 100x80 texture it is (350, 260, 100, 80). cave is only
            // loaded in loadTextureMap.
            get { return new Rectangle((int)cavePos.X - cave.Width / 2, (int)cavePos.Y - cave.Height / 2,cave.Width,cave.Height); }
        }

        public Vector2 CavePos
        {
            get { return cavePos; }
        }

        public Map(Player p)
        {
            mapTextures = new Dictionary<Vector2, Tile>();
            mapNoFlyZones = new List<Rectangle>();
            mapSpawnPoints = new List<SpawnPoint>();
            mapPowerSpawn = new List<PowerupSpawnPoint>();
            mapBuildings = new List<Building>();
            navGraph = new List<Node>();
            actors = new List<Actor>();
            powerups = new List<Powerup>();
            cavePos = Vector2.Zero;
            player = p;
        }

        /// <summary>
        /// Builds the same empty collections as the Player constructor, but the screen argument is
        /// not kept and player is not assigned.
        /// </summary>
        public Map(GameplayScreen s)
        {
            mapTextures = new Dictionary<Vector2, Tile>();
            mapNoFlyZones = new List<Rectangle>();
            mapSpawnPoints = new List<SpawnPoint>();
            mapBuildings = new List<Building>();
            mapPowerSpawn = new List<PowerupSpawnPoint>();
            navGraph = new List<Node>();
            actors = new List<Actor>();
            powerups = new List<Powerup>();
            cavePos = Vector2.Zero;
        }

        /// <summary>
        /// Loads all textures for the map, including sprites for each level element
        /// </summary>
        /// <param name="content">Content loader for getting textures</param>
        /// <param name="levelname">Path to the level file</param>
        public void loadTextureMap(ContentManager content, string levelname)
        {
            cave = content.Load<Texture2D>("tiles/cave");
            TileBuilder builder = new TileBuilder(content,rand);

            string line;
            string[] lineBits;

            using (StreamReader levelFile = new StreamReader(levelname))
            {
                // The first line is the header, holding the map width and height separated by a
                // tab.
                line = levelFile.ReadLine();
                lineBits = line.Split('\t');
                mapWidth = int.Parse(lineBits[0]);
                mapHeight = int.Parse(lineBits[1]);
                int x = 0;
                int y = 0;
                // Every other line is a CAVE record, a NODE record, a line whose first field is
                // exactly "#", or a row of tile names laid out left to right.
                while ((line = levelFile.ReadLine()) != null)
                {
                    //intitialize loop
                    Tile tileBit = null;
                    lineBits = line.Split('\t');
                    if (lineBits[0].Equals("CAVE"))
                    {
                        // Format is CAVE, x, y; the player is placed on the cave so play starts
                        // there.
                        cavePos = new Vector2(int.Parse(lineBits[1]), int.Parse(lineBits[2]));
                        player.Position = cavePos;
                        continue;
                    }
                    // Format is NODE, x, y, then any number of integer children from the fourth
                    // field on; nodes enter navGraph in file order.
                    if (lineBits[0].Equals("NODE"))
                    {
                        List<int> children = new List<int>();
                        for (int i = 3; i < lineBits.Length; i++)
                        {
                            children.Add(int.Parse(lineBits[i]));
                        }
                        navGraph.Add(new Node(new Vector2(int.Parse(lineBits[1]), int.Parse(lineBits[2])), children));
                        
                        continue;
                    }
                    // Only a first field of exactly "#" is skipped; "#note" would be read as a
                    // tile name.
                    if(lineBits[0].Equals("#"))
                    {
                        continue;
                    }
                    foreach (string tileName in lineBits)
                    {
                        Vector2 tilePosition = new Vector2(x, y);
                        // An unknown name makes buildTile return null, so reading its width below
                        // throws.
                        tileBit = builder.buildTile(tileName, tilePosition);
                        mapTextures.Add(tilePosition, tileBit);
                        x += tileBit.width;
                    }
                    // With mapWidth 1000, two 500-wide tiles move x through 0, 500 and 1000 and
                    // pass; any other sum throws.
                    if (x != mapWidth)
                        throw new InvalidOperationException("Map doesn't match intended width");
                    x = 0;
                    // The row height is taken from the last tile, so each row is assumed to be
                    // uniformly tall.
                    y += tileBit.height;
                }
                // CAVE, NODE and "#" lines never advance y, so they can appear anywhere in the
                // file.
                if (y != mapHeight)
                    throw new InvalidOperationException("Map doesn't match intended height");
                
            }
            // A second pass moves tile-local data into map coordinates; a shop tile at (500, 0)
            // turns its no-fly zone (25, 25, 450, 275) into (525, 25, 450, 275).
            foreach (KeyValuePair<Vector2,Tile> tileEntry in mapTextures)
            {
                Vector2 tilePosition = tileEntry.Key;
                Tile tileBit = tileEntry.Value;
                foreach (Rectangle fly in tileBit.noFlyZones)
                {
                    mapNoFlyZones.Add(new Rectangle((int)(tilePosition.X + fly.X), (int)(tilePosition.Y + fly.Y), fly.Width, fly.Height));
                }
                foreach (SpawnPoint spawn in tileBit.spawnPoints)
                {
                    mapSpawnPoints.Add(new SpawnPoint(new Vector2((int)(tilePosition.X + spawn.position.X),
                        (int)(tilePosition.Y + spawn.position.Y)), spawn.allowedActors, this,purnell,rand));
                }
                if (tileBit.powerSpawn != null)
                {
                    foreach (PowerupSpawnPoint powerSpawn in tileBit.powerSpawn)
                    {
                        mapPowerSpawn.Add(new PowerupSpawnPoint(new Vector2((int)(tilePosition.X + powerSpawn.Position.X),
                            (int)(tilePosition.Y + powerSpawn.Position.Y)), rand,this,this.powerSpawn));
                    }
                }
                foreach (Building building in tileBit.buildings)
                {
                    // Buildings with ice cream are rebuilt with a closed texture, an entrance
                    // shifted into map space and the cave position, which is already read because
                    // this pass runs after the whole file; shop entrance (125, 375) on a tile at
                    // (500, 500) becomes (625, 875).
                    if(building.maxIceCream > 0)
                        mapBuildings.Add(new Building(new Vector2((int)(tilePosition.X + building.position.X),
                            (int)(tilePosition.Y + building.position.Y)), building.texture, building.closedTexture, new Vector2((int)(tilePosition.X + building.entrance.X),
                            (int)(tilePosition.Y + building.entrance.Y)),cavePos));
                    else
                        mapBuildings.Add(new Building(new Vector2((int)(tilePosition.X + building.position.X),
                            (int)(tilePosition.Y + building.position.Y)), building.texture, building.color));
                }

            }

            // Created only now, so it receives the complete navGraph.
            nodeSpawner = new NodeSpawner(navGraph, rand, purnell, this);
            //start timer for spawning new people
            nodeSpawner.SpawnTimer.Start();
            // Timers start only after every spawn point has been built.
            foreach (SpawnPoint spawn in mapSpawnPoints)
            {
                spawn.timer.Start();
            }
            foreach (PowerupSpawnPoint powerSpawn in mapPowerSpawn)
            {
                powerSpawn.SpawnTimer.Start();
            }
        }

        /// <summary>
        /// Updates all sprites, using the time since last update to ensure that sprite speeds are uniform.
        /// </summary>
        /// <param name="t">Time since last update call.</param>
        public void Update(GameTime t, Player player, Camera camera)
        {
            visibleArea = camera.visibleArea();
            // Grows the area by AREA_OFFSET on every side; a view of (0, 0, 1280, 720) becomes
            // (-50, -50, 1380, 820).
            visibleArea = new Rectangle(visibleArea.X - AREA_OFFSET, visibleArea.Y - AREA_OFFSET, visibleArea.Width + 2 * AREA_OFFSET, visibleArea.Height + 2 * AREA_OFFSET);

            // Drops actors lying wholly outside the map before anything else looks at them.
            actors.RemoveAll(notInMap);



            foreach (Actor a in actors)
            {
                if (!isVisible(a) && rand.NextDouble() <= PERSON_DESPAWN_RATE)
                {
                    removeActor(a);
                    // Removing while the foreach is still running would make the enumerator throw
                    // on its next step, so the loop ends here.
                    break;
                }
            }

            foreach (SpawnPoint s in mapSpawnPoints)
            {
                s.Update(t, visibleArea);
            }

            foreach (PowerupSpawnPoint powerSpawn in mapPowerSpawn)
            {
                powerSpawn.Update(t);
            }

            nodeSpawner.Update(t, visibleArea);

            // Contact checks run before the actors move, so they use last frame's positions.
            checkPlayerActorCollisions(t, player);

            checkPlayerPowerupCollisions(t, player);

            checkPlayerCave(t,player);

            foreach (Actor a in actors)
            {
                // Only the exact FireballWizard type gets the longer Update with the visible area,
                // player and map; subclasses take the plain call.
                if(a.GetType() == typeof(FireballWizard))
                    ((FireballWizard)a).Update(t, navGraph, rand, visibleArea, player, this);
                else
                    a.Update(t, navGraph, rand);

                // Runs every frame while a worn-down, non-enemy actor still holds ice cream.
                if (a.Resolve <= 0 && a.IceCreamQuantity > 0 && !a.isEnemy)
                    a.giveIceCream(player);
            }
            foreach (Powerup p in powerups)
            {
                p.Update(t);
            }
            foreach (Building b in mapBuildings)
            {
                b.Update(t);
                // A building holding ice cream is raided each frame once its resolve reaches zero.
                if (b.getAmountIceCream() > 0 && b.resolve <= 0)
                    b.raid(player);
            }


        }
        private void checkPlayerPowerupCollisions(GameTime t, Player player)
        {
            List<Powerup> removePowerups = new List<Powerup>();
            foreach (PowerupSpawnPoint powerSpawn in mapPowerSpawn)
            {
                // Pickup happens when the spawn point's position lies inside the player's bounding
                // area and a powerup is present; restarting the timer and clearing HasPowerup stop
                // a second pickup until it respawns.
                if (player.playerBoundingArea(player.Position).Contains((int)powerSpawn.Position.X,(int)powerSpawn.Position.Y) && powerSpawn.HasPowerup)
                {
                    player.addPowerup(powerSpawn.Powerup);
                    removePowerups.Add(powerSpawn.Powerup);
                    powerSpawn.SpawnTimer.Start();
                    powerSpawn.HasPowerup = false;
                }
            }
            foreach (Powerup p in removePowerups)
            {
                powerups.Remove(p);
            }
        }
        private bool isVisible(Actor a)
        {
            // Uses the actor's centre against the padded area, so an actor up to 50 pixels outside
            // the view still counts as visible.
            return visibleArea.Contains((int)a.Center.X, (int)a.Center.Y);
        }

        private bool notInMap(Actor a)
        {
            // An actor is out once it is wholly past an edge: with mapWidth 2000 and width 40, X
            // of -40 or less, or 2000 or more, removes it.
            return  (a.Position.X <= 0 - a.Width || a.Position.X >= mapWidth) || (a.Position.Y <= 0 - a.Height || a.Position.Y >= mapHeight);
        }

        private void checkPlayerActorCollisions(GameTime t, Player player)
        {
            // While cuteness is active, actors carrying ice cream inside the radius are worn down;
            // an enemy carrying ice cream takes that branch instead of hitting the player.
            if (player.State == playerState.CUTE_ACTIVE)
            {
                    foreach (Actor a in actors)
                    {
                        if (a.IceCreamQuantity > 0 && Math.Abs(Vector2.Distance(player.Position, a.Center)) <= player.CutenessRadius)
                        {
                            a.Cuted = true;
                            a.sapResolve(player.Cuteness);
                        }
                        else if (a.isEnemy && a.Size.Contains((int)player.Position.X,(int)player.Position.Y) && !a.hit)
                        {
                            // hit stops the same enemy from draining the player again on later
                            // frames, and the enemy freezes until its stopTimer runs.
                            a.hit = true;
                            a.isStopped = true;
                            a.stopTimer.Start();
                            player.removeIceCream(a.IceCreamQuantity);
                        }
                        else
                            a.Cuted = false;
                    }

                    foreach (Building b in mapBuildings)
                    {    
                        // Buildings are reached by distance to their entrance, not to their
                        // position.
                        if (b.getAmountIceCream() > 0 && Math.Abs(Vector2.Distance(player.Position, b.entrance)) <= player.CutenessRadius)
                        {
                            b.sapResolve(player.Cuteness);
                        }
                    }
            }
            else if(player.State == playerState.NO_ACTION)
            {
                foreach (Actor a in actors)
                {
                    if (a.isEnemy && a.Size.Contains((int)player.Position.X,(int)player.Position.Y) && !a.hit)
                    {
                        a.hit = true;
                        a.isStopped = true;
                        a.stopTimer.Start();
                        player.removeIceCream(a.IceCreamQuantity);
                    }
                    a.Cuted = false;
                }
            }
        }

        private void checkPlayerCave(GameTime t, Player player)
        {
            // dropOff is called on every frame the player stays inside the cave.
            if(CaveLocation.Contains((int)player.Position.X,(int)player.Position.Y))
            {
                player.dropOff();
            }
        }

        /// <summary>
        /// Renders all map stuff.
        /// </summary>
        public void Draw(GameTime time, SpriteBatch s)
        {
            foreach (KeyValuePair<Vector2, Tile> sprite in mapTextures)
            {
                sprite.Value.Draw(time, s);
            }
            // The origin is the texture centre, so cavePos marks the cave's middle, as
            // CaveLocation assumes.
            s.Draw(cave, cavePos, null, Color.White, 0, new Vector2(cave.Width / 2,cave.Height / 2), 1f, SpriteEffects.None, 1f);
            foreach (Powerup p in powerups)
            {
                p.Draw(s);
            }
            foreach (Building b in mapBuildings)
            {
                b.Draw(time, s); 
            }
            foreach (Actor a in actors)
            {
                a.Draw(time, s);
            }

        }

        public void addActor(Actor a)
        {
            actors.Add(a);
        }

        public void removeActor(Actor a)
        {
            actors.Remove(a);
        }

        public void addPowerup(Powerup p)
        {
            powerups.Add(p);
        }

        public void fireballMode()
        {
            foreach (SpawnPoint s in mapSpawnPoints)
            {
                // Spawn points that allowed people now spawn fireballs instead, and the node
                // spawner's wizard rate is set to 1.
                if (s.allowedActors.Contains(SpawnPoint.ActorEnum.Person))
                {
                    s.allowedActors.Remove(SpawnPoint.ActorEnum.Person);
                    s.allowedActors.Add(SpawnPoint.ActorEnum.fireball);
                }
            }
            nodeSpawner.wizardSpawnRate = 1;
        }
    }
}
