using System;

namespace VelbeTo
{
    /// <summary>
    /// Holds one shared Random for the whole game.
    /// </summary>
    public static class RandomHelper
    {
        /// <summary>
        /// Provides a single instance of random for the whole app
        /// </summary>
        public static Random Random { get; set; }

        /// <summary>
        /// Created once, on first use of the class.
        /// </summary>
        static RandomHelper()
        {
            // Seeded from the clock, so each run gives a different sequence.
            Random = new Random();
        }
    }
}
