/*
 * Team assignments: team one, team two, or not yet decided.
 */
namespace VelbeTo
{
    public enum Team
    {
        One,
        Two,
        Undecided
    }
}
