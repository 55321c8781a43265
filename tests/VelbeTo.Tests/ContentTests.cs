/*
 * Loads the built game data, GUI data and particle effects through the game's own loaders inside a
 * hosted trial game. It then checks that maps and players exist, that the AI and effect names
 * listed here are among those loaded, and that the club is a weapon whose bullet names a loaded
 * item tile sheet.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProjectMercury;
using Xunit;
using ZombieGameEditor;

namespace VelbeTo.Tests
{
    /// <summary>
    /// The built content: the game data and the effects, as the game loads them.
    /// </summary>
    public class ContentTests
    {
        [Fact]
        public void TheGameDataAndTheEffectsLoad()
        {
            // The loaders need the game's content manager and graphics device, so every check runs
            // inside GameHost.Run on the game's thread.
            GameHost.Run(true, play =>
            {
                SystemDataManager data = XboxContentLoader.LoadGameContent(play.Game.Content, @"GameContent/Content");
                data.LoadGUIData(play.Game.Content);
                EffectManager effectManager = new EffectManager();
                effectManager.Load(play.Game.Content, null);

                Assert.NotEmpty(data.Maps);
                Assert.NotEmpty(data.Players);
                Assert.Subset(data.Ais.Keys.ToHashSet(), new HashSet<string> { "zomzom", "zomA", "zomB", "zomC", "zomD", "zomChPom", "zomChick" });
                Assert.Equal(interactiveObjectType.Weapon, data.Items["club"].InteractiveType);
                Assert.Contains(data.Items["club"].WeaponBullet.Name, data.ItemTileSheets.Keys);
                // The effect table is a private field, so it is read by reflection; renaming that
                // field breaks this test.
                Dictionary<string, ParticleEffect> effects = (Dictionary<string, ParticleEffect>)typeof(EffectManager)
                    .GetField("particleEffects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(effectManager);
                Assert.Subset(effects.Keys.ToHashSet(), new HashSet<string> { "CombinedBloodSpray", "WallSpray", "RingBlue", "RingGreen", "RingYellow", "RingRed" });
                // Subset allows names beyond the six listed, so this count pins the total: exactly
                // one more effect than those named.
                Assert.Equal(7, effects.Count);
            });
        }
    }
}
