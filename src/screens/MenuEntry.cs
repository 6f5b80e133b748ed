using System;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.screens.management;

namespace IceCreamDragon.screens
{
    using global::IceCreamDragon.support;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    class MenuEntry
    {
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        string text;

        float selectionFade;

        Vector2 position;

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        Sprite selectTexture;

        Color defaultColor;

        public event EventHandler<PlayerIndexEventArgs> Selected;

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public MenuEntry(string text, Sprite sprite, Color c)
        {
            this.text = text;
            this.selectTexture = sprite;
            this.defaultColor = c;
        }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // The marker animation only advances while selected, so it holds its frame rather than
            // restarting when focus returns.
            if (isSelected)
                selectTexture.Update(gameTime);

            // Fade moves 4 units per second, so a full swing between 0 and 1 takes a quarter
            // second; at 60 frames per second each step is about 0.067.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            Color color = isSelected ? Color.Red : defaultColor;

            // Scaling the whole colour, alpha included, fades the text with the screen transition.
            color *= screen.TransitionAlpha;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.SilkscreenMed;

            // A half-line origin centres the text vertically on Position.Y, matching the markers.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            // The left marker sits 30 pixels before the text, offset by its scaled width, and is
            // vertically centred on Position.Y. With width 16 and scale 2 it starts 62 pixels
            // left.
            Vector2 leftPos = new Vector2(position.X - 30 - (selectTexture.Width * selectTexture.Scale),
                position.Y - ((selectTexture.Height * selectTexture.Scale)/2));
            // The right marker starts 30 pixels past the measured end of the text.
            Vector2 rightPos = new Vector2(position.X + GetWidth(screen) + 30, position.Y - ((selectTexture.Height * selectTexture.Scale) / 2));

            if (isSelected)
            {
                selectTexture.Draw(spriteBatch, leftPos, SpriteEffects.FlipHorizontally);
                selectTexture.Draw(spriteBatch, rightPos);
            }

            // Draw text, centered on the middle of each line.

            spriteBatch.DrawString(font, text, position, color, 0, origin, 1, SpriteEffects.None, 0);
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.SilkscreenMed.LineSpacing;
        }
        /// <summary>
        /// Queries how wide the entry is, used for centering on the screen.
        /// </summary>
        public virtual int GetWidth(MenuScreen screen)
        {
            return (int)screen.ScreenManager.SilkscreenMed.MeasureString(Text).X;
        }
    }
}
