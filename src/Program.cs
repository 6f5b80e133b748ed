namespace IceCreamDragon
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (IceCreamDragon game = new IceCreamDragon())
            {
                // Run blocks until the game exits, then the using block disposes it.
                game.Run();
            }
        }
    }
}
