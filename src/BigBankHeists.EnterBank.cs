/*
 * Sets up a bank robbery run from the map side. It turns a weapon name into a WeaponHash and moves
 * the player into a holding interior, recording an exit point for the chosen bank index. On
 * entering a bank it resets the run's state, requests animations and map interiors, and builds the
 * prop layout. Much of the state is shared through class fields. The spawn helpers hand back their
 * result in temproprdr or tped, which callers read straight after each call, so nothing may be
 * spawned between a spawn call and that read. enterbank must call bankprops under the faded screen
 * before it makes sure the three crew peds exist and requests the cutscene.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GTA;
using GTA.Native;
using GTA.Math;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        /// <summary>
        /// Compares w with each name using exact, case-sensitive equality, and a match overwrites
        /// cg. There is no else chain, so every test runs, but the names are distinct, so at most
        /// one assignment happens. An unknown, empty or null string matches nothing and leaves cg
        /// as it was. The key for SNSPistol is spelled "SNS Pistol" with a space, so the text
        /// "SNSPistol" does not match it.
        /// </summary>
        private void weaponini(String w)
        {
            if (w == "Dagger") { cg = WeaponHash.Dagger; }
            if (w == "Bat") { cg = WeaponHash.Bat; }
            if (w == "BattleAxe") { cg = WeaponHash.BattleAxe; }
            if (w == "Bottle") { cg = WeaponHash.Bottle; }
            if (w == "Crowbar") { cg = WeaponHash.Crowbar; }
            if (w == "Flashlight") { cg = WeaponHash.Flashlight; }
            if (w == "GolfClub") { cg = WeaponHash.GolfClub; }
            if (w == "Hammer") { cg = WeaponHash.Hammer; }
            if (w == "Hatchet") { cg = WeaponHash.Hatchet; }
            if (w == "Knife") { cg = WeaponHash.Knife; }
            if (w == "Knuckle") { cg = WeaponHash.Knuckle; }
            if (w == "Machete") { cg = WeaponHash.Machete; }
            if (w == "SwitchBlade") { cg = WeaponHash.SwitchBlade; }
            if (w == "Pistol") { cg = WeaponHash.Pistol; }
            if (w == "PistolMk2") { cg = WeaponHash.PistolMk2; }
            if (w == "CombatPistol") { cg = WeaponHash.CombatPistol; }
            if (w == "APPistol") { cg = WeaponHash.APPistol; }
            if (w == "Pistol50") { cg = WeaponHash.Pistol50; }
            if (w == "SNS Pistol") { cg = WeaponHash.SNSPistol; }
            if (w == "HeavyPistol") { cg = WeaponHash.HeavyPistol; }
            if (w == "VintagePistol") { cg = WeaponHash.VintagePistol; }
            if (w == "MarksmanPistol") { cg = WeaponHash.MarksmanPistol; }
            if (w == "Revolver") { cg = WeaponHash.Revolver; }
            if (w == "DoubleAction") { cg = WeaponHash.DoubleAction; }
            if (w == "CeramicPistol") { cg = WeaponHash.CeramicPistol; }
            if (w == "NavyRevolver") { cg = WeaponHash.NavyRevolver; }
            if (w == "MicroSMG") { cg = WeaponHash.MicroSMG; }
            if (w == "SMG") { cg = WeaponHash.SMG; }
            if (w == "SMGMk2") { cg = WeaponHash.SMGMk2; }
            if (w == "AssaultSMG") { cg = WeaponHash.AssaultSMG; }
            if (w == "CombatPDW") { cg = WeaponHash.CombatPDW; }
            if (w == "MachinePistol") { cg = WeaponHash.MachinePistol; }
            if (w == "MiniSMG") { cg = WeaponHash.MiniSMG; }
            if (w == "PumpShotgun") { cg = WeaponHash.PumpShotgun; }
            if (w == "PumpShotgunMk2") { cg = WeaponHash.PumpShotgunMk2; }
            if (w == "SawnoffShotgun") { cg = WeaponHash.SawnoffShotgun; }
            if (w == "AssaultShotgun") { cg = WeaponHash.AssaultShotgun; }
            if (w == "BullpupShotgun") { cg = WeaponHash.BullpupShotgun; }
            if (w == "Musket") { cg = WeaponHash.Musket; }
            if (w == "HeavyShotgun") { cg = WeaponHash.HeavyShotgun; }
            if (w == "AutoShotgun") { cg = WeaponHash.AutoShotgun; }
            if (w == "AssaultRifle") { cg = WeaponHash.AssaultRifle; }
            if (w == "AssaultRifleMk2") { cg = WeaponHash.AssaultRifleMk2; }
            if (w == "CarbineRifle") { cg = WeaponHash.CarbineRifle; }
            if (w == "CarbineRifleMk2") { cg = WeaponHash.CarbineRifleMk2; }
            if (w == "AdvancedRifle") { cg = WeaponHash.AdvancedRifle; }
            if (w == "SpecialCarbine") { cg = WeaponHash.SpecialCarbine; }
            if (w == "SpecialCarbineMk2") { cg = WeaponHash.SpecialCarbineMk2; }
            if (w == "BullpupRifle") { cg = WeaponHash.BullpupRifle; }
            if (w == "BullpupRifleMk2") { cg = WeaponHash.BullpupRifleMk2; }
            if (w == "CompactRifle") { cg = WeaponHash.CompactRifle; }
            if (w == "MG") { cg = WeaponHash.MG; }
            if (w == "CombatMG") { cg = WeaponHash.CombatMG; }
            if (w == "CombatMGMk2") { cg = WeaponHash.CombatMGMk2; }
            if (w == "Gusenberg") { cg = WeaponHash.Gusenberg; }
            if (w == "SniperRifle") { cg = WeaponHash.SniperRifle; }
            if (w == "HeavySniper") { cg = WeaponHash.HeavySniper; }
            if (w == "HeavySniperMk2") { cg = WeaponHash.HeavySniperMk2; }
            if (w == "MarksmanRifle") { cg = WeaponHash.MarksmanRifle; }
            if (w == "MarksmanRifleMk2") { cg = WeaponHash.MarksmanRifleMk2; }
            if (w == "GrenadeLauncher") { cg = WeaponHash.GrenadeLauncher; }
            if (w == "RPG") { cg = WeaponHash.RPG; }
            if (w == "HomingLauncher") { cg = WeaponHash.HomingLauncher; }
            if (w == "Firework") { cg = WeaponHash.Firework; }
            if (w == "Railgun") { cg = WeaponHash.Railgun; }
            if (w == "CompactLauncher") { cg = WeaponHash.CompactLauncher; }
            if (w == "EMPLauncher") { cg = WeaponHash.EMPLauncher; }
            if (w == "Minigun") { cg = WeaponHash.Minigun; }
            if (w == "StunGun") { cg = WeaponHash.StunGun; }
            if (w == "Grenade") { cg = WeaponHash.Grenade; }
            if (w == "StickyBomb") { cg = WeaponHash.StickyBomb; }
            if (w == "SmokeGrenade") { cg = WeaponHash.SmokeGrenade; }
            if (w == "BZGas") { cg = WeaponHash.BZGas; }
            if (w == "Molotov") { cg = WeaponHash.Molotov; }
            if (w == "ProximityMine") { cg = WeaponHash.ProximityMine; }
            if (w == "Snowball") { cg = WeaponHash.Snowball; }
            if (w == "PipeBomb") { cg = WeaponHash.PipeBomb; }
            if (w == "Ball") { cg = WeaponHash.Ball; }
            if (w == "Flare") { cg = WeaponHash.Flare; }
            if (w == "PetrolCan") { cg = WeaponHash.PetrolCan; }
            if (w == "FireExtinguisher") { cg = WeaponHash.FireExtinguisher; }
        }
        /// <summary>
        /// Player control is locked and the player is made invincible for the whole
        /// fade-and-teleport, and both are restored only after the fade back in. The interior IPL
        /// is requested before the teleport so the destination can start loading while the screen
        /// goes dark.
        /// </summary>
        private void safehouse(int w)
        {
            Game.Player.CanControlCharacter = false;
            Game.Player.Character.IsInvincible = true;
            Function.Call(Hash.REQUEST_IPL, "m25_1_int_tycoon_studio_mid");
            mai = 2;
            fade(false, 1000);
            // Waits as long as the fade-out, so the teleport below happens on a fully black
            // screen.
            Wait(1000);
            Game.Player.Character.Position = new Vector3(64.00f, -91.84f, -74.20f);
            Game.Player.Character.Heading = 357.89f;
            // Holds one more second at the new position before fading back in, so the move is
            // never shown on screen.
            Wait(1000);
            fade(true, 1000);
            Game.Player.CanControlCharacter = true;
            Game.Player.Character.IsInvincible = false;
            // whichbank is stored before the switch so the exit data matches this robbery. initb
            // is cleared here, and nothing else in this method reads it.
            whichbank = w;
            initb = false;
            // Only whichbank values 0 to 4 set an exit point. Any other value leaves outpos and
            // outhed1 as they were from a previous robbery.
            switch (whichbank)
            {
                // Each case sets a heading and a position together. For example, w = 1 gives
                // outpos (315.59, -1092.70, 29.40) with outhed1 79.67.
                case 0:
                    outhed1 = 93.52f;
                    outpos = new Vector3(1206.88f, -620.17f, 66.44f);
                    break;
                case 1:
                    outhed1 = 79.67f;
                    outpos = new Vector3(315.59f, -1092.70f, 29.40f);
                    break;
                case 2:
                    outhed1 = 82.52f;
                    outpos = new Vector3(-207.46f, 163.50f, 74.05f);
                    break;
                case 3:
                    outhed1 = 10.12f;
                    outpos = new Vector3(1360.59f, -1556.28f, 56.34f);
                    break;
                case 4:
                    outhed1 = 142.64f;
                    outpos = new Vector3(-1710.82f, -494.23f, 41.62f);
                    break;
            }
        }
        /// <summary>
        /// Puts every enabled crew ped on the same point and heading, so they stand stacked
        /// together. A ped whose enabled flag is false is not touched, even if it exists.
        /// </summary>
        private void setoutside(Vector3 pos, float head)
        {
            if (ped1enabled)
            {
                ap.Position = pos;
                ap.Heading = head;
            }

            if (ped2enabled)
            {
                bp.Position = pos;
                bp.Heading = head;
            }

            if (ped3enabled)
            {
                cp.Position = pos;
                cp.Heading = head;
            }

        }
        private void enterbank(int a)
        {
            // SET_PED_KEEP_TASK is set to false before ClearAll, so the ped's kept task is
            // released rather than kept. The 10 ms wait yields to the game between the two calls.
            // The same sequence repeats for each enabled ped.
            if (ped1enabled)
            {
                Function.Call(Hash.SET_PED_KEEP_TASK, ap, false);
                Wait(10);
                ap.Task.ClearAll();
            }
            if (ped2enabled)
            {
                Function.Call(Hash.SET_PED_KEEP_TASK, bp, false);
                Wait(10);
                bp.Task.ClearAll();
            }
            if (ped3enabled)
            {
                Function.Call(Hash.SET_PED_KEEP_TASK, cp, false);
                Wait(10);
                cp.Task.ClearAll();
            }

            // Removes from the world only the blips that still exist, so a blip already gone is
            // skipped. The list itself is emptied further down. Removing first matters, because
            // clearing the list alone would leave the blips on the map with no references left to
            // them.
            foreach (Blip item in objblips)
            {
                if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, item))
                {
                    item.Remove();
                }
            }



            // Each of the three index lists is cleared and then given exactly three zero entries.
            // lindexphaselist2 gets its zeros here and below, lindexphaselist its three in the
            // next block, and lindexlist its three after that. Clearing first keeps the count at
            // three on every new robbery instead of growing each time.
            lindexphaselist2.Clear();
            cowering = false;
            tellopening = false;
            lindexphaselist.Clear();
            istime = 0;
            haskeys = false;
            lindexlist.Clear();
            dualanim = true;
            use2 = false;
            lindexphaselist2.Add(0);
            lindexphaselist2.Add(0);
            b1l = false;
            b2l = false;
            sidelooted = false;
            alerted = false;
            lindexphaselist2.Add(0);
            // cam1 to cam9 are all set back to true, and camalerted is set to false a few lines
            // down, so every camera starts each run in the same state.
            cam9 = true;
            lindexphaselist.Add(0);
            wept = 0;
            camtime = 0;
            v1l = false;
            v2l = false;
            lindexphaselist.Add(0);
            lindexphaselist.Add(0);
            cam8 = true;
            cam7 = true;
            cam6 = true;
            cam5 = true;
            cam4 = true;
            cam3 = true;
            cam2 = true;
            cam1 = true;
            lindexlist.Add(0);
            lindexlist.Add(0);
            camalerted = false;
            lindexlist.Add(0);
            // REQUEST_ANIM_DICT only starts loading. Requesting the four lockbox-drill
            // dictionaries here gives them time to load before they are used.
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_02@lockbox_01@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_02@lockbox_02@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_02@lockbox_03@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_02@lockbox_04@male@");
            depo22done = false;
            da = true;
            inc = false;
            depo1done = false;
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig1_table_grab@gold@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig1_table_grab@cash@male@");
            // Swaps map IPLs: the three "_original" variants are removed and the matching
            // replacement sets are requested alongside the other interior IPLs.
            Function.Call(Hash.REQUEST_IPL, "hi@m25_2_int_mansion");
            Function.Call(Hash.REQUEST_IPL, "m25_2_int_mansion");
            Function.Call(Hash.REQUEST_IPL, "hi@m25_2_int_mansion_2");
            Function.Call(Hash.REQUEST_IPL, "m25_2_int_mansion_2");
            Function.Call(Hash.REQUEST_IPL, "m25_2_int_mansion_garage");
            // lobaylist and objblips are emptied here. objblips is safe to clear because its blips
            // were removed from the world above.
            lobaylist.Clear();
            objblips.Clear();
            Function.Call(Hash.REQUEST_IPL, "m25_2_ch1_06e_mansion_interior_a");
            Function.Call(Hash.REQUEST_IPL, "m25_2_ch1_06e_mansion_interior_b");
            Function.Call(Hash.REQUEST_IPL, "m25_2_ch1_06e_mansion_interior_c");
            Function.Call(Hash.REQUEST_IPL, "m25_2_ch1_06e_mansion_interior_d");
            Function.Call(Hash.REMOVE_IPL, "hei_ch1_06e_mansion_original");
            Function.Call(Hash.REMOVE_IPL, "hei_ch1_06e_props_original");
            Function.Call(Hash.REMOVE_IPL, "hei_ch1_roads_original");
            Function.Call(Hash.REQUEST_IPL, "hei_ch1_06e_mansion_shared");
            Function.Call(Hash.REQUEST_IPL, "hei_ch1_06f_mansion_shared");
            Function.Call(Hash.REQUEST_IPL, "hei_ch1_06e_mansion_private");
            Function.Call(Hash.REQUEST_IPL, "hei_ch1_roads_mansion");
            Function.Call(Hash.REQUEST_IPL, "hei_ch1_06e_mansion_player_bounds");
            Function.Call(Hash.REQUEST_IPL, "hei_ch1_06e_mansion_railings_m");
            Function.Call(Hash.REQUEST_IPL, "hei_ch1_06e_mansion_furniture");
            Function.Call(Hash.REQUEST_IPL, "hei_ch1_06e_mansion_firepit");
            Function.Call(Hash.REQUEST_IPL, "m25_2_mansion_gym");
            Function.Call(Hash.REQUEST_IPL, "m25_2_dog_house");
            // Locks control and makes the player invincible for the transition. Neither is
            // restored anywhere in this method.
            Game.Player.CanControlCharacter = false;
            Game.Player.Character.IsInvincible = true;

            // Records the in-game clock hour at the moment the robbery starts, as a value from 0
            // to 23.
            lasthour = Function.Call<int>(Hash.GET_CLOCK_HOURS);

            whichbank = a;

            // The audio bank is requested before the frontend sound is played. A sound ID of -1
            // plays the sound without keeping a handle to it.
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "HUD_MINI_GAME_SOUNDSET", 1);
            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "CHECKPOINT_PERFECT", "HUD_MINI_GAME_SOUNDSET", 1);


            // Fades out and waits the same 1000 ms, so the props from bankprops are spawned while
            // the screen is black.
            fade(false, 1000);

            Wait(1000);

            bankprops();
            // lobbyai and whichtrolley are reset after the props exist, and the cash-trolley
            // dictionary is requested, followed by a one-second pause.
            lobbyai = -1;
            whichtrolley = 1;
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@heists@ornate_bank@cash_trolley");
            Wait(1000);

            // Spawns a ped only if ap does not already exist. spawnpedtolist returns its ped
            // through tped, which is read at once and hidden. The ped is placed at the player's
            // position, unarmed. bp and cp follow the same pattern, whatever the ped*enabled flags
            // say.
            if (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ap))
            {
                spawnpedtolist(ped1model, Game.Player.Character.Position, 0f, false, false, WeaponHash.Unarmed, false);
                ap = tped;
                ap.IsVisible = false;
            }

            if (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, bp))
            {
                spawnpedtolist(ped2model, Game.Player.Character.Position, 0f, false, false, WeaponHash.Unarmed, false);
                bp = tped;
                bp.IsVisible = false;
            }

            if (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, cp))
            {
                spawnpedtolist(ped3model, Game.Player.Character.Position, 0f, false, false, WeaponHash.Unarmed, false);
                cp = tped;
                cp.IsVisible = false;
            }



            // The player's outfit is saved and eqbag is called with false before the cutscene
            // request. mai becomes 101 only after that request.
            eqbag(false);
            saveOutfit(Game.Player.Character);
            Function.Call(Hash.REQUEST_CUTSCENE, "mph_pac_fin_mcs0", 8);
            mai = 101;
            // Pauses 1.5 s before returning. The player is still locked and invincible at this
            // point.
            Wait(1500);
        }
        /// <summary>
        /// Builds the bank interior out of props. spawnproptolistrdr leaves the new prop in
        /// temproprdr. A prop copied into rootprop becomes the anchor that later spawnattatchedprop
        /// calls receive, together with small offset vectors, so each group of pillars, doors and
        /// cabinets is laid out from its root's placement.
        /// </summary>
        private void bankprops()
        {

            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new Vector3(228.08384f, 215.52599f, 104.28661f), new Vector3(0f, 0f, 114.9417f), true, true, proplist);
            rootprop = temproprdr;
            // Reassigning rootprop before each group keeps that group's offsets tied to the new
            // anchor. Moving one spawnattatchedprop call to after a later rootprop assignment
            // would place it relative to the wrong root.
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-1.00f, 0.00f, 0.00f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-2.70f, 0.00f, 0f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-4.40f, 0f, 0f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-5.40f, -1.40f, 0f), new Vector3(0.00f, 0.00f, 90f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(1.50f, -1.40f, 0f), new Vector3(0.00f, 0.00f, 90f), rootprop);
            spawnattatchedprop("m23_1_prop_m31_facilitydoor_02a", new Vector3(-5.30f, 1.50f, 4.00f), new Vector3(90.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_rockford_door_l_01a", new Vector3(-2.70f, -0.70f, 1.30f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_rockford_door_l_01a", new Vector3(-0.70f, -0.70f, 1.30f), new Vector3(0.00f, 0.00f, 180.00f), rootprop);

            spawnproptolistrdr("m23_1_prop_m31_facilitydoor_02a", new Vector3(232.41600f, 222.56329f, 105.08770f), new Vector3(0f, 0f, -20.10140f), true, true, proplist);
            facilitydoor = temproprdr;


            spawnproptolistrdr("apa_prop_hei_bankdoor_new", new Vector3(238.81010f, 211.87090f, 105.30880f), new Vector3(0f, 0f, 69.16640f), true, true, proplist);
            spawnproptolistrdr("apa_prop_hei_bankdoor_new", new Vector3(239.75020f, 214.28080f, 105.30880f), new Vector3(0f, 0f, -109.83310f), true, true, proplist);


            Function.Call((Hash)0x47C3B5848C3E45D8, 22, 1, 1);
            // GET_RANDOM_INT_IN_RANGE excludes the upper bound, so laptoploc is 0, 1 or 2, and
            // each case places the laptop at one of three spots. Because every possible value has
            // a case, temproprdr holds a laptop when laptopprop is read after the switch.
            int laptoploc = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 3);
            switch (laptoploc)
            {
                case 0:
                    spawnproptolistrdr("as_prop_as_laptop_01a", new Vector3(263.70840f, 212.90150f, 110.18360f), new Vector3(0f, 0f, 161.42440f), true, true, proplist);
                    break;
                case 1:
                    spawnproptolistrdr("as_prop_as_laptop_01a", new Vector3(263.09450f, 210.01770f, 110.16860f), new Vector3(0f, 0f, -23.41040f), true, true, proplist);
                    break;
                case 2:
                    spawnproptolistrdr("as_prop_as_laptop_01a", new Vector3(262.09750f, 205.15170f, 110.16860f), new Vector3(0f, 0f, 3.35370f), true, true, proplist);
                    break;
            }
            laptopprop = temproprdr;
            spawnproptolistrdr("m23_1_prop_m31_facilitydoor_02a", new Vector3(259.94090f, 227.68470f, 105.08400f), new Vector3(0f, 180f, 69.74750f), true, true, proplist);
            spawnproptolistrdr("m25_2_prop_m52_door_basement_01b", new Vector3(258.89140f, 224.41430f, 100.69010f), new Vector3(0f, 0f, 70.00f), true, true, proplist);
            spawnproptolistrdr("m25_2_prop_m52_door_basement_01b", new Vector3(259.60920f, 226.34900f, 100.69010f), new Vector3(0f, 0f, -109.94430f), true, true, proplist);
            // isdepolist stays true from here until it is cleared after the gates are spawned, so
            // every spawn in between runs with the flag set.
            isdepolist = true;
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new Vector3(240.56120f, 214.22170f, 105.23680f), new Vector3(0f, 0f, 69.97520f), true, true, proplist);

            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-1.70f, 0.00f, 0.00f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-3.20f, 0.00f, 0f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);

            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new Vector3(234.56120f, 228.22170f, 105.23680f), new Vector3(0f, 0f, 69.97520f), true, true, proplist);

            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-1.70f, 0.00f, 0.00f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-3.40f, 0.00f, 0f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);

            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new Vector3(236.56120f, 220.22170f, 105.23680f), new Vector3(0f, 0f, 69.97520f), true, true, proplist);

            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-1.70f, 0.00f, 0.00f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-1.70f, 4.80f, 0f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(0.00f, 4.80f, 0f), new Vector3(0.00f, 0.00f, 0.00f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-2.43f, 2.15f, 0f), new Vector3(0.00f, 0.00f, 90f), rootprop);



            // Copies the position and rotation of whatever prop temproprdr holds now, and spawns a
            // second cabinet model at that exact spot into proplist2 instead of proplist.
            Vector3 dps = temproprdr.Position;
            Vector3 prt = temproprdr.Rotation;
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_01e", dps, prt, true, true, proplist2);
            depobocprop2 = temproprdr;
            // spawnblip adds the "Deposit Boxes" blip to objblips and leaves it in objblip. That
            // value is copied into objblip2 at once, before any later spawn can replace it.
            spawnblip(depobocprop2.Position, "Deposit Boxes", 730, BlipColor.Green, true, false, true, objblips);
            objblip2 = objblip;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-3.03f, 0.15f, 0f), new Vector3(0.00f, 0.00f, -90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-3.03f, 4.15f, 0f), new Vector3(0.00f, 0.00f, -90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-3.03f, 0.15f, 2f), new Vector3(0.00f, 0.00f, -90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-3.03f, 4.15f, 2f), new Vector3(0.00f, 0.00f, -90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-3.03f, 2.15f, 2f), new Vector3(0.00f, 0.00f, -90f), rootprop);

            // Two gate models are spawned at almost the same point with nearly equal headings. g2
            // keeps the second one.
            spawnproptolistrdr("v_ilev_cbankvaulgate01", new Vector3(235.1330f, 222.6072f, 105.50590f), new Vector3(0f, 0f, 160.41270f), true, true, proplist);
            spawnproptolistrdr("hei_v_ilev_bk_gate_pris", new Vector3(235.1817f, 222.6792f, 105.33670f), new Vector3(0f, 0f, 159.912701f), true, true, proplist);
            g2 = temproprdr;
            // The flag is cleared before the loop. The loop then hides every depolist prop that
            // still exists and removes its collision, so those props stay in place while being
            // invisible and not solid.
            isdepolist = false;
            foreach (Prop item in depolist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, item))
                {
                    item.IsVisible = false;
                    item.HasCollision = false;
                }
            }
        }
        /// <summary>
        /// Runs only while slp is true and clears it at once, so later calls do nothing until
        /// something sets slp again. tohostages takes the current game time in milliseconds as a
        /// timestamp, and ptrolly is reset to -1.
        /// </summary>
        private void stafflobbypeds()
        {
            if (slp)
            {
                tohostages = Game.GameTime;
                ptrolly = -1;
                slp = false;
                // Spawns one ped of model a_f_y_business_02 at a fixed point with heading 25.28.
                // The ped is unarmed.
                spawnpedtolist("a_f_y_business_02", new Vector3(-1652.89f, 478.25f, 118.36f), 25.280f, true, false, WeaponHash.Unarmed, false);
            }
        }
    }
}
