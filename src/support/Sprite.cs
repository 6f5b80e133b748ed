using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace IceCreamDragon.support
{
    /// <summary>
    /// An animated image: a sheet of equally wide frames side by side, stepped at a fixed rate.
    /// A rate of 0 keeps the current frame.
    /// </summary>
    public class Sprite
    {
        private Texture2D sheet;
        private int frames;
        private int framesPerSecond;
        private double elapsed;     //seconds since the frame last changed
        private int frame;

        public int Frame { get { return frame; } set { frame = value; } }
        public Vector2 Origin { get; set; }
        public float Rot { get; set; }
        public float Scale { get; set; }

        //size of one frame
        public int Width { get { return sheet.Width / frames; } }
        public int Height { get { return sheet.Height; } }

        public Sprite(Texture2D sheet, int frames, int framesPerSecond)
        {
            this.sheet = sheet;
            this.frames = frames;
            this.framesPerSecond = framesPerSecond;
            // Draws unscaled until Scale is set.
            Scale = 1.0f;
        }

        public void Update(GameTime gameTime)
        {
            // Returning here also keeps the 1.0 / framesPerSecond steps below from being reached
            // at a rate of 0.
            if (framesPerSecond == 0)
                return;
            elapsed += gameTime.ElapsedGameTime.TotalSeconds;
            // The loop catches up after a long frame. At 10 fps, 0.25 s steps two frames and keeps
            // 0.05 s for the next update.
            while (elapsed >= 1.0 / framesPerSecond)
            {
                elapsed -= 1.0 / framesPerSecond;
                // Wraps back to the first frame after the last one.
                frame = (frame + 1) % frames;
            }
        }

        public void Draw(SpriteBatch batch, Vector2 position)
        {
            Draw(batch, position, SpriteEffects.None);
        }

        public void Draw(SpriteBatch batch, Vector2 position, SpriteEffects effects)
        {
            // Picks the frame's column in the sheet: frame 2 of 32-wide frames starts at x 64.
            Rectangle source = new Rectangle(frame * Width, 0, Width, Height);
            batch.Draw(sheet, position, source, Color.White, Rot, Origin, Scale, effects, 0);
        }
    }
}
