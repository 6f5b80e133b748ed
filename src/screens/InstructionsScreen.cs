/*
 * Shows the rules as the menu title over a full-canvas background, with one entry that replaces
 * this screen with a new main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using IceCreamDragon.support;

namespace IceCreamDragon.screens
{
    /// <summary>
    /// How the game is played, with one entry back to the main menu.
    /// </summary>
    class InstructionsScreen : MenuScreen
    {
        /// <summary>
        /// Drawn as the title, so all its lines are measured together and the entry is placed below
        /// the last of them.
        /// </summary>
        private const string INSTRUCTIONS =
            "How To Play\n\n" +
            "Arrow keys: fly the dragon over the city.\n" +
            "Hold Space: be cute. People, ice cream trucks and shops in your aura\n" +
            "stop, smile more and more, then give up their ice cream.\n" +
            "Bring the ice cream you carry to your cave to add it to your hoard.\n" +
            "The hoard melts all the time: the game ends when it runs out.\n" +
            "Trucks and wizards' fireballs knock ice cream off you.\n" +
            "Power-ups on the roads speed you up, make you cuter or slow the melting.\n" +
            "Escape: pause.";

        private Sprite selectSprite;

        public InstructionsScreen(ContentManager content, Sprite select)
            : base(INSTRUCTIONS, new Vector2(960, 120))
        {
            selectSprite = select;
            menuTexture = content.Load<Texture2D>("UI/blankBG");

            MenuEntry back = new MenuEntry("Main Menu", selectSprite, Color.Black);
            // The entry goes through MenuScreen's OnCancel bridge, so Enter on it and Escape end
            // up in the same override below.
            back.Selected += OnCancel;
            MenuEntries.Add(back);
        }

        /// <summary>
        /// Goes back to a new main menu, as the options menu does.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // ExitScreen only marks this screen as exiting, so it fades off and is removed later
            // while the new main menu is added at once.
            ExitScreen();
            ScreenManager.AddScreen(new MainMenuScreen(ScreenManager.Game.Content, selectSprite), null);
        }
    }
}
