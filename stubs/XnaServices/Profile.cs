// Stand-in for RalsaRix2.Profile, a profiler that can't be had: GameManager resets its timing bins
// on Back, and with no profiler there are no bins to reset.
namespace RalsaRix2
{
    public static class Profile
    {
        public static void ResetBins()
        {
        }
    }
}
