/*
 * Covers the island bank heist and its gate, alarm and fingerprint hack. The same host commands
 * are used, plus Enter, At and Solve. Each test starts its own session from Play.Start, and money
 * checks count from the starting 10000. IslandBankTests cover entering, leaving, re-entering and
 * how the heist ends. GateAlarmHackTests cover the keys, the alarm timing and the fingerprint
 * panel.
 */
using System.Linq;
using GTA;
using Xunit;

namespace BigBankHeists.Tests
{
    public class IslandBankTests
    {
        [Fact]
        public void EnterLeaveByTheBackReenterAndEndPaysTheTake()
        {
            // Cash always with random off makes the side loot cash, and one stack adds $20000 to
            // the take.
            var host = Play.Start("Side Allways Cash = True", "Side Random = False");
            Assert.Contains("enter the bank", host.Do("goto -405.39 6150.61 31.68", "frames 1"));
            host.Do("key E");
            Assert.Contains("Vault Terminal", Play.Blips());
            Assert.Single(Play.Find("prop_ld_vault_door"));
            Assert.Equal(2, Play.Find("bkr_prop_jailer_keys_01a").Length);
            Assert.Single(Play.Find("s_m_m_security_01"));
            Assert.Single(Play.Find("a_m_y_business_02"));

            host.At("h4_prop_h4_cash_stack_01a");
            // The 5-second wait lets the pickup finish before the take is read.
            host.Do("key E", "wait 5");
            Assert.Equal("$20000", Play.Take());

            host.Do("goto 5318.56 -5185.07 83.52", "frames 1", "key E");
            // E at the back point must leave the player at (-428.19, 6162.12), outside the bank.
            Assert.True(Play.From(-428.19f, 6162.12f) < 0.1f);

            host.Enter();
            // Re-entering keeps what was taken: the cash stack stays gone, and the terminal and
            // two Gold blips are shown again.
            Assert.Empty(Play.Find("h4_prop_h4_cash_stack_01a"));
            Assert.Equal(1, Play.Blips().Count(b => b == "Vault Terminal"));
            Assert.Equal(2, Play.Blips().Count(b => b == "Gold"));

            host.Do("goto 5309.5 -5215.5 83.52", "key E", "goto -100 6000 31.5", "frames 2");
            // Ending away from the bank at (-100, 6000) pays the $20000 take: 10000 + 20000 =
            // 30000.
            Assert.Equal(30000, Game.Player.Money);
            Assert.Empty(Play.Blips());
        }

        [Fact]
        public void DyingEndsTheHeistUnpaid()
        {
            var host = Play.Start();
            host.Enter();
            host.At("bkr_prop_jailer_keys_01a");
            // Dying clears the blips and key props at once.
            host.Do("die", "frames 1");
            Assert.Empty(Play.Blips());
            Assert.Empty(Play.Find("bkr_prop_jailer_keys_01a"));
            host.Do("wait 6", "goto -100 6000 31.5", "frames 2");
            // After respawn and the same end point, money is still 10000, so nothing was paid.
            Assert.Equal(10000, Game.Player.Money);
        }

        [Fact]
        public void StayingNearTheBankOrWantedDoesNotEndTheHeist()
        {
            var host = Play.Start();
            host.Enter();
            // At (-300, 6100) the heist does not end, and at (-100, 6000) wanted level 2 still
            // holds it back; only clearing the wanted level completes it.
            string output = host.Do("goto 5309.5 -5215.5 83.52", "key E", "goto -300 6100 31.5", "frames 2");
            output += host.Do("wanted 2", "goto -100 6000 31.5", "frames 2");
            Assert.DoesNotContain("Heist complete", output);
            Assert.Contains("Heist complete", host.Do("wanted 0", "frames 1"));
        }
    }

    public class GateAlarmHackTests
    {
        [Fact]
        public void KeysUnlockAGateThatStaysUnlockedOnReentry()
        {
            var host = Play.Start();
            host.Enter();
            // Without keys, the gate point prompts for the keys.
            Assert.Contains("need the ~y~keys", host.Do("goto 5308.84 -5208.24 83.52", "frames 1"));
            host.At("bkr_prop_jailer_keys_01a");
            host.Do("key E");
            // Picking up keys takes one of the two key props.
            Assert.Single(Play.Find("bkr_prop_jailer_keys_01a"));
            host.Do("goto 5308.84 -5208.24 83.52", "frames 1", "key E", "frames 1");
            Assert.Equal("anim@scripted@heist@ig13_jailor_key_turn@male@",
                Game.Player.Character.CurrentAnimation.Dictionary);
            Prop gate = (Prop)Play.Find("v_ilev_bk_gate2")[0];
            // The gate stays frozen while the key-turn animation plays and is free after 4
            // seconds.
            Assert.True(gate.FreezePosition);
            host.Do("wait 4");
            Assert.False(gate.FreezePosition);

            host.Do("goto 5309.5 -5215.5 83.52", "key E");
            host.Enter();
            // After re-entry only the first gate found stays unfrozen, and the other two are
            // locked again.
            Assert.Equal(new[] { false, true, true }, Play.Find("v_ilev_bk_gate2").Select(g => g.FreezePosition));
        }

        [Fact]
        public void ADrawnWeaponAlertsTheBankUnlessTheGuardDiesFirst()
        {
            var host = Play.Start("Spawn Civilians = True");
            host.Enter();
            // The camera reacts to the drawn weapon within one frame, and the bank alert follows
            // between 9 and 11 seconds later.
            Assert.Contains("Camera alerted.", host.Do("weapon Pistol", "frames 1"));
            Assert.DoesNotContain("Bank alerted.", host.Do("wait 9"));
            Assert.Contains("Bank alerted.", host.Do("wait 2"));
            // Hostages are all peds except the guard, the business ped and the player, and every
            // one of them must cower after the alert.
            Ped[] hostages = GameState.Entities.OfType<Ped>().Where(p => p.Model.Name != "s_m_m_security_01" && p.Model.Name != "a_m_y_business_02" && p != Game.Player.Character).ToArray();
            Assert.NotEmpty(hostages);
            Assert.All(hostages, p => Assert.Equal("Cower", p.CurrentTask.Name));

            host.Do("goto 5318.56 -5185.07 83.52", "frames 1", "key E");
            // Leaving by the back after the alert gives wanted level 4, with one police2 car and
            // two cops spawned.
            Assert.Equal(4, Game.Player.WantedLevel);
            Assert.Single(Play.Find("police2"));
            Assert.Equal(2, Play.Find("s_m_y_cop_01").Length);

            // A second session: killing the guard first means no alert after a drawn weapon and 12
            // seconds, and no wanted level on leaving.
            host = Play.Start();
            host.Enter();
            Assert.Contains("s_m_m_security_01", host.Do("goto 5301.5 -5173.62 83.52", "kill"));
            Assert.DoesNotContain("alerted", host.Do("weapon Pistol", "wait 12"));
            host.Do("goto 5318.56 -5185.07 83.52", "frames 1", "key E");
            Assert.Equal(0, Game.Player.WantedLevel);
        }

        [Fact]
        public void SolvingTheFingerprintOpensTheVaultAndPlacesTheTrolleys()
        {
            var host = Play.Start();
            host.Enter();
            host.At("ba_prop_battle_secpanel");
            host.Do("key E", "frames 2");
            // The open hack draws eight fingerprint slice textures.
            Assert.Equal(8, GameState.Drawn.Count(d => d.Texture.Contains("_slice_")));
            host.Solve();
            Assert.DoesNotContain("Vault Terminal", Play.Blips());
            // A solved print turns the vault door to heading 118.7139, checked to three decimals.
            Assert.Equal(118.7139f, Play.Find("prop_ld_vault_door")[0].Heading, 3);
            // Two trolley blips appear below Z 83, inside the vault.
            Assert.Equal(2, GameState.Blips.Count(b => b.Exists() && b.Position.Z < 83f));
            host.Do("frames 1");
            // One frame after the solve no slices are drawn.
            Assert.DoesNotContain(GameState.Drawn, d => d.Texture.Contains("_slice_"));
        }

        [Fact]
        public void LeavingTheHackHalfDoneResetsTheLayout()
        {
            var host = Play.Start();
            host.Enter();
            host.At("ba_prop_battle_secpanel");
            host.Do("key E");
            host.Solve(3);
            host.Do("key Back", "frames 1", "key E", "frames 1");
            // The bar index is the texture's last character minus '1', so slice_02 gives 1.
            // Backing out after three solves must bring back the initial order 1,4,0,2,3,6,7,5.
            var bars = GameState.Drawn.Where(d => d.Texture.Contains("slice")).Select(d => d.Texture.Last() - '1').ToArray();
            Assert.Equal(new[] { 1, 4, 0, 2, 3, 6, 7, 5 }, bars);
        }

        [Fact]
        public void OnlyTheWholePrintOpensTheVaultAndSlicesWrapAround()
        {
            var host = Play.Start();
            host.Enter();
            host.At("ba_prop_battle_secpanel");
            host.Do("key E");
            host.Solve(7);
            Assert.Contains("Vault Terminal", Play.Blips());
            // With seven of eight solved, the terminal stays. Five Left presses wrap slice_01
            // round to a Y between 0.84 and 0.86, and a sixth Left completes the print.
            host.Do("key Left", "key Left", "key Left", "key Left", "key Left", "frames 1");
            Assert.Contains(GameState.Drawn, d => d.Texture.EndsWith("slice_01") && d.Y > 0.84f && d.Y < 0.86f);
            host.Do("key Left");
            Assert.DoesNotContain("Vault Terminal", Play.Blips());
        }
    }
}
