/*
 * Three game modes: survival, first to go and tutorial.
 */
namespace VelbeTo
{
    public enum GameMode
    {
        Survival,
        FirstToGo,
        Tutorial
    }
}
