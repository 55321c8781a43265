// Stand-in for ProjectMercury.Modifiers.DampingModifier (Mercury Particle Engine 3.x, outside code
// that can't be had): EffectManager makes and sets one but attaches it to nothing.
namespace ProjectMercury.Modifiers
{
    public class DampingModifier
    {
        public float DampingCoefficient { get; set; }
    }
}
