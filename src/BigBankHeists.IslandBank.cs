/*
 * Helper routines for a bank heist script: they prepare peds, pick random ped models, start
 * looting and drilling scenes, move the player out of the bank interior, spawn the vault trolleys
 * and reset or escalate the heist. They do not return values; they work through fields of the
 * partial class such as tped, tveh, tmh, proplist, proplist2 and the alerted flag. The scene
 * starters only record a prop, a blip and an index and raise an active flag, and do no animation
 * themselves. alert sets alerted, and a later exit reads it to restore a four-star wanted level
 * and park a manned police car at the bank. clearall deletes every tracked ped, prop and blip and
 * empties the lists.
 */
using System;
using System.Collections.Generic;
using System.Media;
using GTA;
using GTA.Math;
using GTA.Native;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        /// <summary>
        /// Acts on the ped currently held in tped, so the caller must assign tped first. Flee
        /// attributes are cleared and combat attribute 17 is switched on, each set twice in the
        /// same way. Blocking non-temporary events then keeps the ped on its given task instead of
        /// reacting to its surroundings.
        /// </summary>
        private void blockflee()
        {
            Function.Call(Hash.SET_PED_FLEE_ATTRIBUTES, tped, 0, 0);
            Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, tped, 17, 1);
            Function.Call(Hash.SET_PED_FLEE_ATTRIBUTES, tped, 0, 0);
            Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, tped, 17, 1);
            Function.Call(Hash.SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, tped, true);
        }

        /// <summary>
        /// The result goes into tmh, not a return value, so callers read tmh afterwards. With
        /// teller true every branch gives the same business model, whatever the roll. With teller
        /// false one roll picks a civilian model; for example, a roll of 4 sets tmh to
        /// "a_m_m_indian_01".
        /// </summary>
        private void randomizemodeltype(bool teller)
        {
            if (teller)
            {
                switch (Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 3))
                {
                    case 0:
                        tmh = "a_m_y_business_02";
                        break;
                    case 1:
                        tmh = "a_m_y_business_02";
                        break;
                    case 2:
                        tmh = "a_m_y_business_02";
                        break;
                    case 3:
                        tmh = "a_m_y_business_02";
                        break;
                }
            }
            if (teller == false)
            {
                switch (Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 8))
                {
                    case 0:
                        tmh = "a_f_y_vinewood_01";
                        break;
                    case 1:
                        tmh = "a_f_y_vinewood_03";
                        break;
                    case 2:
                        tmh = "a_m_m_soucent_02";
                        break;
                    case 3:
                        tmh = "a_f_y_vinewood_04";
                        break;
                    case 4:
                        tmh = "a_m_m_indian_01";
                        break;
                    case 5:
                        tmh = "a_m_m_bevhills_01";
                        break;
                    case 6:
                        tmh = "a_m_m_bevhills_02";
                        break;
                    case 7:
                        tmh = "a_m_m_eastsa_02";
                        break;
                    case 8:
                        tmh = "a_m_y_genstreet_01";
                        break;
                }
            }
        }

        /// <summary>
        /// Records the trolley to be looted and starts the scene by state alone: the prop, its
        /// position, its blip, the content type string and the animation index go into fields. Then
        /// lootcam and trolleylooting1active are raised, backingass2 is cleared and tl1i starts at
        /// 20. For example, a call with type "Gold" and index 2 leaves vaultcontstring as "Gold"
        /// and lindexphasenum as 2.
        /// </summary>
        private void createtrollylootingscene(Prop loot, Blip blip, string type, int indexnumber)
        {
            loottpos = loot.Position;
            lindexphasenum = indexnumber;
            backingass2 = false;
            lootcam = true;
            vaultcontstring = type;
            vaultt1prop = loot;
            vaultt1blip = blip;
            lindexphasenum = indexnumber;
            trolleylooting1active = true;
            tl1i = 20;
        }

        /// <summary>
        /// Moves the player out of the interior and tidies up. e 0 uses outpos and outhed1, e 1
        /// uses backpos and outhed2, and any other value leaves the player where they stand. The
        /// screen fades out and the script waits 1000 ms before the move, so the player never sees
        /// the teleport. It fades back in after the cleanup.
        /// </summary>
        private void exit(int e)
        {
            fade(false, 1000);
            Wait(1000);
            // wnt is reset to -1 on every exit, whether or not a heist is running.
            wnt = -1;
            if (e == 0)
            {
                Game.Player.Character.Position = outpos;
                Game.Player.Character.Heading = outhed1;
            }

            if (e == 1)
            {
                Game.Player.Character.Position = backpos;
                Game.Player.Character.Heading = outhed2;
            }

            // During a heist, the current hei is kept in lasthei before it is reset, so the last
            // stage value stays available after leaving.
            if (heistactive)
            {
                lasthei = hei;
                hei = -1;
            }
            else
            {
                // Outside a heist only tii is reset, and hei keeps its value.
                tii = -1;
            }

            deleteswitch = -1;
            // Drops any timecycle screen filter, so the outside world is not drawn with an
            // interior look.
            Function.Call(Hash.CLEAR_TIMECYCLE_MODIFIER);
            // When unloadipls is set, these IPLs are unloaded so they do not stay in the world after
            // the player leaves.
            if (unloadipls)
            {
                Function.Call(Hash.REMOVE_IPL, "plg_01");
                Function.Call(Hash.REMOVE_IPL, "prologue01");
                Function.Call(Hash.REMOVE_IPL, "prologue01_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue01c");
                Function.Call(Hash.REMOVE_IPL, "prologue01c_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue01d");
                Function.Call(Hash.REMOVE_IPL, "prologue01d_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue01f");
                Function.Call(Hash.REMOVE_IPL, "prologue01f_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue01g");
                Function.Call(Hash.REMOVE_IPL, "prologue01h");
                Function.Call(Hash.REMOVE_IPL, "prologue01h_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue01i");
                Function.Call(Hash.REMOVE_IPL, "prologue01i_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue01j");
                Function.Call(Hash.REMOVE_IPL, "prologue01j_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue01k");
                Function.Call(Hash.REMOVE_IPL, "prologue01k_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue01z");
                Function.Call(Hash.REMOVE_IPL, "prologue01z_lod");
                Function.Call(Hash.REMOVE_IPL, "plg_02");
                Function.Call(Hash.REMOVE_IPL, "prologue02");
                Function.Call(Hash.REMOVE_IPL, "prologue02_lod");
                Function.Call(Hash.REMOVE_IPL, "plg_03");
                Function.Call(Hash.REMOVE_IPL, "prologue03");
                Function.Call(Hash.REMOVE_IPL, "prologue03_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue03b");
                Function.Call(Hash.REMOVE_IPL, "prologue03b_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue03_grv_dug");
                Function.Call(Hash.REMOVE_IPL, "prologue03_grv_dug_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue03b");
                Function.Call(Hash.REMOVE_IPL, "prologue0_grv_torch");
                Function.Call(Hash.REMOVE_IPL, "plg_04");
                Function.Call(Hash.REMOVE_IPL, "prologue04");
                Function.Call(Hash.REMOVE_IPL, "prologue04_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue04b");
                Function.Call(Hash.REMOVE_IPL, "prologue04b_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue04_cover");
                Function.Call(Hash.REMOVE_IPL, "des_potree_end");
                Function.Call(Hash.REMOVE_IPL, "des_potree_start");
                Function.Call(Hash.REMOVE_IPL, "des_potree_start_lod");
                Function.Call(Hash.REMOVE_IPL, "plg_05");
                Function.Call(Hash.REMOVE_IPL, "prologue05");
                Function.Call(Hash.REMOVE_IPL, "prologue05_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue05b");
                Function.Call(Hash.REMOVE_IPL, "prologue05b_lod");
                Function.Call(Hash.REMOVE_IPL, "plg_06");
                Function.Call(Hash.REMOVE_IPL, "prologue06");
                Function.Call(Hash.REMOVE_IPL, "prologue06_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue06b");
                Function.Call(Hash.REMOVE_IPL, "prologue06b_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue06_int");
                Function.Call(Hash.REMOVE_IPL, "prologue06_int_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue06_pannel");
                Function.Call(Hash.REMOVE_IPL, "prologue06_pannel_lod");
                Function.Call(Hash.REMOVE_IPL, "prologue_m2_door");
                Function.Call(Hash.REMOVE_IPL, "prologue_m2_door_lod");
                Function.Call(Hash.REMOVE_IPL, "plg_occl_00");
                Function.Call(Hash.REMOVE_IPL, "prologue_occl");
                Function.Call(Hash.REMOVE_IPL, "plg_rd");
                Function.Call(Hash.REMOVE_IPL, "prologuerd");
                Function.Call(Hash.REMOVE_IPL, "prologuerdb");
                Function.Call(Hash.REMOVE_IPL, "prologuerd_lod");
            }

            // Each prop is checked for existence before Delete, so entities the game has already
            // removed are skipped.
            foreach (Prop prop in proplist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, prop))
                {
                    prop.Delete();
                }
            }

            // Emptying the list lets the next entry start with no stale props. proplist2, which
            // holds the vault trolleys, is not touched here.
            proplist.Clear();
            // The loot stacks and the terminal went with those props, and spawnbank gives them new
            // blips on the way back in, so their old blips go too.
            removeblip(sideb);
            removeblip(bl1b);
            removeblip(bl2b);
            removeblip(termb);
            Function.Call((Hash)0x9133955F1A2DA957, false);
            Wait(1000);
            fade(true, 1000);
            // bhacktime takes the game time in milliseconds at the moment of exit, and mai2 is put
            // back to 1.
            bhacktime = Game.GameTime;
            mai2 = 1;
            // Only an alerted heist escalates on exit. The wanted level is set to 0, 20 ms pass,
            // then it is set to 4, so the player comes out with four stars.
            if (alerted)
            {
                Function.Call(Hash.TRIGGER_MUSIC_EVENT, "GR_SELL_HILL_CLIMB_DELIVER_2");
                Game.Player.WantedLevel = 0;
                Wait(20);
                Game.Player.WantedLevel = 4;
                // Each of the five checked spots is the same point where a police car is spawned
                // below. A tveh within 10 m of any of them is deleted, so the car parked at a bank
                // is replaced rather than doubled. For example, a tveh standing exactly at
                // -411.73, 6111.49 is 0 m away and is deleted.
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, tveh))
                {
                    if (tveh.Position.DistanceTo(new Vector3(-411.73f, 6111.49f, 31.41f)) < 10f)
                    {
                        tveh.Delete();
                    }

                    if (tveh.Position.DistanceTo(new Vector3(-1544.69f, -489.08f, 35.61f)) < 10f)
                    {
                        tveh.Delete();
                    }

                    if (tveh.Position.DistanceTo(new Vector3(401.19f, -794.63f, 29.14f)) < 10f)
                    {
                        tveh.Delete();
                    }

                    if (tveh.Position.DistanceTo(new Vector3(902.02f, -2242.06f, 30.35f)) < 10f)
                    {
                        tveh.Delete();
                    }

                    if (tveh.Position.DistanceTo(new Vector3(1665.62f, 4834.24f, 41.99f)) < 10f)
                    {
                        tveh.Delete();
                    }
                }

                // Runs when tveh was just deleted above or never existed, so at most one car is
                // parked per exit.
                if (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, tveh))
                {
                    // whichbank picks the parking spot: 0, 1, 3, 4 and 5 each have a position and
                    // heading, and 2 has none.
                    if (whichbank == 0)
                    {
                        // tveh is read straight after spawnvehicle, so the heading is applied to
                        // the car just spawned. Keep the two lines together.
                        spawnvehicle("police2", new Vector3(-411.73f, 6111.49f, 31.41f), new Vector3(0f, 0f, 0f), VehicleLockStatus.Locked);
                        tveh.Heading = 312.49f;
                    }

                    if (whichbank == 1)
                    {
                        spawnvehicle("police2", new Vector3(-1544.69f, -489.08f, 35.61f), new Vector3(0f, 0f, 0f), VehicleLockStatus.Locked);
                        tveh.Heading = 124.000f;
                    }

                    if (whichbank == 3)
                    {
                        spawnvehicle("police2", new Vector3(401.19f, -794.63f, 29.14f), new Vector3(0f, 0f, 0f), VehicleLockStatus.Locked);
                        tveh.Heading = 176.92f;
                    }

                    if (whichbank == 4)
                    {
                        spawnvehicle("police2", new Vector3(902.02f, -2242.06f, 30.35f), new Vector3(0f, 0f, 0f), VehicleLockStatus.Locked);
                        tveh.Heading = 84.25f;
                    }

                    if (whichbank == 5)
                    {
                        spawnvehicle("police2", new Vector3(1665.62f, 4834.24f, 41.99f), new Vector3(0f, 0f, 0f), VehicleLockStatus.Locked);
                        tveh.Heading = 356.000f;
                    }

                    // Bank 2 gets no cops. Each SetIntoVehicle reads tped right after its own
                    // spawnpedtolist call, so the two pairs must stay in this order to fill both
                    // the driver and the passenger seat.
                    if (whichbank != 2)
                    {
                        spawnpedtolist("s_m_y_cop_01", tveh.Position, 0f, false, true, WeaponHash.Pistol, true);
                        tped.SetIntoVehicle(tveh, VehicleSeat.Driver);
                        spawnpedtolist("s_m_y_cop_01", tveh.Position, 0f, false, true, WeaponHash.Pistol, true);
                        tped.SetIntoVehicle(tveh, VehicleSeat.Passenger);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the given music event and turns off wanted music, so the heist track is not
        /// replaced while the player is wanted.
        /// </summary>
        private void music(string song)
        {
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, song);
            Function.Call(Hash.SET_AUDIO_FLAG, "WantedMusicDisabled", true);
        }

        /// <summary>
        /// Records the deposit box to drill and starts the drilling state. The prop, blip, pattern
        /// and animation index are stored, drillingboxesactive is raised, and lootingdisabled and
        /// onlyonced are set. A rate of 0.0 holds the synchronized scene in timerindexanim2 still.
        /// The audio banks, the drill stream and the three pattern_03 lockbox animation
        /// dictionaries are only requested here. Such requests load in the background, so the
        /// assets may not be ready when this returns. second2, demoncoren and dbai start at 3, 0
        /// and 10.
        /// </summary>
        private void createdepositscene(Prop prop, Blip blip, string pattern, int animindexl)
        {
            depoblip = blip;
            dindexphasenum = animindexl;
            drillingboxesactive = true;
            depobocprop2 = prop;
            drillpatern = pattern;
            Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, timerindexanim2, 0.0f);
            second2 = 3;
            lootingdisabled = true;
            onlyonced = true;
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "DLC_MPHEIST\\HEIST_FLEECA_DRILL", false, -1);
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "DLC_MPHEIST\\HEIST_FLEECA_DRILL_2", false, -1);
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "dlc_heist3\\casino_heist_finale_general_01", 1);
            Function.Call(Hash.LOAD_STREAM, "DRILL_POWER_UP", "casino_heist_finale_general_01");
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "DLC_MPHEIST\\HEIST_FLEECA_DRILL", false, -1);
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "DLC_MPHEIST\\HEIST_FLEECA_DRILL", 1);
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "DLC_MPHEIST\\HEIST_FLEECA_DRILL", false, -1);
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "DLC_MPHEIST/HEIST_FLEECA_DRILL", 1);
            demoncoren = 0;
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_03@lockbox_01@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_03@lockbox_02@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_03@lockbox_03@male@");
            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "casino_heist_finale_general_01", 0, -1);
            dbai = 10;
        }

        /// <summary>
        /// Picks a content type for the two vault trolleys from the INI and spawns them. The
        /// settings are read in the order Cash, Gold, Diamonds, Random, and each true setting
        /// overwrites the last, so with several set the later one wins. If none is "True", vmodel,
        /// vmodel2 and the type strings keep whatever they held before.
        /// </summary>
        private void spawnvault()
        {
            vlspawned = true;
            if (MyIni.Read("Vault Allways Cash", "Settings") == "True")
            {
                vmodel = "ch_prop_ch_cash_trolly_01c";
                vmodel2 = "ch_prop_ch_cash_trolly_01c";
                vaultcontstring2 = "Cash";
                vaultcontstring3 = "Cash";
                ttype2 = "Cash";
                ttype3 = "Cash";
            }

            if (MyIni.Read("Vault Allways Gold", "Settings") == "True")
            {
                vmodel = "ch_prop_gold_trolly_01c";
                vmodel2 = "ch_prop_gold_trolly_01c";
                vaultcontstring3 = "Gold";
                vaultcontstring2 = "Gold";
                ttype3 = "Gold";
                ttype2 = "Gold";
            }

            if (MyIni.Read("Vault Allways Diamonds", "Settings") == "True")
            {
                vmodel = "ch_prop_diamond_trolly_01c";
                vmodel2 = "ch_prop_diamond_trolly_01c";
                vaultcontstring2 = "Diamonds";
                vaultcontstring3 = "Diamonds";
                ttype2 = "Diamonds";
                ttype3 = "Diamonds";
            }

            if (MyIni.Read("Vault Random", "Settings") == "True")
            {
                // Each trolley gets its own roll from 0 up to 10: below 5 gives Cash, 5 to 8 gives
                // Gold, and higher gives Diamonds. For example, rolls of 3 and 7 make the first
                // trolley Cash and the second Gold.
                int num = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (num < 5)
                {
                    vmodel = "ch_prop_ch_cash_trolly_01c";
                    vaultcontstring2 = "Cash";
                    ttype2 = "Cash";
                }

                if (num > 4 && num < 9)
                {
                    vmodel = "ch_prop_gold_trolly_01c";
                    vaultcontstring2 = "Gold";
                    ttype2 = "Gold";
                }

                if (num > 8)
                {
                    vmodel = "ch_prop_diamond_trolly_01c";
                    vaultcontstring2 = "Diamonds";
                    ttype2 = "Diamonds";
                }

                num = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (num < 5)
                {
                    vmodel2 = "ch_prop_ch_cash_trolly_01c";
                    vaultcontstring3 = "Cash";
                    ttype3 = "Cash";
                }

                if (num > 4 && num < 9)
                {
                    vmodel2 = "ch_prop_gold_trolly_01c";
                    vaultcontstring3 = "Gold";
                    ttype3 = "Gold";
                }

                if (num > 8)
                {
                    vmodel2 = "ch_prop_diamond_trolly_01c";
                    vaultcontstring3 = "Diamonds";
                    ttype3 = "Diamonds";
                }
            }

            // Both trolleys go into proplist2, so exit leaves them in place and only clearall
            // deletes them. vlp1 and vlp2 are taken from temproprdr right after each spawn call.
            spawnproptolistrdr(vmodel, new Vector3(5301.2676f, -5189.495f, 82.55239f), new Vector3(0f, 0f, 95.204f), true, true, proplist2);
            vlp1 = temproprdr;
            spawnproptolistrdr(vmodel2, new Vector3(5299.597f, -5190.545f, 82.55239f), new Vector3(0f, 0f, -13.3234f), true, true, proplist2);
            vlp2 = temproprdr;
            // Sprite and colour follow the content type: Cash uses 272 in green, Gold uses 618 in
            // yellow, and Diamonds uses 617 with colour 50. The blip is added to objblips2.
            if (vaultcontstring2 == "Cash")
            {
                spawnblip(vlp1.Position, vaultcontstring2, 272, BlipColor.Green, true, false, true, objblips2);
            }

            if (vaultcontstring2 == "Gold")
            {
                spawnblip(vlp1.Position, vaultcontstring2, 618, BlipColor.Yellow, true, false, true, objblips2);
            }

            if (vaultcontstring2 == "Diamonds")
            {
                spawnblip(vlp1.Position, vaultcontstring2, 617, (BlipColor)50, true, false, true, objblips2);
            }

            // vl1b is read from objblip straight after the matching spawnblip call, and vl2b is
            // read the same way below, so each trolley's blip handle stays paired with its spawn.
            vl1b = objblip;
            if (vaultcontstring3 == "Cash")
            {
                spawnblip(vlp2.Position, vaultcontstring3, 272, BlipColor.Green, true, false, true, objblips2);
            }

            if (vaultcontstring3 == "Gold")
            {
                spawnblip(vlp2.Position, vaultcontstring3, 618, BlipColor.Yellow, true, false, true, objblips2);
            }

            if (vaultcontstring3 == "Diamonds")
            {
                spawnblip(vlp2.Position, vaultcontstring3, 617, (BlipColor)50, true, false, true, objblips2);
            }

            vl2b = objblip;
        }

        /// <summary>
        /// Every hostage that still exists and is alive is told to cower. The -1 duration means the
        /// task has no time limit.
        /// </summary>
        private void cower()
        {
            foreach (Ped hostage in hostagepeds)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, hostage))
                {
                    if (hostage.IsAlive)
                    {
                        hostage.Task.Cower(-1);
                    }
                }
            }
        }

        /// <summary>
        /// Plays the alert track and disables wanted music, just as music does for a named event.
        /// </summary>
        private void playalertmusic()
        {
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "GR_SELL_HILL_CLIMB_START");
            Function.Call(Hash.SET_AUDIO_FLAG, "WantedMusicDisabled", true);
        }

        /// <summary>
        /// Ends the heist state and removes what the heist spawned. Flags and counters go back to
        /// their idle values first. Then each existing ped in interiorpeds, hostagepeds, pedlist
        /// and allies is deleted, each existing blip in objblips is removed, and each existing prop
        /// in proplist and proplist2 is deleted, each after an existence check. The lists are
        /// emptied afterwards, so the next heist starts with none of them.
        /// </summary>
        private void clearall()
        {
            heistactive = false;
            tii = -1;
            mai2 = 1;
            heistactive = false;
            hei = -1;
            // This undoes the audio flag set by music and playalertmusic, so normal wanted music
            // returns after the heist.
            Function.Call(Hash.SET_AUDIO_FLAG, "WantedMusicDisabled", false);
            wnt = -1;
            initb = false;
            foreach (Ped interiorped in interiorpeds)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, interiorped))
                {
                    interiorped.Delete();
                }
            }

            foreach (Ped hostage in hostagepeds)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, hostage))
                {
                    hostage.Delete();
                }
            }

            foreach (Ped ped in pedlist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ped))
                {
                    ped.Delete();
                }
            }

            foreach (Ped ally in allies)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ally))
                {
                    ally.Delete();
                }
            }

            foreach (Blip objblipitem in objblips)
            {
                if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, objblipitem))
                {
                    objblipitem.Remove();
                }
            }

            foreach (Prop propitem in proplist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, propitem))
                {
                    propitem.Delete();
                }
            }

            proplist.Clear();
            foreach (Prop proplist3 in proplist2)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, proplist3))
                {
                    proplist3.Delete();
                }
            }

            // depolist and objblips2 are only emptied here; their contents are not deleted or
            // removed in this method.
            depolist.Clear();
            allies.Clear();
            proplist2.Clear();
            // Stops the heist music event before the remaining lists are cleared.
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, "HEI4_FIN_STOP_MUSIC");
            interiorpeds.Clear();
            hostagepeds.Clear();
            pedlist.Clear();
            objblips.Clear();
            objblips2.Clear();
            proplist.Clear();
            proplist2.Clear();
        }

        /// <summary>
        /// Turns the robbery into an alerted heist. heistactive and alerted are raised and tii goes
        /// to 0. alerted is what later makes exit restore a four-star wanted level and park a
        /// police car.
        /// </summary>
        private void alert()
        {
            heistactive = true;
            alerted = true;
            tii = 0;
            tii = 0;
            UI.Notify("Bank alerted.");
            // ofped is sent to fight hated targets within a radius of 88889, and the alert music
            // follows.
            ofped.Task.FightAgainstHatedTargets(88889f);
            playalertmusic();
        }

        /// <summary>
        /// Marks the camera as alerted and stores the game time in camtime, so a delay can be
        /// measured from it. The help text stays on screen for 9000 ms.
        /// </summary>
        private void camalert()
        {
            UI.Notify("Camera alerted.");
            UI.ShowHelpMessage("There is a small delay on the CCTV footage. Eliminate the security guard before he notices you.", 9000);
            camalerted = true;
            camtime = Game.GameTime;
        }
    }
}
