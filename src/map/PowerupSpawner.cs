/*
 * Loads the three powerup textures once and builds Powerup objects on request from a short name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.support;
using IceCreamDragon.Actors;

namespace IceCreamDragon.map
{
    public enum type {SPEED, CUTE, HOARD};

    public class PowerupSpawner
    {
        //naming
        string[] textureNames = { "sprites/speedpowerup", "sprites/cutepowerup", "sprites/meltpowerup" };
        TimeSpan POWERUP_LENGTH = new TimeSpan(0, 0, 20);
        Dictionary<string, Texture2D> textures;

        public PowerupSpawner(ContentManager content)
        {
            textures = new Dictionary<string, Texture2D>();
            // Textures are keyed by their content path, and a repeated name would make
            // Dictionary.Add throw.
            foreach (String s in textureNames)
            {
                textures.Add(s, content.Load<Texture2D>(s));
            }
        }

        /// <summary>
        /// Maps "speed", "cute" or "hoard" to a powerup lasting POWERUP_LENGTH, twenty seconds.
        /// Speed and cute carry factor 1.5, and hoard uses the melt texture with 0.5. Any other
        /// name returns null.
        /// </summary>
        public Powerup spawnPowerup(string name, Vector2 pos)
        {
            switch (name)
            {
                case "speed":
                    return new Powerup(1.5f, type.SPEED, POWERUP_LENGTH, pos, new Sprite(textures["sprites/speedpowerup"], 1, 0));
                case "cute":
                    return new Powerup(1.5f, type.CUTE, POWERUP_LENGTH, pos, new Sprite(textures["sprites/cutepowerup"], 1, 0));
                case "hoard":
                    return new Powerup(.5f, type.HOARD, POWERUP_LENGTH, pos, new Sprite(textures["sprites/meltpowerup"], 1, 0));
            }
            return null;
        }
    }
}
