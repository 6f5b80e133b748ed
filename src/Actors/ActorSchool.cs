/*
 * Builds game actors from a string key. The constructor loads every texture listed in textureNames
 * once. Each trainActor call picks an actor constructor by key and gives it a freshly built
 * dictionary of Sprite objects made from those shared textures. The factory passes the same Random
 * instance to each actor. Sprite dictionaries are keyed by role ("front", "back", "left", "right",
 * "meter", and for walkers "cone" and "ic0" to "ic3"), and the actor classes look sprites up by
 * those keys. Unknown actor keys throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using IceCreamDragon.support;

namespace IceCreamDragon.Actors
{
    /// <summary>
    /// A factory class that produces Actors
    /// </summary>
    public class ActorSchool
    {
        private const int NUM_NODES = 24;
        /// <summary>
        /// Keyed by the asset path exactly as written in textureNames, so every textures["..."]
        /// lookup below must use one of those paths or it throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, Texture2D> textures; //textures available
        /// <summary>
        /// Also handed to every actor built here, so the actors and the factory draw from one
        /// random sequence.
        /// </summary>
        private Random r;                               //random number generator

        //list of texts to load
        private string[] textureNames = { "sprites/girlFront", "sprites/girlBack", "sprites/girlLeft", 
                                           "sprites/girlRight", "sprites/ICTruckLeft", "sprites/ICTruckRight", 
                                           "sprites/ICTruckFront", "sprites/ICTruckBack", "sprites/cone", 
                                           "sprites/icecreamchoc", "sprites/icecreamgreen", "sprites/icecreamvanil",
                                           "sprites/icecreampink", "sprites/smilemeter_sheet", "sprites/boyFront",
                                           "sprites/boyRight", "sprites/boyLeft", "sprites/boyBack", "sprites/wizard_front", 
                                           "sprites/wizard_back", "sprites/wizard_left", "sprites/wizard_right", "sprites/fireball",
                                           "devel/truckRight", "devel/truckLeft" 
                                        };

        /// <summary>
        /// Every texture is loaded up front, so a missing asset fails here at construction rather
        /// than when an actor is first trained.
        /// </summary>
        public ActorSchool(ContentManager content)
        {
            textures = new Dictionary<string, Texture2D>();

            // Dictionary.Add throws ArgumentException if a path appears twice in textureNames.
            foreach (var texName in textureNames)
                textures.Add(texName, content.Load<Texture2D>(texName));
            
            r = new Random();

        }

        /// <summary>
        /// Train a new actor object that walks along paths
        /// </summary>
        /// <param name="name">The type of actor to build</param>
        /// <param name="position">The actor's starting location</param>
        /// <param name="cave">The cave's location (for spawning)</param>
        /// <returns></returns>
        public Actor trainActor(string name, Vector2 position, Vector2 cave)
        {
            // Keys are case-sensitive exact matches. "Person" and "fireball" get a random
            // axis-aligned speed of 3 from chooseDirection. The truck and car keys fix the heading
            // from their last letter: L is LEFT, R is RIGHT, F is DOWN and B is UP.
            switch (name)
            {
                case "Person":
                    return new Person(position, makePersonSprites(), 1, chooseDirection(3), 0, 1, 20, r, 1);
                case "fireball":
                    return new FireballWizard(position, makeFireballSprites(), 1, chooseDirection(3), 0, 1, 20, r, 1.0f);
                case "GRAPHDEBUG":
                    // Builds a Person with a fixed rightward speed of (3, 0) instead of a random
                    // direction.
                    return new Person(position, makePersonSprites(), 2, new Vector2(3, 0), 0, 1, 20, r, 1);
                case "ICTruckL":
                    return new IceCreamTruck(position, makeICTruckSprites(), 60, direction.LEFT, 0, 30, r);
                case "ICTruckR":
                    return new IceCreamTruck(position, makeICTruckSprites(), 60, direction.RIGHT, 0, 30, r);
                case "ICTruckF":
                    return new IceCreamTruck(position, makeICTruckSprites(), 60, direction.DOWN, 0, 30, r);
                case "ICTruckB":
                    return new IceCreamTruck(position, makeICTruckSprites(), 60, direction.UP, 0, 30, r);
                case "TruckL":
                    return new Car(position, makeTruckSprites(), 30, direction.LEFT, 0, r);
                case "TruckR":
                    return new Car(position, makeTruckSprites(), 30, direction.RIGHT, 0, r);
                // Any other key, including null, lands here.
                default:
                    throw new InvalidOperationException("Invalid actor string");
            }
        }

        /// <summary>
        /// Overload for walkers placed on the nav graph. start and end go straight to the actor as
        /// its beg and dest arguments, and only the two keys below are accepted.
        /// </summary>
        public Actor trainActor(string name, Vector2 position, Vector2 cave, int start, int end)
        {
            switch (name)
            {
                case "randomwalk":
                    // The horizontal speed is NextDouble() * 3 + 1, so it lies in [1, 4). For
                    // example, NextDouble() = 0.5 gives (2.5, 0).
                    return new Person(position, makePersonSprites(), 2, new Vector2((float)(r.NextDouble()*3.0) + 1, 0), start, end, 20, r, 1.0f);
                case "wizardwalk":
                    return new FireballWizard(position, makeFireballSprites(), 2, new Vector2((float)(r.NextDouble() * 3.0) + 1, 0), start, end, 20, r, 1.0f);
                default:
                    throw new InvalidOperationException("Invalid actor string");
            }
        }

        /// <summary>
        /// create an ice cream truck's dictionary of sprites
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Sprite> makeICTruckSprites()
        {
            // Each call builds new Sprite objects, so actors never share a Sprite instance even
            // though they share the underlying Texture2D objects.
            Dictionary<string, Sprite> ret = new Dictionary<string, Sprite>();

            ret.Add("front", new Sprite(textures["sprites/ICTruckFront"], 1, 0));
            ret.Add("back", new Sprite(textures["sprites/ICTruckBack"], 1, 0));
            ret.Add("left", new Sprite(textures["sprites/ICTruckLeft"], 2, 5));
            ret.Add("right", new Sprite(textures["sprites/ICTruckRight"], 2, 5));
            ret.Add("meter", new Sprite(textures["sprites/smilemeter_sheet"], 11, 0));

            return ret;
        }

        /// <summary>
        /// Sprite set for Car. The front and back entries reuse the right-facing texture, so only
        /// left and right differ.
        /// </summary>
        private Dictionary<string, Sprite> makeTruckSprites()
        {
            Dictionary<string, Sprite> ret = new Dictionary<string, Sprite>();

            ret.Add("front", new Sprite(textures["devel/truckRight"], 1, 0));
            ret.Add("back", new Sprite(textures["devel/truckRight"], 1, 0));
            ret.Add("left", new Sprite(textures["devel/truckLeft"], 1, 0));
            ret.Add("right", new Sprite(textures["devel/truckRight"], 1, 0));
            ret.Add("meter", new Sprite(textures["sprites/smilemeter_sheet"], 11, 0));

            return ret;
        }

        /// <summary>
        /// make a wizard actor's collection of sprites
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Sprite> makeFireballSprites()
        {
            Dictionary<string, Sprite> ret = new Dictionary<string, Sprite>();
            ret.Add("front", new Sprite(textures["sprites/wizard_front"], 6, 20));
            ret.Add("back", new Sprite(textures["sprites/wizard_back"], 4, 15));
            ret.Add("left", new Sprite(textures["sprites/wizard_left"], 4, 15));
            ret.Add("right", new Sprite(textures["sprites/wizard_right"], 4, 15));

            ret.Add("ic0", new Sprite(textures["sprites/icecreamgreen"], 1, 0));
            ret.Add("ic1", new Sprite(textures["sprites/icecreampink"], 1, 0));
            ret.Add("ic2", new Sprite(textures["sprites/icecreamvanil"], 1, 0));
            ret.Add("ic3", new Sprite(textures["sprites/icecreamchoc"], 1, 0));
            ret.Add("cone", new Sprite(textures["sprites/cone"], 1, 0));
            ret.Add("meter", new Sprite(textures["sprites/smilemeter_sheet"], 11, 0));
            // "fire" appears only in this set. FireballWizard.fireball reads sprites["fire"] for
            // every shot, and its drawCone reads the cone and ic0 to ic3 entries above.
            ret.Add("fire", new Sprite(textures["sprites/fireball"], 12, 30));

            return ret;
        }

        /// <summary>
        /// make a girl actor's collection of sprites
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Sprite> makeGirlSprites()
        {
            // The girl and boy sets differ only in their four direction textures; the cone, scoop
            // and meter entries are the same.
            Dictionary<string, Sprite> ret = new Dictionary<string, Sprite>();
            ret.Add("front", new Sprite(textures["sprites/girlFront"], 8, 15));
            ret.Add("back", new Sprite(textures["sprites/girlBack"], 7, 15));
            ret.Add("left", new Sprite(textures["sprites/girlLeft"], 13, 20));
            ret.Add("right", new Sprite(textures["sprites/girlRight"], 13, 20));

            ret.Add("ic0", new Sprite(textures["sprites/icecreamgreen"], 1, 0));
            ret.Add("ic1", new Sprite(textures["sprites/icecreampink"], 1, 0));
            ret.Add("ic2", new Sprite(textures["sprites/icecreamvanil"], 1, 0));
            ret.Add("ic3", new Sprite(textures["sprites/icecreamchoc"], 1, 0));
            ret.Add("cone", new Sprite(textures["sprites/cone"], 1, 0));
            ret.Add("meter", new Sprite(textures["sprites/smilemeter_sheet"], 11, 0));

            return ret;
        }

        /// <summary>
        /// make a boy actor's collection of sprites
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Sprite> makeBoySprites()
        {
            Dictionary<string, Sprite> ret = new Dictionary<string, Sprite>();
            ret.Add("front", new Sprite(textures["sprites/boyFront"], 8, 15));
            ret.Add("back", new Sprite(textures["sprites/boyBack"], 7, 15));
            ret.Add("left", new Sprite(textures["sprites/boyLeft"], 13, 20));
            ret.Add("right", new Sprite(textures["sprites/boyRight"], 13, 20));

            ret.Add("ic0", new Sprite(textures["sprites/icecreamgreen"], 1, 0));
            ret.Add("ic1", new Sprite(textures["sprites/icecreampink"], 1, 0));
            ret.Add("ic2", new Sprite(textures["sprites/icecreamvanil"], 1, 0));
            ret.Add("ic3", new Sprite(textures["sprites/icecreamchoc"], 1, 0));
            ret.Add("cone", new Sprite(textures["sprites/cone"], 1, 0));
            ret.Add("meter", new Sprite(textures["sprites/smilemeter_sheet"], 11, 0));

            return ret;
        }

        /// <summary>
        /// Picks girl or boy with equal odds: r.Next(2) returns 0 or 1, and 0 gives the girl set.
        /// </summary>
        private Dictionary<string, Sprite> makePersonSprites()
        {
            int s = r.Next(2);
            switch (s)
            {
                case 0:
                    return makeGirlSprites();
                default:
                    return makeBoySprites();
            }
        }
        /// <summary>
        /// chooses a random movement direction
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        private Vector2 chooseDirection(int speed)
        {
            // r.Next(4) yields 0 to 3, mapping to negative X, positive X, negative Y and positive
            // Y in that order. With speed 3, a roll of 2 gives (0, -3).
            int choice = r.Next(4);
            switch (choice)
            {
                case 0: return new Vector2(-speed, 0);
                case 1: return new Vector2(speed, 0);
                case 2: return new Vector2(0, -speed);
                default: return new Vector2(0, speed);
            }
        }
    }
}
