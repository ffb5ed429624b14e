/*
 * Tests looting against the game host: each test starts a fresh host with INI overrides, enters
 * the bank, walks to a loot prop and presses E. The tests then advance time and check the playing
 * animation, the last on-screen text read as the take, and the blips and entities left. Repeating
 * the same action at the same prop must leave the take unchanged.
 */
using System.Linq;
using GTA;
using Host;
using Xunit;

namespace BigBankHeists.Tests
{
    public class LootingTests
    {
        /// <summary>
        /// Forces the vault to hold only the given content by turning random content off, then
        /// walks to the security panel, presses E and solves the bar puzzle, returning the host
        /// with the vault open.
        /// </summary>
        private static GameHost OpenVault(string vault)
        {
            var host = Play.Start("Vault Allways " + vault + " = True", "Vault Random = False");
            host.Enter();
            host.At("ba_prop_battle_secpanel");
            host.Do("key E");
            host.Solve();
            return host;
        }

        [Fact]
        public void ATrolleyIsLootedOnceIntoTheBag()
        {
            var host = OpenVault("Cash");
            host.At("ch_prop_ch_cash_trolly_01c");
            // Only one frame passes after the key press, so the grab animation is checked as it
            // starts.
            host.Do("key E", "frames 1");
            Assert.Equal("anim@heists@ornate_bank@grab_cash/grab", Game.Player.Character.CurrentAnimation.ToString());
            host.Do("wait 9");
            Assert.Equal("$80000", Play.Take());
            // After looting, exactly one existing blip has a Z below 83.
            Assert.Single(GameState.Blips, b => b.Exists() && b.Position.Z < 83f);
            // Looting the same trolley again must leave the take at $80000.
            host.At("ch_prop_ch_cash_trolly_01c");
            host.Do("key E", "wait 9");
            Assert.Equal("$80000", Play.Take());
        }

        [Fact]
        public void TrolleysAreWorthMoreForGoldAndMoreStillForDiamonds()
        {
            // Each content gets its own host and vault; the take text loses its leading "$", so
            // "$80000" parses to 80000.
            var takes = new[] { "Cash", "Gold", "Diamonds" }.Select(content =>
            {
                var host = OpenVault(content);
                host.At(content == "Cash" ? "ch_prop_ch_cash_trolly_01c" : content == "Gold" ? "ch_prop_gold_trolly_01c" : "ch_prop_diamond_trolly_01c");
                host.Do("key E", "wait 9");
                return int.Parse(Play.Take().Substring(1));
            }).ToArray();
            // Strict order: cash below gold below diamonds.
            Assert.True(takes[0] < takes[1] && takes[1] < takes[2]);
        }

        [Fact]
        public void ABackStackIsTakenOnce()
        {
            // Back content is forced to gold and side content to cash, both non-random.
            var host = Play.Start("Back Allways Gold = True", "Back Random = False", "Side Allways Cash = True", "Side Random = False");
            host.Enter();
            host.At("h4_prop_h4_gold_stack_01a");
            host.Do("key E", "frames 1");
            Assert.Equal("anim@scripted@heist@ig1_table_grab@gold@male@/grab_gold", Game.Player.Character.CurrentAnimation.ToString());
            host.Do("wait 5");
            Assert.Equal("$45000", Play.Take());
            // Exactly one gold stack entity still exists after the grab.
            Assert.Single(Play.Find("h4_prop_h4_gold_stack_01a"));
            Assert.Single(Play.Blips(), b => b == "Gold");
        }

        [Fact]
        public void TheDepositBoxesAreDrilledOneByOneOnce()
        {
            var host = Play.Start();
            host.Enter();
            host.At("ch_prop_ch_sec_cabinet_01e");
            string output = host.Do("key E", "wait 12");
            // Three output lines begin with the deposit box subtitle, one per drilled box.
            Assert.Equal(3, output.Split('\n').Count(l => l.StartsWith("[subtitle] Deposit box")));
            string take = Play.Take();
            Assert.NotEqual("$0", take);
            host.At("ch_prop_ch_sec_cabinet_01e");
            // A second attempt at the same cabinet prints nothing about drilling and adds nothing
            // to the take.
            Assert.DoesNotContain("drill", host.Do("key E", "wait 12"));
            Assert.Equal(take, Play.Take());
        }
    }
}
