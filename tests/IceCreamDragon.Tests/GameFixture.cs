using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using IceCreamDragon.screens;
using IceCreamDragon.screens.management;
using Xunit;

namespace IceCreamDragon.Tests
{
    /// <summary>
    /// The real game, started once for every test: GL calls stay on the thread that made it.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly IceCreamDragon Game;
        public readonly ScreenManager Screens;
        public readonly GameScreen[] StartScreens;
        private TimeSpan total;

        public GameFixture()
        {
            Game = new IceCreamDragon();
            Game.RunOneFrame();
            Screens = Game.Components.OfType<ScreenManager>().Single();
            StartScreens = Screens.GetScreens();
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        /// <summary>
        /// Updates the screens as the game does, times frames of the given length.
        /// </summary>
        public void Update(double seconds, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                TimeSpan step = TimeSpan.FromSeconds(seconds);
                total += step;
                Screens.Update(new GameTime(total, step));
            }
        }

        /// <summary>
        /// Updates and draws until every transition and the loading screen are done.
        /// </summary>
        public void Settle()
        {
            for (int i = 0; i < 25; i++)
            {
                Update(0.1);
                Screens.Draw(new GameTime(total, TimeSpan.FromSeconds(0.1)));
            }
        }

        /// <summary>
        /// Starts again from a main menu alone.
        /// </summary>
        public GameScreen MainMenu()
        {
            foreach (GameScreen screen in Screens.GetScreens())
                Screens.RemoveScreen(screen);
            MainMenuScreen menu = new MainMenuScreen(Game.Content, Screens.selectSprite);
            Screens.AddScreen(menu, null);
            Settle();
            return menu;
        }

        /// <summary>
        /// Starts the main menu's entry (0 standard, 1 fireballs) and waits for the game.
        /// </summary>
        public GameplayScreen StartGame(int entry)
        {
            MainMenu();
            Choose(entry);
            Settle();
            return Assert.IsType<GameplayScreen>(Assert.Single(Screens.GetScreens()));
        }

        /// <summary>
        /// The screen the manager gives input to.
        /// </summary>
        public GameScreen Top()
        {
            return Screens.GetScreens().Last(s => s.ScreenState == ScreenState.TransitionOn || s.ScreenState == ScreenState.Active);
        }

        /// <summary>
        /// A key pressed down on this update, handed to the screen on top.
        /// </summary>
        public void Press(Keys key)
        {
            Top().HandleInput(Holding(key));
        }

        /// <summary>
        /// Presses Down the given number of times on the top menu, then Enter.
        /// </summary>
        public void Choose(int downs)
        {
            for (int i = 0; i < downs; i++)
                Press(Keys.Down);
            Press(Keys.Enter);
        }

        public static InputState Holding(params Keys[] down)
        {
            InputState input = new InputState();
            input.CurrentKeyboardState = new KeyboardState(down);
            return input;
        }

        /// <summary>
        /// Whether the game was told to exit since the last call.
        /// </summary>
        public bool TakeExit()
        {
            bool exit = Get<bool>(Game, "_shouldExit");
            typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, false);
            typeof(Game).GetField("_suppressDraw", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, false);
            return exit;
        }

        public T[] All<T>()
        {
            return Screens.GetScreens().OfType<T>().ToArray();
        }

        /// <summary>
        /// A private field of the object or of its base classes.
        /// </summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
