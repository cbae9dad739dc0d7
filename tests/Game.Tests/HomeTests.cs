using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HomeTests : GameTest
    {
        [Fact]
        public void FirstStartShowsTheDefaultCoinsStarsFreeSpinAndTheTerms()
        {
            player.Start();
            Play("load ScreenHome", "wait 3");
            UIHomeManager home = Find<UIHomeManager>();
            Assert.All(home.textEmpties, coin => Assert.Equal("500", coin.txt_coin.text));
            Assert.Equal("0/3600", home.txt_starUser.text);
            Assert.Equal("1", home.txt_noti_spin.text);
            Assert.True(home.teamsOfServies.activeSelf);
            Assert.Equal(UserObject.SHOP_VALUE.CAT_00, UserObject.type_cat);
        }
    }
}
