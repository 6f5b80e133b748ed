using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using IceCreamDragon.support;
using IceCreamDragon.map;
using IceCreamDragon.screens.management;
using Microsoft.Xna.Framework.Content;

namespace IceCreamDragon.Actors
{
    /// <summary>
    /// Holds the dragon's stats, carried ice cream and scoop stack. Carried ice cream goes into
    /// hoard and score only through dropOff, and hoard melts on every Update.
    /// </summary>
    public class Player
    {
        #region base stats
        //base attribute values for player
        private const int BASE_CAPACITY = 100;
        private const float BASE_HOARD = 300.0f;
        private const float BASE_SPEED = 6.0f;
        private const float BASE_CUTE = .5f;
        private const float BASE_MELT = .05f;
        private const float BASE_RADIUS = 100.0f;

        //deltas by which the powerups change the attributes
        private const float MELT_SPEED_DELTA = 1.67f;
        /// <summary>
        /// MELT_SPEED_DELTA and CUTENESS_DELTA multiply their stat at each stage, while the other
        /// deltas, SPEED_DELTA included, are added.
        /// </summary>
        private const float CUTENESS_DELTA = 1.2f;
        private const int CARRY_DELTA = 100;
        private const float RADIUS_DELTA = 20.0f;
        private const int MULTIPLIER_DELTA = 1;
        private const float SPEED_DELTA = 1.05f;
        #endregion

        #region Draw variables

        private Vector2 position; public Vector2 Position { get { return position; } set { position = value; } }
        private Dictionary<String,Sprite> sprites;          //all the images associated with the player
        private Random r = new Random();
        #endregion

        #region status variables - private

        private int carryCapacity;                          //player's maximum carrying capacity - based on powerups
        private int carrying;                               //how much the player is holding
        private int multiplier;                             //the score multiplier - based on powerups
        private float hoard;                                //how much ice cream the player has - melts over time
        private float meltSpeed;                            //the rate at which the player's ice cream melts - based on powerups
        private float cutenessRadius;                       //the radius of the player's cuteness projection - based on powerups
        private float cuteness;                             //how cute the player is - affects how attractive they are to obstacles
        private float speed;                                //how fast the player moves
        /// <summary>
        /// Each scoop drawn on the player stands for 10 units of carrying, so a base capacity of
        /// 100 holds 10 scoops.
        /// </summary>
        private int ICE_CREAM_PER_SCOOP = 10;

        private int score; public int Score { get { return score; } }       //the player's current score
        private spriteState drawState;                      //tracks the state the player is in, for drawing purposes
        private playerState state;                          //tracks the state the player is in

        private Sprite currentSprite;                       //the sprite that should be currently drawn
        private int powerStage;                             //the player's level, which changes at certain thresholds of score
        private List<Timer> timers;                         //the list of timers for the player's powerups
        private Dictionary<type, Timer> powerupTimers;      //the running timer of each powerup type

        private List<int> scoops;                           //holds the colors of the scoops sitting on the player
        /// <summary>
        /// Stage thresholds read realScore, so the multiplier never speeds up levelling.
        /// </summary>
        private int realScore;                              //the player's actual score, which doesn't change based on the multiplier

        private float cuteBonus;                            //the factor that the player's cuteness is multiplied by - based on powerups
        private float speedBonus;                           //the factor that the player's speed is multiplied by - based on powerups
        private float hoardBonus;                           //the factor that the player's melt speed is multiplied by - based on powerups

        private int radius;                                 //the radius of the player

        #endregion

        #region sound stuff
        private Dictionary<string, SoundEffect> sfx;        //the sound effects
        private SoundEffectInstance cute;                   //the sound effect for the cuteness projection, looping
        #endregion

        public Vector2 cave;                                //where the player wants to go

        #region getters n' stuff

        public Rectangle HitBox
        {
            get
            {
                // A fixed 50x50 box centred on position, independent of sprite size, unlike
                // playerBoundingArea.
                return new Rectangle((int)position.X - 25, (int)position.Y - 25, 50, 50);
            }
        }
        public int Radius { get { return radius; } }
        public float CutenessRadius { get { return cutenessRadius; } }
        /// <summary>
        /// Stages raise cuteness itself, while powerups only set cuteBonus: at stage 2 with a 2.0
        /// powerup this gives 0.6 * 2.0 = 1.2.
        /// </summary>
        public float Cuteness { get { return cuteness * cuteBonus; } }
        public playerState State { get { return state; } }
        public float Speed { get { return speed * speedBonus; } }
        public float Hoard { get { return hoard; } }
        public int Carrying { get { return carrying; } }
        public int CarryCapacity { get { return carryCapacity; } }
        public int Multiplier { get { return multiplier; } }
        public float cutePower { get { return cuteBonus; } }
        public float speedPower { get { return speedBonus; } }
        public float hoardPower { get { return hoardBonus; } }
        #endregion

        #region constructor
        public Player(ContentManager content)
        {
            sprites = new Dictionary<string, Sprite>();
            sprites.Add("side", new Sprite(content.Load<Texture2D>("sprites/playerSide"), 8, 20));
            sprites.Add("front", new Sprite(content.Load<Texture2D>("sprites/playerFront"), 8, 20));
            sprites.Add("back", new Sprite(content.Load<Texture2D>("sprites/playerBack"), 8, 20));
            sprites.Add("cuterad", new Sprite(content.Load<Texture2D>("sprites/cuteradius"), 12, 20));
            sprites.Add("cute", new Sprite(content.Load<Texture2D>("sprites/playerCute"), 9, 12));
            sprites.Add("ic0", new Sprite(content.Load<Texture2D>("sprites/icecreamgreen"), 1, 0));
            sprites.Add("ic1", new Sprite(content.Load<Texture2D>("sprites/icecreampink"), 1, 0));
            sprites.Add("ic2", new Sprite(content.Load<Texture2D>("sprites/icecreamvanil"), 1, 0));
            sprites.Add("ic3", new Sprite(content.Load<Texture2D>("sprites/icecreamchoc"), 1, 0));
            sprites.Add("arrow", new Sprite(content.Load<Texture2D>("sprites/arrow"), 1, 0));

            // Half the side sprite's width, read once, so the radius ignores later scale changes.
            radius = sprites["side"].Width / 2;

            //sets images' origins
            sprites["side"].Origin = new Vector2(sprites["side"].Width / 2, sprites["side"].Height / 2);
            sprites["front"].Origin = new Vector2(sprites["front"].Width / 2, sprites["front"].Height / 2);
            sprites["back"].Origin = new Vector2(sprites["back"].Width / 2, sprites["back"].Height / 2);
            sprites["cuterad"].Origin = new Vector2(sprites["cuterad"].Width / 2, sprites["cuterad"].Height / 2);
            sprites["cute"].Origin = new Vector2(sprites["cute"].Width / 2, sprites["cute"].Height / 2);
            // The arrow's origin is its bottom centre, so it pivots at the player's position and
            // points outward.
            sprites["arrow"].Origin = new Vector2(sprites["arrow"].Width / 2, sprites["arrow"].Height);

            #region sound shit
            sfx = new Dictionary<string,SoundEffect>();
            sfx.Add("cute", content.Load<SoundEffect>("sfx/cuteactive"));
            sfx.Add("fullcarry", content.Load<SoundEffect>("sfx/full"));
            sfx.Add("icecreamget", content.Load<SoundEffect>("sfx/icecreamget"));
            sfx.Add("hit", content.Load<SoundEffect>("sfx/hit"));
            // A single looping instance is kept so that the per-frame calls while Space is held
            // and the stop on release act on the same sound.
            cute = sfx["cute"].CreateInstance();
            cute.IsLooped = true;
            cute.Volume = 1.0f;
            #endregion
            //sets initial values
            position = new Vector2(1000, 1250);
            carryCapacity = BASE_CAPACITY;

            hoard = BASE_HOARD;
            speed = BASE_SPEED;
            cuteness = BASE_CUTE;
            meltSpeed = BASE_MELT;
            score = 0;
            carrying = 0;
            cutenessRadius = BASE_RADIUS;
            multiplier = 1;
            cuteBonus = 1.0f;
            speedBonus = 1.0f;
            hoardBonus = 1.0f;
            powerStage = 1;
            realScore = 0;
            currentSprite = sprites["front"];
            timers = new List<Timer>();
            powerupTimers = new Dictionary<type, Timer>();
            scoops = new List<int>();

            drawState = spriteState.MOVE_LEFT;
            state = playerState.NO_ACTION;
        }
        #endregion

        /// <summary>
        /// Runs once per frame. Melting is applied per call and not scaled by elapsed time: at base
        /// 0.05 and XNA's default 60 updates a second, hoard drops by 3 a second. Nothing here
        /// stops hoard from going below zero.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            //updates all the sprites
            foreach (KeyValuePair<String, Sprite> pair in sprites)
            {
                pair.Value.Update(gameTime);
            }
            //iterates through our powerup timers, removing the ones that stop
            List<Timer> removing = new List<Timer>();
            // Stopped timers are collected first, because removing from timers inside this foreach
            // would throw.
            foreach (Timer t in timers)
            {
                t.update(gameTime);
                if (t.Stopped()) removing.Add(t);
            }
            foreach (Timer t in removing)
            {
                timers.Remove(t);
            }
            //decreases the amount of ice cream the player has over time
            hoard -= meltSpeed * hoardBonus;
            updateStages();
        }
        /// <summary>
        /// Stage n is left once realScore exceeds 250*n*n: more than 250, then 1000, then 2250. At
        /// most one stage is gained per call, so a large jump catches up over the next updates.
        /// After the first stage the stats are melt 0.0835, cuteness 0.6, capacity 200, aura radius
        /// 120, multiplier 2 and speed 7.05.
        /// </summary>
        private void updateStages()
        {
            //moves the player to the next stage when they meet certain score requirements
            //boosts their stats
            if (realScore > 250 * powerStage * powerStage)
            {
                meltSpeed *= MELT_SPEED_DELTA;
                cuteness *= CUTENESS_DELTA;
                carryCapacity += CARRY_DELTA;
                cutenessRadius += RADIUS_DELTA;
                multiplier += MULTIPLIER_DELTA;
                speed += SPEED_DELTA;
                powerStage++;
            }
        }

        /// <summary>
        /// currentFrame is read from the sprite of the previous Draw, before the switch replaces
        /// currentSprite, so the bounce can lag one pose change.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // An aura radius of 150 gives scale 1, and the base 100 draws at two thirds.
            sprites["cuterad"].Scale =  cutenessRadius / 150.0f;
            //gets a frame to assist in bobbing
            int currentFrame = currentSprite.Frame;
            //draws the sprite based on what the player is doing
            switch (drawState)
            {
                case spriteState.CUTE_ACTIVE:
                    currentSprite = sprites["cute"];
                    sprites["cuterad"].Draw(spriteBatch, position);
                    currentSprite.Draw(spriteBatch, position);
                    // Scoops alternate between two columns, and each pair sits 7 pixels higher:
                    // i=0,1 at y offset 8, i=2,3 at 1, i=4,5 at -6. This pose has no bounce.
                    for (int i = 0; i < scoops.Count; i++)
                    {
                        if (i % 2 == 0) drawScoop(scoops[i], new Vector2(-17, (8 - (((i / 2) * 7)))) + position, spriteBatch);
                        else drawScoop(scoops[i], new Vector2(2, 8 - ((i / 2) * 7)) + position, spriteBatch);
                    }
                    break;
                case spriteState.MOVE_DOWN:
                    currentSprite = sprites["front"];
                    currentSprite.Draw(spriteBatch, position);
                    for (int i = 0; i < scoops.Count; i++)
                    {
                        if (i % 2 == 0) drawScoop(scoops[i], new Vector2(-15, (8 - ((i / 2) * 7) + bounce(currentFrame))) + position, spriteBatch);
                        else drawScoop(scoops[i], new Vector2(4, 8 - ((i / 2) * 7) + bounce(currentFrame)) + position, spriteBatch);
                    }
                    break;
                case spriteState.MOVE_LEFT:
                    currentSprite = sprites["side"];
                    currentSprite.Draw(spriteBatch, position);
                    for (int i = 0; i < scoops.Count; i++)
                    {
                        if (i % 2 == 0) drawScoop(scoops[i], new Vector2(-69, -5 - ((i / 2) * 7) + hbounce(currentFrame)) + position, spriteBatch);
                        else drawScoop(scoops[i], new Vector2(-67, -5 - ((i / 2) * 7) + hbounce(currentFrame)) + position, spriteBatch);
                    }
                    break;
                case spriteState.MOVE_RIGHT:
                    currentSprite = sprites["side"];
                    currentSprite.Draw(spriteBatch, position, SpriteEffects.FlipHorizontally);
                    for (int i = 0; i < scoops.Count; i++)
                    {
                        // These are the MOVE_LEFT column offsets mirrored for the flipped sprite.
                        if (i % 2 == 0) drawScoop(scoops[i], new Vector2(43, -5 - ((i / 2) * 7) + hbounce(currentFrame)) + position, spriteBatch);
                        else drawScoop(scoops[i], new Vector2(45, -5 - ((i / 2) * 7) + hbounce(currentFrame)) + position, spriteBatch);
                    }
                    break;
                case spriteState.MOVE_UP:
                    currentSprite = sprites["back"];
                    // Unlike the other poses, the scoops are drawn before the body here, so the
                    // back sprite covers them.
                    for (int i = 0; i < scoops.Count; i++)
                    {
                        if (i % 2 == 0) drawScoop(scoops[i], new Vector2(-15, (8 - ((i / 2) * 7) + bounce(currentFrame))) + position, spriteBatch);
                        else drawScoop(scoops[i], new Vector2(4, 8 - ((i / 2) * 7) + bounce(currentFrame)) + position, spriteBatch);
                    }
                    currentSprite.Draw(spriteBatch, position);
                    break;
                default:
                    currentSprite = sprites["front"];
                    currentSprite.Draw(spriteBatch, position);
                    for (int i = 0; i < scoops.Count; i++)
                    {
                        if (i % 2 == 0) drawScoop(scoops[i], new Vector2(-15, (8 - ((i / 2) * 7) + bounce(currentFrame))) + position, spriteBatch);
                        else drawScoop(scoops[i], new Vector2(4, 8 - ((i / 2) * 7) + bounce(currentFrame)) + position, spriteBatch);
                    }
                    break;
            }

            //draws the player's arrow to the cave
            float unit = Vector2.Dot(-Vector2.UnitY, Vector2.Normalize(cave - position));
            // unit is the cosine of the angle between straight up and the direction to the cave.
            // Acos returns only 0 to pi, so this alone cannot tell left from right.
            sprites["arrow"].Rot = (float)Math.Acos(unit);
            // For a cave to the left the angle is negated: a cave straight right gives pi/2, and
            // one straight left gives -pi/2.
            if (position.X > cave.X) sprites["arrow"].Rot = (-(float)Math.Acos(unit));
            sprites["arrow"].Draw(spriteBatch, position);
        }

        #region bounces

        /// <summary>
        /// Determines the amount to shift the player's stacking scoops up or down for a given frame of horizontal movement
        /// </summary>
        /// <param name="frame">The index to the frame being displayed on the player</param>
        /// <returns>The amount the scoops must be shifted to account for the sprite's bound</returns>
        private int hbounce(int frame)
        {
            switch (frame)
            {
                case 0:
                    return 0;
                case 1:
                    return -2;
                case 2:
                    return -5;
                case 3:
                    return -7;
                case 4:
                    return -7;
                case 5:
                    return -5;
                case 6:
                    return -2;
                case 7:
                    return 0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Determines the amount to shift the player's stacking scoops up or down for a given frame of vertical movement
        /// </summary>
        /// <param name="frame">The index to the frame being displayed on the player</param>
        /// <returns>The amount the scoops must be shifted to account for the sprite's bound</returns>
        private int bounce(int frame)
        {
            switch (frame)
            {
                case 0:
                    return 0;
                case 1:
                    return -1;
                case 2:
                    return -2;
                case 3:
                    return -3;
                case 4:
                    return -4;
                case 5:
                    return -3;
                case 6:
                    return -2;
                case 7:
                    return -1;
                default:
                    return 0;
            }
        }
        #endregion

        #region drawScoop
        //draws a scoop based on the number denoting it
        private void drawScoop(int index, Vector2 position, SpriteBatch b)
         {
             // Indices 0 to 3 match the r.Next(0, 4) colours in addIceCream, and any other value
             // draws as ic0.
             switch (index)
             {
                 case 0:
                     sprites["ic0"].Draw(b, position);
                     break;
                 case 1:
                     sprites["ic1"].Draw(b, position);
                     break;
                 case 2:
                     sprites["ic2"].Draw(b, position);
                     break;
                 case 3:
                     sprites["ic3"].Draw(b, position);
                     break;
                 default:
                     sprites["ic0"].Draw(b, position);
                     break;
             }
         }
        #endregion 
        #region Input stuff
        /// <summary>
        /// Receives info about what's being pressed and moves accordingly.
        /// </summary>
        /// <param name="input">All the input info</param>
        /// <param name="mapWidth">How wide the map is (for keeping them in)</param>
        /// <param name="mapHeight">How tall the map is (for keeping them in)</param>
        /// <param name="noFlyZones">Where they can't go</param>
        public void HandleInput(InputState input, int mapWidth, int mapHeight, List<Rectangle> noFlyZones)
        {
            PlayerIndex playerIndex;
            // Holding Space blocks all movement. Opposite keys both apply and cancel out, and
            // drawState ends on the last branch taken, so right overrides left, left overrides up,
            // and up overrides down.
            if (input.IsKeyDown(Keys.Down, null, out playerIndex) && input.IsKeyUp(Keys.Space, null, out playerIndex) && inFlyZone(new Vector2(position.X, position.Y + Speed), noFlyZones))
            {
                // With a perpendicular key also held, each axis moves Speed*sin(45°), so a
                // diagonal step still covers Speed: 6 becomes about 4.24 per axis.
                if (input.IsKeyDown(Keys.Left, null, out playerIndex) || input.IsKeyDown(Keys.Right, null, out playerIndex))
                    position.Y += Speed * (float)Math.Sin(Math.PI / 4.0f);
                else position.Y += Speed;
                drawState = spriteState.MOVE_DOWN;
            }
            if (input.IsKeyDown(Keys.Up, null, out playerIndex) && input.IsKeyUp(Keys.Space, null, out playerIndex) && inFlyZone(new Vector2(position.X, position.Y - Speed), noFlyZones))
            {
                if (input.IsKeyDown(Keys.Left, null, out playerIndex) || input.IsKeyDown(Keys.Right, null, out playerIndex))
                    position.Y -= Speed * (float)Math.Sin(Math.PI / 4.0f);
                else position.Y -= Speed;
                drawState = spriteState.MOVE_UP;
            }
            if (input.IsKeyDown(Keys.Left, null, out playerIndex) && input.IsKeyUp(Keys.Space, null, out playerIndex) && inFlyZone(new Vector2(position.X - Speed, position.Y), noFlyZones))
            {
                if (input.IsKeyDown(Keys.Up, null, out playerIndex) || input.IsKeyDown(Keys.Down, null, out playerIndex))
                    position.X -= Speed * (float)Math.Sin(Math.PI / 4.0f);
                else position.X -= Speed;
                drawState = spriteState.MOVE_LEFT;
            }
            if (input.IsKeyDown(Keys.Right, null, out playerIndex) && input.IsKeyUp(Keys.Space, null, out playerIndex) && inFlyZone(new Vector2(position.X + Speed, position.Y), noFlyZones))
            {
                if (input.IsKeyDown(Keys.Up, null, out playerIndex) || input.IsKeyDown(Keys.Down, null, out playerIndex))
                    position.X += Speed * (float)Math.Sin(Math.PI / 4.0f);
                else position.X += Speed;
                drawState = spriteState.MOVE_RIGHT;
            }
            if (input.IsKeyDown(Keys.Space, null, out playerIndex)) activateCute();
            // Release returns drawState to MOVE_DOWN whatever direction was last held.
            if (input.IsKeyRelease(Keys.Space, null, out playerIndex)) resetCute();
            //make sure they're in the bounds
            position.X = MathHelper.Clamp(position.X, 0, mapWidth);
            position.Y = MathHelper.Clamp(position.Y, 0, mapHeight);
        }
        /// <summary>
        /// Determines whether the player could move there
        /// </summary>
        /// <param name="pos">Where the player would potentially be</param>
        /// <param name="noFlyZones">Where the player should not be</param>
        /// <returns>Whether the player is in a safe place</returns>
        private bool inFlyZone(Vector2 pos, List<Rectangle> noFlyZones)
        {
            // True only if the candidate area touches no zone, and an empty list always allows the
            // move.
            bool result = true;
            Rectangle playerRect = playerBoundingArea(pos);
            foreach (Rectangle rect in noFlyZones)
            {
                result &= !(rect.Intersects(playerRect));
            }
            return result;
        }
        /// <summary>
        /// Activates the cuteness projection
        /// </summary>
        private void activateCute()
        {
            state = playerState.CUTE_ACTIVE;
            drawState = spriteState.CUTE_ACTIVE;
            cute.Play();//play sound effect on loop
        }
        private void resetCute()
        {
            state = playerState.NO_ACTION;
            drawState = spriteState.MOVE_DOWN;
            cute.Stop();//stop the sound effect
        }
        #endregion
        #region ice cream stuff
        //when the player gets ice cream
        public void addIceCream(int amount, List<int> colors)
        {
            // Only whole scoops are added, amount/10 of them. A remainder still counts toward
            // carrying but gets no scoop, so scoops.Count can fall behind carrying/10.
            SoundEffectInstance get = sfx["icecreamget"].CreateInstance();
            get.IsLooped = false;
            get.Play();

            int p = carrying;

            // colors is read from index amount/10 - 1 down to 0, so it needs at least that many
            // entries and is stacked last to first. Example: carrying 80, capacity 100, amount 35
            // adds scoops at p=90 and p=100, then stops at 110.
            for (int i = amount / ICE_CREAM_PER_SCOOP; i > 0; i--)
            {
                p += ICE_CREAM_PER_SCOOP;
                if (p > carryCapacity)
                {
                    break;
                }
                if (colors != null)
                    scoops.Add(colors[i - 1]);
                else scoops.Add(r.Next(0, 4));
            }
            
            // Any amount above capacity is discarded.
            carrying = (int)MathHelper.Clamp(carrying + amount, 0, carryCapacity);

            // The full sound plays on every call that leaves carrying at capacity, including when
            // it was already full.
            if (carrying == carryCapacity)
            {
                SoundEffectInstance full = sfx["fullcarry"].CreateInstance();
                full.IsLooped = false;
                full.Play();
            }
        }
        //removes a set amount of ice cream
        public void removeIceCream(int amount)
        {
            SoundEffectInstance get = sfx["hit"].CreateInstance();
            get.IsLooped = false;
            get.Play();
            // One scoop is removed for each whole 10 units, taken from the front of the list, that
            // is the first scoops stacked. Remainders remove no scoop.
            for (int i = amount / ICE_CREAM_PER_SCOOP; i > 0; i--)
            {
                if(scoops.Count > 0) scoops.RemoveAt(0);
            }
            carrying = (int)MathHelper.Clamp(carrying - amount, 0, carryCapacity);
        }
        //removes a set percentage of ice cream
        public void removeIceCream(float percent)
        {
            // percent is the fraction kept, not removed: carrying 80 with 0.25 removes 60 and
            // keeps 20.
            int amount = carrying - (int)(carrying * percent);
            removeIceCream(amount);
        }
        #endregion
        #region deposit

        public void dropOff()
        {
            // carryCapacity/100 units move per call: 1 at base capacity, then 2 after the first
            // stage. Each unit adds 1 to hoard and realScore, and multiplier points to score.
            int dropAmount = carryCapacity / 100;
            if (carrying > dropAmount)
            {
                carrying -= dropAmount;
                realScore += dropAmount;
                score += dropAmount * multiplier;
                hoard += dropAmount;
            }
            else
            {
                hoard += carrying;
                realScore += carrying;
                score += carrying * multiplier;
                carrying = 0;
            }
            // Scoops are trimmed from the top until the count matches carrying/10: carrying 95
            // with 10 scoops dropping to 94 removes one. If the count is already at or below that,
            // c is not positive and nothing is removed.
            int c = scoops.Count - carrying / ICE_CREAM_PER_SCOOP;
            for (int i = c; i > 0; i--)
            {
                if (scoops.Count > 0) scoops.RemoveAt(scoops.Count - 1);
                else return;
            }
        }
        #endregion

        #region powerups
        public void addPowerup(Powerup p)
        {
            Timer timer;
            switch (p.powerupType)
            {
                case type.CUTE:
                    cuteBonus = p.amount;
                    timer = new Timer(p.length, restoreCute);
                    break;
                case type.HOARD:
                    hoardBonus = p.amount;
                    timer = new Timer(p.length, restoreHoard);
                    break;
                case type.SPEED:
                    speedBonus = p.amount;
                    timer = new Timer(p.length, restoreSpeed);
                    break;
                // Other types change nothing and add no timer. The return also keeps timer from
                // being used while unassigned.
                default:
                    return;
            }
            // A second powerup of the same type stops the first one's timer, so it cannot end the
            // new bonus early.
            Timer running;
            if (powerupTimers.TryGetValue(p.powerupType, out running)) running.Stop();
            powerupTimers[p.powerupType] = timer;
            timer.Start();
            timers.Add(timer);
        }
        #endregion
        public Rectangle playerBoundingArea(Vector2 pos)
        {
            // This area is the full side-sprite size centred on pos and is used for the no-fly
            // checks.
            return new Rectangle((int)pos.X - (sprites["side"].Width / 2), (int)pos.Y - (sprites["side"].Height / 2), sprites["side"].Width, sprites["side"].Height);
        }

        #region Action Delegates
        /// <summary>
        /// These callbacks are handed to each powerup's Timer and restore the neutral factor 1.0.
        /// </summary>
        private void restoreCute()
        {
            cuteBonus = 1.0f;
        }
        private void restoreHoard()
        {
            hoardBonus = 1.0f;
        }
        private void restoreSpeed()
        {
            speedBonus = 1.0f;
        }
        #endregion
    }
}
