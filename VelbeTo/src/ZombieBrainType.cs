/*
 * Zombie brain kinds; AiManager creates every instance with Classic, the only value.
 */
namespace VelbeTo
{
    public enum ZombieBrainType
    {
        Classic
    }
}
