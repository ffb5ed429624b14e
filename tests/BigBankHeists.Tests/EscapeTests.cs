/*
 * Follows the crew from the vault to the safehouse. InVault builds on CrewHeistTests.Start and
 * ToVault with gold-only carts and random off. The tests then check the looter's cart run, its
 * fallback when held in place, the crew boarding and leaving the car, and the payout.
 */
using System.Linq;
using GTA;
using GTA.Math;
using Host;
using Xunit;

namespace BigBankHeists.Tests
{
    public class EscapeTests
    {
        /// <summary>
        /// The looter is the blackops_03 crew member, the one that stays out of crowd control.
        /// </summary>
        private static Ped Looter => CrewHeistTests.Crew("s_m_y_blackops_03");

        private static GameHost InVault()
        {
            // Gold always with random off makes every cart gold, so one emptied cart gives a known
            // take of $150000.
            var host = CrewHeistTests.Start("Vault Allways Gold = True", "Vault Random = False");
            CrewHeistTests.ToVault(host);
            return host;
        }

        [Fact]
        public void TheLooterEmptiesACartForTheTake()
        {
            var host = InVault();
            host.Do("frames 1");
            // Right after the vault opens, the looter walks to a cart.
            Assert.Equal("GoTo", Looter.CurrentTask.Name);
            string output = host.Do("wait 22");
            Assert.Contains("The looter has emptied a cart.", output);
            Assert.Equal("$150000", Play.Take());
            // One of the four gold carts is emptied, leaving three gold blips below Z 113.5.
            Assert.Equal(3, GameState.Blips.Count(b => b.Exists() && b.Name == "Gold" && b.Position.Z < 113.5f));
        }

        [Fact]
        public void AStuckLooterIsPutOnItsCartAfterFifteenSeconds()
        {
            var host = InVault();
            host.Do("frames 1");
            // Freezing the looter keeps it from reaching the cart on foot. It must not move for 14
            // seconds, and by 15.5 it must stand within 0.1 of a gold trolley.
            Looter.FreezePosition = true;
            Vector3 stuck = Looter.Position;
            host.Do("wait 14");
            Assert.Equal(stuck, Looter.Position);
            host.Do("wait 1.5");
            Assert.Contains(Play.Find("ch_prop_gold_trolly_01c"), cart => cart.Position.DistanceTo(Looter.Position) < 0.1f);
        }

        [Fact]
        public void TheCrewBoardsTheCarFollowsOnFootAndTheDropOffPays()
        {
            var host = InVault();
            host.Do("wait 22", "goto 1150 -600 60", "frames 1");
            // After the vault, a Safehouse blip with a route points at the safehouse point
            // (1206.88, -620.17, 66.44).
            Blip home = GameState.Blips.Single(b => b.Exists() && b.Name == "Safehouse");
            Assert.True(home.ShowRoute && home.Position.DistanceTo(new Vector3(1206.88f, -620.17f, 66.44f)) < 0.1f);

            host.Do("getin", "wait 6");
            Vehicle car = Game.Player.Character.CurrentVehicle;
            Ped a = CrewHeistTests.Crew("s_m_y_blackops_01"), looter = Looter;
            Assert.True(a.IsInVehicle(car) && looter.IsInVehicle(car));
            host.Do("getout", "wait 2");
            Assert.False(a.IsInVehicle() || looter.IsInVehicle());
            Assert.True(a.Position.DistanceTo(Game.Player.Character.Position) < 3f);

            // While wanted, the drop-off only shows "Lose the cops" and pays nothing, so money
            // stays at the starting 10000. Clearing the wanted level adds the $150000 take, giving
            // 160000.
            Assert.Contains("Lose the ~r~cops", host.Do("goto 1206.88 -620.17 66.44", "wanted 1", "frames 2"));
            Assert.Equal(10000, Game.Player.Money);
            host.Do("wanted 0", "frames 1");
            Assert.Equal(160000, Game.Player.Money);
            // The payout also removes both crew members and every blip.
            Assert.False(a.Exists() || looter.Exists());
            Assert.Empty(Play.Blips());
        }
    }
}
