using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>
    /// From the intro to the menus and popups, as a player at the keyboard (pad one) gets there.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void TheIntroLeadsToTheTitleAndStartOpensTheMainMenu()
        {
            GameHost.Run(true, play =>
            {
                play.Frames(40);
                Assert.NotNull(play.Find<StartButton>());
                Assert.Null(play.Find<MainMenu>());

                play.Press(Keys.Enter);

                MainMenu menu = play.Find<MainMenu>();
                Assert.NotNull(menu);
                Assert.Equal(PlayerIndex.One, play.ScreenManager.ActivePlayer);
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
                Assert.Equal(Strings.Tutorial, menu.SelectionItems.Single(item => item.IsSelected).Text);
            });
        }
    }
}
