/*
 * Draws a title and a vertical list of entries on the scaled 1920x1080 canvas, and turns new key
 * presses into selection moves, entry selection or cancel. Subclasses fill MenuEntries and may set
 * menuTexture or override OnCancel. The selected index is shared by HandleInput, Update and Draw,
 * each of which tells every entry whether it is the selected one. The background and title fade
 * with TransitionAlpha.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IceCreamDragon.screens.management;

namespace IceCreamDragon.screens
{
    /// <summary>
    /// A titled list of entries on the 1920x1080 canvas: Up and Down move the selection, Enter
    /// selects, Escape cancels.
    /// </summary>
    class MenuScreen : GameScreen
    {
        private const int ENTRY_GAP = 15;   //pixels between two entries

        private List<MenuEntry> menuEntries = new List<MenuEntry>();
        /// <summary>
        /// Starts at 0, the first entry.
        /// </summary>
        private int selectedEntry;
        private string title;
        private Vector2 position;           //the title's top centre

        protected Texture2D menuTexture;    //the full background, when set

        protected IList<MenuEntry> MenuEntries { get { return menuEntries; } }

        public MenuScreen(string title, Vector2 position)
        {
            this.title = title;
            this.position = position;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // Adding Count - 1 before the modulo steps back without going negative: with 3
            // entries, Up from 0 gives (0 + 2) % 3 = 2, the last entry, and Down from 2 gives 3 %
            // 3 = 0.
            if (input.IsNewKeyPress(Keys.Up, ControllingPlayer, out playerIndex))
                selectedEntry = (selectedEntry + menuEntries.Count - 1) % menuEntries.Count;
            if (input.IsNewKeyPress(Keys.Down, ControllingPlayer, out playerIndex))
                selectedEntry = (selectedEntry + 1) % menuEntries.Count;

            // Up and Down are applied first, so Enter selects the newly chosen entry; Enter also
            // wins over Escape pressed in the same update.
            if (input.IsNewKeyPress(Keys.Enter, ControllingPlayer, out playerIndex))
                menuEntries[selectedEntry].OnSelectEntry(playerIndex);
            else if (input.IsNewKeyPress(Keys.Escape, ControllingPlayer, out playerIndex))
                OnCancel(playerIndex);
        }

        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Lets an entry's Selected event cancel the menu.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < menuEntries.Count; i++)
                menuEntries[i].Update(this, i == selectedEntry, gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.SilkscreenMed;

            // The UI matrix scales canvas coordinates to the resolution, so every position below
            // is on the 1920x1080 canvas.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ScreenManager.camera.UITransformation());

            if (menuTexture != null)
                spriteBatch.Draw(menuTexture, Vector2.Zero, Color.White * TransitionAlpha);

            Vector2 titleSize = font.MeasureString(title);
            spriteBatch.DrawString(font, title, position, Color.Black * TransitionAlpha, 0,
                new Vector2(titleSize.X / 2, 0), 1, SpriteEffects.None, 0);

            // Entries start a line below the title, each centred on the title's centre.
            float y = position.Y + titleSize.Y + font.LineSpacing;
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry entry = menuEntries[i];
                // X is the entry's left edge, half its width left of the title's centre. For
                // example, with the title at y 300 and both its height and the line spacing at 40,
                // the first entry's y starts at 380; at height 30 its Position.Y is 395 and the
                // next entry's y starts at 380 + 30 + 15 = 425.
                entry.Position = new Vector2(position.X - entry.GetWidth(this) / 2, y + entry.GetHeight(this) / 2);
                entry.Draw(this, i == selectedEntry, gameTime);
                y += entry.GetHeight(this) + ENTRY_GAP;
            }

            spriteBatch.End();
        }
    }
}
