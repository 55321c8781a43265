/*
 * Declares an empty Weapon class with only a parameterless constructor.
 */
namespace ZombieGameEditor
{
    public class Weapon
    {
        public Weapon()
        {
        }
    }
}
