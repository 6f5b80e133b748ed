/*
 * Runs one round of play. LoadContent builds the player, the map helpers and the level. Each
 * update then moves the camera to the player, updates the player and the map, and derives the
 * hoard display and the music from player.Hoard. Drawing uses two batches: the world goes through
 * the camera's screen transform and the HUD through its UI transform. A hoard below zero stops the
 * music and pushes a game-over screen, and Escape pauses into a pause menu; both set paused, which
 * skips all game updates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IceCreamDragon.map;
using IceCreamDragon.Actors;
using IceCreamDragon.Buildings;
using IceCreamDragon.support;
using IceCreamDragon.screens.management;

namespace IceCreamDragon.screens
{
    public class GameplayScreen : GameScreen
    {
        private Camera camera;
        Map map;

        string levelname;

        Dictionary<String, Tile> mapTextures;

        //Characters
        private Player player;

        // UI Textures
        private Texture2D UICone;
        private Texture2D UIScoop;
        private Texture2D UISign;
        private List<Color> hoardScoops;
        /// <summary>
        /// Hoard points represented by one scoop in the HUD stack.
        /// </summary>
        private const int NUM_PER_SCOOP = 50;

        //Music
        SoundEffect music;
        public SoundEffectInstance gameplayMusic;
        /// <summary>
        /// While this is true, Update skips the camera, player, map, HUD and music work. It is set
        /// on game over and on Escape.
        /// </summary>
        public bool paused = false;

        Random rand;
        string mode;

        public GameplayScreen(Camera camera)
        {
            this.camera = camera;
            mapTextures = new Dictionary<string, Tile>();
            // The player has not been created yet at this point; LoadContent assigns map.player
            // once it exists.
            map = new Map(player);
            // The screen reuses the map's Random for its scoop colours.
            rand = map.rand;
            this.levelname = "Content/levels/test.level";
            hoardScoops = new List<Color>();
        }

        public GameplayScreen(Camera camera, String levelname, string mode)
        {
            this.camera = camera;
            mapTextures = new Dictionary<string, Tile>();
            map = new Map(player);
            rand = map.rand;
            this.levelname = levelname;
            hoardScoops = new List<Color>();
            this.mode = mode;
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            player = new Player(content);
            map.player = player;
            map.Purnell = new ActorSchool(content);
            map.PowerupSpawn = new PowerupSpawner(content);

            // The level is loaded after the player and helpers are attached to the map. The cave
            // position and map size are read only after this call.
            map.loadTextureMap(content, levelname);

            player.cave = map.CavePos;

            camera.MapWidth = map.mapWidth;
            camera.MapHeight = map.mapHeight;

            UICone = content.Load<Texture2D>("UI/UI_cone");
            UIScoop = content.Load<Texture2D>("UI/UI_scoop");
            UISign = content.Load<Texture2D>("UI/UI_sign");

            music = content.Load<SoundEffect>("music/Gameplay");
            gameplayMusic = music.CreateInstance();
            // The track loops, and its pitch and volume are then driven by the hoard on every
            // update.
            gameplayMusic.IsLooped = true;
            gameplayMusic.Pitch = 1;
            gameplayMusic.Play();

            // Only "fireball" triggers extra map setup; any other mode, such as "standard", plays
            // the level as loaded.
            if (mode == "fireball")
                map.fireballMode();

            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (!paused)
            {
                camera.Move(player.Position);
                player.Update(gameTime);
                map.Update(gameTime, player, camera);

                // There is one scoop per full 50 hoard points plus a base scoop, using integer
                // division, so Hoard 120.7 gives 120 / 50 + 1 = 3. Scoops are added or removed
                // only at the end, so existing scoops keep their random colours.
                int maxIceCreams = (int)player.Hoard / NUM_PER_SCOOP + 1;
                while (maxIceCreams > hoardScoops.Count)
                {
                    hoardScoops.Add(randomColor());
                }
                while (maxIceCreams < hoardScoops.Count)
                {
                    hoardScoops.RemoveAt(hoardScoops.Count - 1);
                }

                // The music steps down in pitch at hoard 50 and at 100 with a crossfade. Volume
                // falls linearly to 0 over two points, the pitch drops, and volume then rises back
                // to 1 over the next two. For example, Hoard 51 gives pitch 0.5 at volume 0.5, and
                // Hoard 53 gives pitch 0.25 at volume 0.5.
                if (player.Hoard <= 50)
                {
                    gameplayMusic.Pitch = 0.5f;
                    gameplayMusic.Volume = 1;
                }
                else if (player.Hoard <= 52)
                {
                    gameplayMusic.Pitch = 0.5f;
                    gameplayMusic.Volume = -0.5f * (player.Hoard - 50) + 1;
                }
                else if (player.Hoard <= 54)
                {
                    gameplayMusic.Pitch = 0.25f;
                    gameplayMusic.Volume = 0.5f*(player.Hoard - 52) ;
                }
                else if (player.Hoard <= 100)
                {
                    gameplayMusic.Volume = 1;
                    gameplayMusic.Pitch = 0.25f;
                }
                else if (player.Hoard <= 102)
                {
                    gameplayMusic.Pitch = 0.25f;
                    gameplayMusic.Volume = -0.5f * (player.Hoard - 100) + 1;
                }
                else if (player.Hoard <= 104)
                {
                    gameplayMusic.Pitch = 0;
                    gameplayMusic.Volume = 0.5f * (player.Hoard - 102);
                }
                else
                {
                    gameplayMusic.Volume = 1;
                    gameplayMusic.Pitch = 0;
                }

                // Setting paused first stops this block from running again, so the game-over
                // screen is added only once.
                if (player.Hoard < 0)
                {
                    paused = true;
                    gameplayMusic.Stop();
                    ScreenManager.AddScreen(new GameOverScreen(ScreenManager.Game.Content, ScreenManager.selectSprite), null);
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Draw Background Texture
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.ScreenTransformation());
            map.Draw(gameTime, spriteBatch);

            // Draw Player
            player.Draw(spriteBatch);

            // FULL! is drawn in world space, offset from the player's position, when the amount
            // carried equals capacity.
            if (player.Carrying == player.CarryCapacity)
            {
                spriteBatch.DrawString(ScreenManager.SilkscreenMed, "FULL!", new Vector2(player.Position.X - 40, player.Position.Y + 90), Color.Red);
            }

            spriteBatch.End();


            // Draw UI
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.UITransformation());
            // The HUD uses the UI transform, so it stays fixed on screen while the camera moves.
            drawUI(spriteBatch);
            spriteBatch.End();


            base.Draw(gameTime);
        }
        

        private void drawUI(SpriteBatch sb)
        {
            // Draw Ice Cream Cone
            Vector2 conePos = new Vector2(1830, 985);
            sb.Draw(UICone, conePos, Color.White);

            // Draw Hoarded Ice Creams
            Vector2 creamScoopPos = new Vector2(conePos.X, conePos.Y - 45);
            // Scoops stack upward from 45 pixels above the cone, 40 pixels apart, with the first
            // scoop lowest.
            foreach (Color cream in hoardScoops) {
                sb.Draw(UIScoop, creamScoopPos, cream);
                creamScoopPos.Y -= 40;
            }
            
            // Draw Score Sign
            Vector2 scoreSignPos = new Vector2(1570, 10);
            sb.Draw(UISign, scoreSignPos, Color.White);

            string powerupsActive = "";
            // Each factor is compared with 1, its neutral value: cute and speed count as active
            // above 1, and hoard below it.
            if (player.cutePower > 1) powerupsActive += "Cuteness Power Up!\n";
            if (player.hoardPower < 1) powerupsActive += "Melting Slowed!\n";
            if (player.speedPower > 1) powerupsActive += "Flying Speed Up!\n";

            // Draw Score, etc. Text
            // Need to adjust spacing so fonts fit into area
            SpriteFont font = ScreenManager.SilkscreenMed;
            // Spacing and LineSpacing are changed on the shared font for this HUD text and
            // restored at the end, so other text drawn with it keeps its normal spacing.
            float prevSpacing = font.Spacing;
            int prevLineSpacing = font.LineSpacing;
            font.Spacing = -4.0f;
            // The counter shows Hoard truncated plus one, so a hoard of 0.4 reads 1.
            sb.DrawString(font, string.Format("{0:d}", (int)player.Hoard + 1), new Vector2(1847, 1030), Color.Black, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
            font.Spacing = -2.0f;
            font.LineSpacing -= 3;
            Vector2 scorePos = new Vector2(1615, 70);
            sb.DrawString(font, string.Format("Score: {0:d}", player.Score), scorePos, Color.Black, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            // Each line advances by the tightened LineSpacing, three less than the font's own.
            scorePos.Y += font.LineSpacing;
            sb.DrawString(font, string.Format("Carrying: {0:d} / {1:d}", player.Carrying, player.CarryCapacity), scorePos, Color.Black, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            scorePos.Y += font.LineSpacing;
            sb.DrawString(font, string.Format("Multiplier: x{0:d}", player.Multiplier), scorePos, Color.Black, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            scorePos.Y += font.LineSpacing;
            sb.DrawString(font, powerupsActive, scorePos, Color.Green, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            font.Spacing = prevSpacing;
            font.LineSpacing = prevLineSpacing;

        }

        private Color randomColor()
        {
            // Next(256) yields 0 to 255 for each of red, green and blue.
            return new Color(rand.Next(256), rand.Next(256), rand.Next(256));
        }

        public override void HandleInput(InputState input)
        {
            // Player input receives the map bounds and the no-fly zones.
            player.HandleInput(input, map.mapWidth, map.mapHeight, map.NoFlyZones);
            PlayerIndex playerIndex;
            if (input.IsNewKeyPress(Keys.Escape, null, out playerIndex))
            {
                // The music is paused rather than stopped, and this screen is passed to the pause
                // menu.
                paused = true;
                gameplayMusic.Pause();
                ScreenManager.AddScreen(new PauseMenuScreen(camera, this, ScreenManager.selectSprite), null);
            }
            base.HandleInput(input);
            
        }
    }
}
