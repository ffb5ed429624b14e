/*
 * Drives the crew heist through a test host and checks the outcome. Each test gets a session from
 * Play.Start with optional ini lines, then feeds Do command strings such as goto, frames, key,
 * wait and weapon. It asserts on the text Do returns and on GameState, Play.Find, Play.Blips and
 * the player. Start and ToVault are shared steps that must run in that order, and EscapeTests
 * reuse both to reach the vault with the crew.
 */
using System.Linq;
using GTA;
using GTA.Math;
using GTA.Native;
using Host;
using Xunit;

namespace BigBankHeists.Tests
{
    public class CrewHeistTests
    {
        /// <summary>
        /// Starts a session, goes to the safehouse point and presses E twice with a frame between
        /// each, the sequence the first test walks through step by step. The session it returns is
        /// already past the "start the heist" prompt.
        /// </summary>
        public static GameHost Start(params string[] settings)
        {
            var host = Play.Start(settings);
            host.Do("goto 1206.88 -620.17 66.44", "frames 1", "key E", "frames 1", "key E");
            return host;
        }

        /// <summary>
        /// Takes the first entity Play.Find gives for the model and casts it to Ped. First throws
        /// when nothing matches, and the cast throws if the entity isn't a Ped.
        /// </summary>
        public static Ped Crew(string model) => (Ped)Play.Find(model).First();

        /// <summary>
        /// Must follow Start. Two frames and an 11-second wait pass the cutscene, the same timing
        /// the cutscene test checks. It then hacks the laptop with a carbine drawn, goes through
        /// the door and opens the vault door with E.
        /// </summary>
        public static void ToVault(GameHost host)
        {
            host.Do("frames 2", "wait 11", "goto 247 222 106.29", "weapon CarbineRifle", "frames 1");
            host.At("as_prop_as_laptop_01a");
            host.Do("key E");
            host.Solve();
            host.Do("goto 259.25 225.38 100.69", "frames 1", "key E");
            host.At("m25_2_prop_m52_vaultdoor");
            host.Do("key E");
        }

        [Fact]
        public void TheSafehouseStartsTheCrewFromTheIni()
        {
            // Only Ped1's weapon and suppressor are set here; the shotgun on blackops_03 and the
            // unarmed, hidden cs_barry are what the test expects with no settings for them.
            var host = Play.Start("Ped1Weapon = SNS Pistol", "Ped1Suppressor = True");
            Assert.Contains("enter the safehouse", host.Do("goto 1206.88 -620.17 66.44", "frames 1"));
            host.Do("key E");
            // After the first E, Play.From must be under 0.1 for (64, -91.84), the same spot where
            // cs_barry later waits hidden at Z -72.2.
            Assert.True(Play.From(64f, -91.84f) < 0.1f);
            Assert.Contains("start the heist", host.Do("frames 1"));
            host.Do("key E");
            Ped a = Crew("s_m_y_blackops_01"), b = Crew("cs_barry"), c = Crew("s_m_y_blackops_03");
            Assert.True(a.IsVisible && c.IsVisible && !b.IsVisible);
            Assert.Equal(WeaponHash.SNSPistol, a.Weapons.Current.Hash);
            // The suppressor setting is expected to leave eight components on the SNS pistol.
            Assert.Equal(8, a.Weapons.Current.Components.Count);
            Assert.Equal(WeaponHash.PumpShotgun, c.Weapons.Current.Hash);
            Assert.Empty(c.Weapons.Current.Components);
            Assert.Equal(WeaponHash.Unarmed, b.Weapons.Current.Hash);
        }

        [Fact]
        public void TheCutsceneEndsOutsideTheBankWithTheEnabledCrew()
        {
            var host = Start();
            // The cutscene starts within two frames and ends within 11 seconds of waiting; ToVault
            // and Start rely on this timing.
            Assert.Contains("[cutscene] start", host.Do("frames 2"));
            Assert.Contains("[cutscene] end", host.Do("wait 11"));
            Assert.True(Play.From(227f, 211f) < 0.1f);
            Assert.True(Game.Player.CanControlCharacter && !Game.Player.Character.IsInvincible);
            foreach (Ped p in new[] { Crew("s_m_y_blackops_01"), Crew("s_m_y_blackops_03") })
            {
                Assert.True(p.Position.DistanceTo(Game.Player.Character.Position) < 3f);
                Assert.True(p.HasCollision && !p.FreezePosition && !p.IsInvincible);
            }
            Ped hidden = Crew("cs_barry");
            // cs_barry is not part of the enabled crew, so he stays invisible and frozen at the
            // safehouse point instead of following the player.
            Assert.True(!hidden.IsVisible && hidden.FreezePosition && hidden.Position.DistanceTo(new Vector3(64f, -91.84f, -72.2f)) < 0.1f);
            Assert.Contains("Teller", Play.Blips());
        }

        [Fact]
        public void ThreateningTheLobbyMakesHostagesCowerAndCrowdControlAim()
        {
            var host = Start();
            host.Do("frames 2", "wait 11", "goto 247 222 106.29");
            // Arriving in the lobby alone triggers no music; only drawing a weapon does.
            Assert.DoesNotContain("[music]", host.Do("frames 1"));
            Assert.Contains("[music]", host.Do("weapon CarbineRifle", "frames 1"));
            // Customers are living peds above Z 106 other than security guards and the player; all
            // 18 must cower.
            Ped[] customers = GameState.Entities.OfType<Ped>().Where(p => p.Exists() && p.Position.Z > 106f && p.Model.Name != "s_m_m_security_01" && p != Game.Player.Character).ToArray();
            Assert.Equal(18, customers.Length);
            Assert.All(customers, p => Assert.Equal("Cower", p.CurrentTask.Name));
            PedTask aim = Crew("s_m_y_blackops_01").CurrentTask;
            Assert.Equal("AimAt", aim.Name);
            Assert.Contains(aim.Target, customers);
            // Only blackops_01 does crowd control; blackops_03 must not be aiming.
            Assert.NotEqual("AimAt", Crew("s_m_y_blackops_03").CurrentTask?.Name);
            host.Do("wait 7");
            // Seven seconds later blackops_01 has a task that started after the first aim, so the
            // aiming does not stay on one fixed task.
            Assert.True(Crew("s_m_y_blackops_01").CurrentTask.StartTime > aim.StartTime);
        }

        [Fact]
        public void TheLaptopHackOpensTheWayToTheVaultAndItsFourCarts()
        {
            var host = Start();
            host.Do("frames 2", "wait 11");
            // Before the hack, reaching the door point gives a "locked" message.
            Assert.Contains("locked", host.Do("goto 259.25 225.38 100.69", "frames 1"));
            host.At("as_prop_as_laptop_01a");
            host.Do("key E");
            Assert.DoesNotContain(Play.Find("m23_1_prop_m31_facilitydoor_02a"), d => !d.IsVisible);
            host.Solve();
            // No facility door is hidden before the solve; after it, at least one is hidden and
            // has no collision.
            Assert.Contains(Play.Find("m23_1_prop_m31_facilitydoor_02a"), d => !d.IsVisible && !d.HasCollision);
            host.Do("goto 259.25 225.38 100.69", "frames 1", "key E");
            Assert.True(Play.From(-1651.5f, 481f) < 0.1f);
            Assert.True(Crew("s_m_y_blackops_01").Position.DistanceTo(Game.Player.Character.Position) < 3f);
            host.At("m25_2_prop_m52_vaultdoor");
            host.Do("key E");
            // Carts are existing blips between Z 112 and 113.5 named Cash, Gold or Diamonds; four
            // are expected, next to two Deposit Boxes blips.
            Assert.Equal(4, GameState.Blips.Count(b => b.Exists() && b.Position.Z > 112f && b.Position.Z < 113.5f && new[] { "Cash", "Gold", "Diamonds" }.Contains(b.Name)));
            Assert.Equal(2, Play.Blips().Count(b => b == "Deposit Boxes"));
            string output = host.Do("goto -1652.19 490.47 118.36", "frames 1", "key E", "wait 10", "key E", "wait 10");
            // The box point with two E presses, each followed by a 10-second wait, must give
            // exactly three subtitle lines starting "Deposit box".
            Assert.Equal(3, output.Split('\n').Count(l => l.StartsWith("[subtitle] Deposit box")));
        }

        [Fact]
        public void RandomWinsOverAlwaysForTheCarts()
        {
            // Both settings are on; Vault Random takes precedence over the always-diamonds
            // setting, so at least one of the four carts is not Diamonds.
            var host = Start("Vault Allways Diamonds = True", "Vault Random = True");
            ToVault(host);
            string[] carts = GameState.Blips.Where(b => b.Exists() && b.Position.Z > 112f && b.Position.Z < 113.5f).Select(b => b.Name).ToArray();
            Assert.Equal(4, carts.Length);
            Assert.Contains(carts, c => c != "Diamonds");
        }
    }
}
