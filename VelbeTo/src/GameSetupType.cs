/*
 * Seven ways to set up a game, from local play to tutorial.
 */
namespace VelbeTo
{
    public enum GameSetupType
    {
        LocalGame,
        SystemLinkGame,
        SystemLinkSearch,
        LiveGame,
        LivePrivate,
        LiveInvite,
        Tutorial
    }
}
