/*
 * Prepares one bank raid scene in a single long call on the script's thread. It asks the game to
 * stream animation dictionaries and map sections, lays out a vault room of gates, crates, pillars
 * and cabinets at fixed world coordinates, and then waits for the last prop to exist. It then
 * records an exit point pair for the branch chosen by ent. On the first call of a raid it clears
 * and refills the run's shared state, spawns the guard, teller, key props and optional bystanders,
 * and puts camera blips on the map. Loot stacks, the vault door and the three gates are placed on
 * every call, guided by flags the first call reset, and the method ends by detaching the props in
 * proplist and starting a fresh heist. The code reads temproprdr, tped, objblip and tmh right
 * after each helper call as that call's latest result, so every such read has to stay next to the
 * call before it.
 */
using System;
using GTA;
using GTA.Native;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        /// <summary>
        /// Builds the whole scene for one raid: streams map sections and animation dictionaries,
        /// places props, picks the exit for the chosen branch, and on the first call of a raid
        /// (initb false) resets its state and spawns guards, teller, keys and bystanders. Branches
        /// for ent are 0 to 5; any other value leaves outpos, backpos, outhed1, outhed2 and
        /// whichbank as they were.
        /// </summary>
        private void spawnbank(int ent)
        {
            // These calls only ask the game to stream each animation dictionary; nothing in this
            // method waits for any of them to finish loading.
            Function.Call(Hash.REQUEST_ANIM_DICT, "mp_facial");
            // The four lockbox drill dictionaries differ only in their lockbox number, 01 to 04,
            // and each is requested separately.
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_02@lockbox_01@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_02@lockbox_02@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_02@lockbox_03@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim_heist@hs3f@ig10_lockbox_drill@pattern_02@lockbox_04@male@");
            // REQUEST_IPL adds a named map section to the world. Most sections below are requested
            // as a pair, the plain name and the same name ending in _lod, and both halves of each
            // pair are asked for.
            Function.Call(Hash.REQUEST_IPL, "plg_01");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@heists@ornate_bank@hack");
            // cashnuts is cleared here and cleared again after the exit data is set, so it reads
            // false whichever branch ent selects.
            cashnuts = false;
            Function.Call(Hash.REQUEST_IPL, "prologue01");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig1_table_grab@gold@male@");
            Function.Call(Hash.REQUEST_IPL, "prologue01_lod");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig1_table_grab@cash@male@");
            Function.Call(Hash.REQUEST_IPL, "prologue01c");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@heists@ornate_bank@grab_cash");
            Function.Call(Hash.REQUEST_IPL, "prologue01c_lod");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@player@freemode@tun_prep_grab_midd_ig3@male@");
            Function.Call(Hash.REQUEST_IPL, "prologue01d");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig13_jailor_key_turn@male@");
            Function.Call(Hash.REQUEST_IPL, "prologue01d_lod");
            // Applies a timecycle modifier, which changes the lighting and colour grading of the
            // scene until it is cleared or replaced.
            Function.Call(Hash.SET_TIMECYCLE_MODIFIER, "int_Hospital_BlueB");
            Function.Call(Hash.REQUEST_IPL, "prologue01f");
            Function.Call(Hash.REQUEST_IPL, "prologue01f_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue01g");
            Function.Call(Hash.REQUEST_IPL, "prologue01h");
            Function.Call(Hash.REQUEST_IPL, "prologue01h_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue01i");
            Function.Call(Hash.REQUEST_IPL, "prologue01i_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue01j");
            Function.Call(Hash.REQUEST_IPL, "prologue01j_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue01k");
            Function.Call(Hash.REQUEST_IPL, "prologue01k_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue01z");
            Function.Call(Hash.REQUEST_IPL, "prologue01z_lod");
            Function.Call(Hash.REQUEST_IPL, "plg_02");
            Function.Call(Hash.REQUEST_IPL, "prologue02");
            Function.Call(Hash.REQUEST_IPL, "prologue02_lod");
            Function.Call(Hash.REQUEST_IPL, "plg_03");
            Function.Call(Hash.REQUEST_IPL, "prologue03");
            Function.Call(Hash.REQUEST_IPL, "prologue03_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue03b");
            Function.Call(Hash.REQUEST_IPL, "prologue03b_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue03_grv_dug");
            Function.Call(Hash.REQUEST_IPL, "prologue03_grv_dug_lod");
            // prologue03b is requested a second time here; a map section that is already requested
            // stays loaded, so the repeat changes nothing.
            Function.Call(Hash.REQUEST_IPL, "prologue03b");
            Function.Call(Hash.REQUEST_IPL, "prologue0_grv_torch");
            Function.Call(Hash.REQUEST_IPL, "plg_04");
            Function.Call(Hash.REQUEST_IPL, "prologue04");
            Function.Call(Hash.REQUEST_IPL, "prologue04_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue04b");
            Function.Call(Hash.REQUEST_IPL, "prologue04b_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue04_cover");
            Function.Call(Hash.REQUEST_IPL, "des_potree_end");
            Function.Call(Hash.REQUEST_IPL, "des_potree_start");
            Function.Call(Hash.REQUEST_IPL, "des_potree_start_lod");
            Function.Call(Hash.REQUEST_IPL, "plg_05");
            Function.Call(Hash.REQUEST_IPL, "prologue05");
            Function.Call(Hash.REQUEST_IPL, "prologue05_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue05b");
            Function.Call(Hash.REQUEST_IPL, "prologue05b_lod");
            Function.Call(Hash.REQUEST_IPL, "plg_06");
            Function.Call(Hash.REQUEST_IPL, "prologue06");
            Function.Call(Hash.REQUEST_IPL, "prologue06_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue06b");
            Function.Call(Hash.REQUEST_IPL, "prologue06b_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue06_int");
            Function.Call(Hash.REQUEST_IPL, "prologue06_int_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue06_pannel");
            Function.Call(Hash.REQUEST_IPL, "prologue06_pannel_lod");
            Function.Call(Hash.REQUEST_IPL, "prologue_m2_door");
            Function.Call(Hash.REQUEST_IPL, "prologue_m2_door_lod");
            Function.Call(Hash.REQUEST_IPL, "plg_occl_00");
            Function.Call(Hash.REQUEST_IPL, "prologue_occl");
            Function.Call(Hash.REQUEST_IPL, "plg_rd");
            Function.Call(Hash.REQUEST_IPL, "prologuerd");
            Function.Call(Hash.REQUEST_IPL, "prologuerdb");
            Function.Call(Hash.REQUEST_IPL, "prologuerd_lod");
            // Switches the minimap into its prologue mode, alongside the prologue map sections
            // requested above.
            Function.Call(Hash.SET_MINIMAP_IN_PROLOGUE, true);
            // The security panel is the first prop placed. Its handle is copied from temproprdr
            // into termp at once, because every later spawn overwrites temproprdr. The Vault
            // Terminal blip further down sits at the same x and y as this panel and 0.33 higher
            // (84.0061 against 83.6761).
            spawnproptolistrdr("ba_prop_battle_secpanel", new GTA.Math.Vector3(5296.7173f, -5190.832f, 83.6761f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            termp = temproprdr;
            // Three station gates share the line y -5178.648 at x 5312.399, 5315.1016 and
            // 5317.2183, and the third is turned 180 degrees.
            spawnproptolistrdr("m24_1_prop_m24_1_carrier_station_gate", new GTA.Math.Vector3(5315.1016f, -5178.648f, 82.5299f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            spawnproptolistrdr("m24_1_prop_m24_1_carrier_station_gate", new GTA.Math.Vector3(5312.399f, -5178.648f, 82.5299f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            spawnproptolistrdr("m24_1_prop_m24_1_carrier_station_gate", new GTA.Math.Vector3(5317.2183f, -5178.648f, 82.5299f), new GTA.Math.Vector3(0f, 0f, 180f), true, true, proplist);
            spawnproptolistrdr("prop_box_wood03a", new GTA.Math.Vector3(5318.531f, -5175.025f, 82.3258f), new GTA.Math.Vector3(0f, 0f, -1f), true, true, proplist);
            spawnproptolistrdr("prop_box_wood03a", new GTA.Math.Vector3(5309.531f, -5175.825f, 82.3258f), new GTA.Math.Vector3(0f, 0f, 100.9997f), true, true, proplist);
            // Five pillars near 5316, -5211, most turned -90 degrees and one turned about -32
            // degrees.
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new GTA.Math.Vector3(5315.1104f, -5210.092f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new GTA.Math.Vector3(5316.6655f, -5210.941f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -31.9997f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new GTA.Math.Vector3(5317.266f, -5212.443f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new GTA.Math.Vector3(5317.266f, -5213.643f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new GTA.Math.Vector3(5316.1104f, -5210.092f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            // Pauses this script for 500 ms while the game keeps running frames, before the
            // cabinet layout begins.
            Script.Wait(500);
            deleteswitch = 0;
            // Cabinet groups follow one pattern. A free cabinet is spawned into proplist and
            // becomes rootprop, and spawnattatchedprop then places more cabinets at offsets from
            // it. An offset of (2, 0, 0) puts a cabinet 2 units along the root's own x axis, so
            // offsets 2 and 4 continue the root in a straight row whatever the root's heading. The
            // entry at (4.6, -0.4) turned -90 degrees closes that row with a crosswise cabinet.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.315f, -5195.634f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -180f), true, true, proplist);
            // rootprop must be assigned before the attachments that use it, and it keeps this
            // value until the next assignment.
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(4f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(4.6f, -0.4f, 0f), new GTA.Math.Vector3(0f, 0f, -90f), rootprop);
            // The second root is turned 90 degrees. Its (4, 0, 2.8) attachment lifts that cabinet
            // 2.8 units above the root's base.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.3145f, -5193.234f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(4f, 0f, 2.8f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            // This cabinet is rolled 180 degrees and set at z 87.5186, 5 units above the floor
            // level of 82.5186. Neither this spawn nor the vault frame after it updates rootprop.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5296.8027f, -5189.157f, 87.5186f), new GTA.Math.Vector3(0f, -180f, -90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_vault_d_frame_01a", new GTA.Math.Vector3(5296.775f, -5189.18f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            // rootprop still holds the cabinet placed at 5297.3145, -5193.234, so these four
            // attach to it. Its (2, 0, 0) offset matches one already used on this root, which puts
            // a second cabinet at the same spot.
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(8f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(10f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(10.4f, -0.9f, 0f), new GTA.Math.Vector3(0f, 0f, -90f), rootprop);
            // Third root. Its (3.1, -0.5) cabinet is turned -29 degrees, and the (-2, 0, 0)
            // cabinet extends the row on the opposite side of the root.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5300.2144f, -5182.435f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(3.1f, -0.5f, 0f), new GTA.Math.Vector3(0f, 0f, -29f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(-2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            // Fourth root, turned -90 degrees, with cabinets attached on both sides at offsets
            // -1.9 and 3.9 along its x axis.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5298.2134f, -5187.235f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(-1.9f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(3.9f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            // Single cabinets with no attachments, all at the floor level z 82.5186, filling the
            // room between the rooted rows.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5299.814f, -5191.735f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5301.814f, -5191.406f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 20f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.802f, -5190.726f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.802f, -5187.654f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5299.802f, -5184.854f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5301.802f, -5184.854f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.4023f, -5186.355f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.8027f, -5187.256f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5304.303f, -5188.856f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5304.303f, -5190.856f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5303.544f, -5191.106f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            // From here most of the layout repeats at z 85.0186, 2.5 units above the floor level
            // of 82.5186, to form a second tier. The root at 5297.3145, -5193.234 is the exception
            // and is placed again at floor level. Each root again becomes rootprop for the
            // attachments right after it.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.315f, -5195.634f, 85.0186f), new GTA.Math.Vector3(0f, 0f, -180f), true, true, proplist);
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(4f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(4.6f, -0.4f, 0f), new GTA.Math.Vector3(0f, 0f, -90f), rootprop);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.3145f, -5193.234f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(8f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(10f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(10.4f, -0.9f, 0f), new GTA.Math.Vector3(0f, 0f, -90f), rootprop);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5300.2144f, -5182.435f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(3.1f, -0.5f, 0f), new GTA.Math.Vector3(0f, 0f, -29f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(-2f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5298.2134f, -5187.235f, 85.0186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(-1.9f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(3.9f, 0f, 0f), new GTA.Math.Vector3(0f, 0f, 0f), rootprop);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5299.814f, -5191.735f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5301.814f, -5191.406f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 20f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.802f, -5190.726f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.802f, -5187.654f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5299.802f, -5184.854f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5301.802f, -5184.854f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.4023f, -5186.355f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.8027f, -5187.256f, 85.0186f), new GTA.Math.Vector3(0f, 0f, -180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5304.303f, -5188.856f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5304.303f, -5190.856f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5303.544f, -5191.106f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 0f), true, true, proplist);
            isnz = false;
            // A column of upper-tier cabinets along x 5297.3145, spaced every 2 units of y from
            // -5193.233 to -5183.233. The one at -5187.233 is also placed at floor level by the
            // spawn right after these five.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.3145f, -5193.233f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.3145f, -5191.233f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.3145f, -5185.233f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.3145f, -5183.233f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.3145f, -5187.233f, 85.0186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5297.3145f, -5187.233f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            // The side loot stack placed near the end uses almost the same x and y as this trolley
            // and sits exactly 1 unit above it, at z 83.4288 against 82.4288.
            spawnproptolistrdr("ch_prop_ch_service_trolley_01a", new GTA.Math.Vector3(5317.5674f, -5208.078f, 82.4288f), new GTA.Math.Vector3(0f, 0f, 134.8909f), true, true, proplist);
            // This vault frame has the same model, position and rotation as the one spawned
            // earlier in the layout.
            spawnproptolistrdr("ch_prop_ch_vault_d_frame_01a", new GTA.Math.Vector3(5296.775f, -5189.18f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            // Two cabinet models are placed at the same position and rotation.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_01j", new GTA.Math.Vector3(5301.7124f, -5189.64f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5301.7124f, -5189.64f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.308f, -5188.85f, 84.949f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.308f, -5190.85f, 84.949f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5302.308f, -5191.631f, 82.449f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5301.002f, -5188.098f, 82.449f), new GTA.Math.Vector3(0f, 0f, 156.9993f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5299.813f, -5187.597f, 82.449f), new GTA.Math.Vector3(0f, 0f, 156.9993f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5301.002f, -5188.098f, 84.649f), new GTA.Math.Vector3(0f, 0f, 156.9993f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5299.813f, -5187.597f, 84.649f), new GTA.Math.Vector3(0f, 0f, 156.9993f), true, true, proplist);
            spawnproptolistrdr("m23_1_prop_m31_facilitydoor_01a", new GTA.Math.Vector3(5298.957f, -5191.417f, 82.417f), new GTA.Math.Vector3(90f, 90f, 90f), true, true, proplist);
            spawnproptolistrdr("m23_1_prop_m31_shutter_01a", new GTA.Math.Vector3(5318.562f, -5185.067f, 82.5348f), new GTA.Math.Vector3(0f, 0f, 180f), true, true, proplist);
            // On the first call of a raid, a ch_prop_ch_sec_cabinet_01e is also placed at exactly
            // this position and rotation. It goes into proplist2 and is kept as depobocprop2.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5318.767f, -5206.231f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -37.9767f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5317.666f, -5204.93f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5320.188f, -5207.757f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5320.178f, -5207.757f, 82.5186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5317.666f, -5204.93f, 84.7186f), new GTA.Math.Vector3(0f, 0f, -180f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5320.188f, -5207.757f, 84.7186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5320.178f, -5207.757f, 84.7186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5320.178f, -5208.756f, 84.7186f), new GTA.Math.Vector3(0f, 0f, 90f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new GTA.Math.Vector3(5319.1357f, -5205.75f, 84.9186f), new GTA.Math.Vector3(0f, 0f, 142.0233f), true, true, proplist);
            // This waits, giving the game its frames, until the final spawn exists so that the
            // props are in place before the exit data and loot below are set up.
            while (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, temproprdr))
            {
                // Each pass yields 50 ms to the game. If the last prop never comes to exist, the
                // loop keeps waiting and the method does not return.
                Script.Wait(50);
            }
            // A further 10 ms pause once the prop exists.
            Script.Wait(10);
            // For each branch outpos and outhed1 are one point with its heading and backpos and
            // outhed2 are a second one; whichbank records the branch number for later checks.
            if (ent == 0)
            {
                // Branch 0, for example, sets outpos to (-405.39, 6150.61) facing 231.69 and
                // backpos to (-428.19, 6162.12) facing 43.62. Each branch writes all five fields,
                // in varying order, so for ent 0 to 5 the values left afterwards depend only on
                // ent.
                outpos = new GTA.Math.Vector3(-405.39f, 6150.61f, 31.68f);
                backpos  = new GTA.Math.Vector3(-428.19f, 6162.12f, 31.68f);
                outhed1  = 231.69f;
                outhed2  = 43.62f;
                whichbank = 0;
            }
            if (ent == 1)
            {
                outpos   = new GTA.Math.Vector3(-1570.72f, -481.76f, 35.82f);
                backpos  = new GTA.Math.Vector3(-1557.77f, -470.13f, 35.82f);
                outhed1  = 179f;
                outhed2  = 276.45f;
                whichbank = 1;
            }
            if (ent == 2)
            {
                outpos   = new GTA.Math.Vector3(386.84f, -988.51f, 29.42f);
                outhed1  = 267.4f;
                outhed2  = 85.14f;
                backpos  = new GTA.Math.Vector3(350.32f, -995.1f, 29.42f);
                whichbank = 2;
            }
            if (ent == 3)
            {
                backpos  = new GTA.Math.Vector3(370.21f, -771.76f, 29.28f);
                outhed2  = 359.91f;
                outpos   = new GTA.Math.Vector3(393.44f, -782.41f, 29.29f);
                outhed1  = 268.97f;
                whichbank = 3;
            }
            if (ent == 4)
            {
                backpos  = new GTA.Math.Vector3(860.1f, -2273.51f, 30.55f);
                outhed2  = 83.78f;
                // In this branch the two points sit at different heights, 32.46 for outpos and
                // 30.55 for backpos. In every other branch the two z values agree to within 0.03.
                outpos   = new GTA.Math.Vector3(882.12f, -2257.8f, 32.46f);
                outhed1  = 356.48f;
                whichbank = 4;
            }
            if (ent == 5)
            {
                outpos   = new GTA.Math.Vector3(1683.04f, 4855.31f, 42.06f);
                outhed1  = 97.77f;
                backpos  = new GTA.Math.Vector3(1701.61f, 4856.76f, 42.03f);
                outhed2  = 277.79f;
                whichbank = 5;
            }

            cashnuts = false;
            // initb is false only before setup for a raid. It is set to true partway through this
            // block, so the resets and spawns here run once, and the block runs again only after
            // initb has been set back to false.
            if (!initb)
            {
                // The index lists are cleared and then refilled with zeros, so each starts the
                // raid at a fixed length whatever it held before. dindexlist gets four entries,
                // and lindexlist, lindexphaselist and lindexphaselist2 get three each.
                dindexlist.Clear();
                da       = true;
                depo1done = false;
                dindexlist.Add(0);
                inc = false;
                dindexlist.Add(0);
                dindexlist.Add(0);
                dindexlist.Add(0);
                copsin = false;
                // This cabinet and the two key props go into proplist2 rather than proplist, so
                // the detach loop at the end of this method does not reach them.
                spawnproptolistrdr("ch_prop_ch_sec_cabinet_01e", new GTA.Math.Vector3(5318.767f, -5206.231f, 82.5186f), new GTA.Math.Vector3(0f, 0f, -37.9767f), true, true, proplist2);
                depobocprop2 = temproprdr;
                // key2 and key1 keep the two key props, one near 5303, -5175 and one near 5313,
                // -5208. haskeys is reset further down in this block.
                spawnproptolistrdr("bkr_prop_jailer_keys_01a", new GTA.Math.Vector3(5302.9697f, -5174.625f, 83.3091f), new GTA.Math.Vector3(0f, 0f, -36.0839f), true, true, proplist2);
                key2 = temproprdr;
                spawnproptolistrdr("bkr_prop_jailer_keys_01a", new GTA.Math.Vector3(5313.0347f, -5208.286f, 83.3091f), new GTA.Math.Vector3(0f, 0f, -144.8719f), true, true, proplist2);
                key1 = temproprdr;
                // The guard is spawned armed with a pistol. Its handle is copied from tped into
                // ofped before the next spawn replaces tped.
                spawnpedtolist("s_m_m_security_01", new GTA.Math.Vector3(5301.5f, -5175.62f, 83.52f), 355f, false, true, WeaponHash.Pistol, true);
                ofped = tped;
                // randomizemodeltype runs before each non-guard spawn, and the model name it
                // leaves in tmh goes straight to spawnpedtolist. The teller call passes true,
                // while every bystander call passes false.
                randomizemodeltype(true);
                spawnpedtolist(tmh, new GTA.Math.Vector3(5313.75f, -5207.29f, 83.52f), 179f, false, false, WeaponHash.Unarmed, false);
                // blockflee runs while tped is still the teller, and tellerped is copied from tped
                // afterwards.
                blockflee();
                tellerped = tped;
                lindexphaselist2.Clear();
                cowering = false;
                tellopening = false;
                lindexphaselist.Clear();
                istime   = 0;
                haskeys  = false;
                lindexlist.Clear();
                dualanim = true;
                use2     = false;
                lindexphaselist2.Add(0);
                lindexphaselist2.Add(0);
                // b1l, b2l and sidelooted are cleared here, so the back stacks and the side stack
                // are all spawned later in this same call.
                b1l  = false;
                b2l  = false;
                sidelooted = false;
                alerted    = false;
                lindexphaselist2.Add(0);
                // All nine camera flags are set to true in this block, so on this call every
                // camera blip below is created unless discams is set.
                cam9      = true;
                lindexphaselist.Add(0);
                wept      = 0;
                camtime   = 0;
                v1l       = false;
                v2l       = false;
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
                // The take counters all start the raid at 0.
                totaltake  = 0;
                take100int = 0;
                takeint    = 0;
                millinttake = 0;
                vlooted    = false;
                vdoorop    = false;
                cmod       = "s_m_y_cop_01";
                vlspawned  = false;
                // Each gate has a shot counter reset to 0 and a flag, g1f, g2f or g3f, reset to
                // true. The flags are passed to the gate spawns near the end, in the argument
                // position where every other spawn here passes true.
                gateshotcount = 0;
                g1f = true;
                gateshotcount2 = 0;
                g2f = true;
                gateshotcount3 = 0;
                g3f = true;
                gun = WeaponHash.Pistol;
                // initb is set before the settings are read and the bystanders spawned, so the
                // rest of this block still runs on this call but not on later ones.
                initb = true;
                // timepeds records the game time in milliseconds at the moment of setup.
                timepeds = Game.GameTime;
                // The three side settings are checked in order, and a later match overwrites an
                // earlier one. Side Random therefore wins over both fixed settings, and Always
                // Gold wins over Always Cash. Each check is an exact, case-sensitive match against
                // "True", and if none matches, sidemodel keeps its existing value.
                if (MyIni.Read("Side Allways Cash", "Settings") == "True")
                {
                    sidemodel = "h4_prop_h4_cash_stack_01a";
                }
                if (MyIni.Read("Side Allways Gold", "Settings") == "True")
                {
                    sidemodel = "h4_prop_h4_gold_stack_01a";
                }
                if (MyIni.Read("Side Random", "Settings") == "True")
                {
                    // For integers, GET_RANDOM_INT_IN_RANGE excludes its upper bound, so this
                    // returns 0 to 5. Values 0 to 4 choose cash, so cash comes up 5 times in 6 and
                    // gold 1 time in 6.
                    int rndSide = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 6);
                    if (rndSide < 5)
                    {
                        sidemodel = "h4_prop_h4_cash_stack_01a";
                    }
                    else
                    {
                        sidemodel = "h4_prop_h4_gold_stack_01a";
                    }
                }
                // The back settings follow the same order, where a later match overwrites an
                // earlier one and bmodel is left unchanged if none match.
                if (MyIni.Read("Back Allways Cash", "Settings") == "True")
                {
                    bmodel = "h4_prop_h4_cash_stack_01a";
                }
                if (MyIni.Read("Back Allways Gold", "Settings") == "True")
                {
                    bmodel = "h4_prop_h4_gold_stack_01a";
                }
                if (MyIni.Read("Back Random", "Settings") == "True")
                {
                    // This returns 0 to 7. Values 0 to 4 give cash and 5 to 7 give gold, so cash
                    // is picked 5 times in 8 and gold 3 times in 8. Both back stacks use this one
                    // bmodel, so they always match each other.
                    int rndBack = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 8);
                    if (rndBack < 5)
                    {
                        bmodel = "h4_prop_h4_cash_stack_01a";
                    }
                    else
                    {
                        bmodel = "h4_prop_h4_gold_stack_01a";
                    }
                }
                // Up to five bystanders can appear, each decided by its own roll. With this
                // setting off, none are spawned.
                if (MyIni.Read("Spawn Civilians", "Settings") == "True")
                {
                    // The roll returns 0 to 5 and only 3, 4 or 5 pass, so this bystander appears
                    // half of the time.
                    int civ1 = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 6);
                    if (civ1 > 2)
                    {
                        randomizemodeltype(false);
                        spawnpedtolist(tmh, new GTA.Math.Vector3(5314.14f, -5213.13f, 83.52f), 344f, true, false, WeaponHash.Unarmed, false);
                        // The phone task, with -1 as its duration, goes to the ped just spawned,
                        // reached through tped.
                        tped.Task.UseMobilePhone(-1);
                        blockflee();
                    }
                    int civ2 = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 6);
                    if (civ2 > 2)
                    {
                        randomizemodeltype(false);
                        spawnpedtolist(tmh, new GTA.Math.Vector3(5315.19f, -5211.86f, 83.52f), 108f, true, false, WeaponHash.Unarmed, false);
                        tped.Task.UseMobilePhone(-1);
                        blockflee();
                    }
                    // The roll returns 0 to 2 and only 2 passes, a one-in-three chance. civ3 is
                    // reused for a nested one-in-three roll, so the bystander at 5311.27, -5212.03
                    // appears only when this one does, one time in nine overall.
                    int civ3 = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 3);
                    if (civ3 > 1)
                    {
                        randomizemodeltype(false);
                        // This bystander gets no phone task. blockflee runs here only if the
                        // nested bystander is spawned, and by then tped is that nested ped.
                        spawnpedtolist(tmh, new GTA.Math.Vector3(5313.42f, -5210.51f, 83.52f), 0.72f, true, false, WeaponHash.Unarmed, false);
                        civ3 = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 3);
                        if (civ3 > 1)
                        {
                            randomizemodeltype(false);
                            spawnpedtolist(tmh, new GTA.Math.Vector3(5311.27f, -5212.03f, 83.52f), 338f, true, false, WeaponHash.Unarmed, false);
                            blockflee();
                        }
                    }
                    // civ3 is rolled again for a separate one-in-three bystander that does not
                    // depend on the two above.
                    civ3 = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 3);
                    if (civ3 > 1)
                    {
                        randomizemodeltype(false);
                        spawnpedtolist(tmh, new GTA.Math.Vector3(5315.952f, -5213.438f, 83.52f), 359f, true, false, WeaponHash.Unarmed, false);
                        tped.Task.UseMobilePhone(-1);
                        blockflee();
                    }
                }
                // With discams set, no camera blips are made at all. Otherwise each true flag
                // creates a blip, and its handle is copied from objblip into the matching cam1b to
                // cam9b field before the next spawnblip overwrites objblip. All nine cameras share
                // the height 85.6961.
                if (!discams)
                {
                    if (cam1)
                    {
                        spawnblip(new GTA.Math.Vector3(5315.504f, -5182.486f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam1b = objblip;
                    }
                    if (cam2)
                    {
                        spawnblip(new GTA.Math.Vector3(5292.9546f, -5178.317f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam2b = objblip;
                    }
                    if (cam3)
                    {
                        spawnblip(new GTA.Math.Vector3(5294.45f, -5188.74f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam3b = objblip;
                    }
                    if (cam4)
                    {
                        spawnblip(new GTA.Math.Vector3(5307.91f, -5198.1f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam4b = objblip;
                    }
                    if (cam5)
                    {
                        spawnblip(new GTA.Math.Vector3(5310.253f, -5199.993f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam5b = objblip;
                    }
                    if (cam6)
                    {
                        spawnblip(new GTA.Math.Vector3(5305.8315f, -5205.1924f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam6b = objblip;
                    }
                    if (cam7)
                    {
                        spawnblip(new GTA.Math.Vector3(5306.0835f, -5214.038f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam7b = objblip;
                    }
                    if (cam8)
                    {
                        spawnblip(new GTA.Math.Vector3(5305.9717f, -5208.982f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam8b = objblip;
                    }
                    if (cam9)
                    {
                        spawnblip(new GTA.Math.Vector3(5293.6294f, -5194.654f, 85.6961f), "Camera", 1, BlipColor.Red, true, false, true, objblips);
                        cam9b = objblip;
                    }
                }
            }
            // The loot, door and gate placement from here on runs on every call, not just the
            // first, so a later call recreates the side stack only while sidelooted is still
            // false.
            if (!sidelooted)
            {
                spawnproptolistrdr(sidemodel, new GTA.Math.Vector3(5317.67f, -5208.159f, 83.4288f), new GTA.Math.Vector3(0f, 0f, 135.4948f), true, true, proplist);
                sideloot = temproprdr;
                // The blip label depends on the exact model name. Only the cash stack gets the
                // Cash blip, and any other sidemodel gets the Gold one.
                if (sidemodel == "h4_prop_h4_cash_stack_01a")
                {
                    spawnblip(new GTA.Math.Vector3(5317.67f, -5208.159f, 83.4288f), "Cash", 272, BlipColor.Green, true, false, true, objblips);
                    sideb = objblip;
                }
                else
                {
                    spawnblip(new GTA.Math.Vector3(5317.67f, -5208.159f, 83.4288f), "Gold", 618, BlipColor.Yellow, true, false, true, objblips);
                    sideb = objblip;
                }
            }
            // Each back stack is recreated only while its own flag, b1l or b2l, is false. Its
            // handle goes to blp1 or blp2 and its blip to bl1b or bl2b, using the same
            // cash-or-gold test as the side stack.
            if (!b1l)
            {
                spawnproptolistrdr(bmodel, new GTA.Math.Vector3(5318.3433f, -5174.914f, 83.4733f), new GTA.Math.Vector3(0f, 0f, -91.2633f), true, true, proplist);
                blp1 = temproprdr;
                if (bmodel == "h4_prop_h4_cash_stack_01a")
                {
                    spawnblip(new GTA.Math.Vector3(5318.3433f, -5174.914f, 83.4733f), "Cash", 272, BlipColor.Green, true, false, true, objblips);
                    bl1b = objblip;
                }
                else
                {
                    spawnblip(new GTA.Math.Vector3(5318.3433f, -5174.914f, 83.4733f), "Gold", 618, BlipColor.Yellow, true, false, true, objblips);
                    bl1b = objblip;
                }
            }
            if (!b2l)
            {
                spawnproptolistrdr(bmodel, new GTA.Math.Vector3(5309.5474f, -5176.05f, 83.4733f), new GTA.Math.Vector3(0f, 0f, 11.4916f), true, true, proplist);
                blp2 = temproprdr;
                if (bmodel == "h4_prop_h4_cash_stack_01a")
                {
                    spawnblip(new GTA.Math.Vector3(5309.5474f, -5176.05f, 83.4733f), "Cash", 272, BlipColor.Green, true, false, true, objblips);
                    bl2b = objblip;
                }
                else
                {
                    spawnblip(new GTA.Math.Vector3(5309.5474f, -5176.05f, 83.4733f), "Gold", 618, BlipColor.Yellow, true, false, true, objblips);
                    bl2b = objblip;
                }
            }
            // An open vault door is placed at heading 118.7139 with no terminal blip. A closed
            // door uses heading -90 and gets the Vault Terminal blip, whose handle is kept in
            // termb.
            if (vdoorop)
            {
                spawnproptolistrdr("prop_ld_vault_door", new GTA.Math.Vector3(5296.5596f, -5188.358f, 82.57381f), new GTA.Math.Vector3(0f, 0f, 118.7139f), true, true, proplist);
                vdoor = temproprdr;
            }
            else
            {
                spawnblip(new GTA.Math.Vector3(5296.7173f, -5190.832f, 84.0061f), "Vault Terminal", 1, BlipColor.Green, false, false, true, objblips);
                termb = objblip;
                spawnproptolistrdr("prop_ld_vault_door", new GTA.Math.Vector3(5296.5596f, -5188.358f, 82.57381f), new GTA.Math.Vector3(0f, 0f, -90f), true, true, proplist);
                vdoor = temproprdr;
            }
            // The three gates take their fourth argument from g1f, g2f and g3f instead of a fixed
            // true, and their handles are kept in g1, g2 and g3.
            spawnproptolistrdr("v_ilev_bk_gate2", new GTA.Math.Vector3(5308.8403f, -5208.241f, 82.468506f), new GTA.Math.Vector3(0f, 0f, 0f), g1f, true, proplist);
            g1 = temproprdr;
            spawnproptolistrdr("v_ilev_bk_gate2", new GTA.Math.Vector3(5316.519f, -5205.743f, 82.468506f), new GTA.Math.Vector3(0f, 0f, -90f), g2f, true, proplist);
            g2 = temproprdr;
            spawnproptolistrdr("v_ilev_bk_gate2", new GTA.Math.Vector3(5315.888f, -5178.647f, 82.468506f), new GTA.Math.Vector3(0f, 0f, 0f), g3f, true, proplist);
            g3 = temproprdr;
            // This runs after every spawn above, so it covers the loot stacks, vault door and
            // gates as well as the layout. Entries whose entity no longer exists are skipped.
            foreach (Prop temporaryProp in proplist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, temporaryProp))
                {
                    temporaryProp.Detach();
                }
            }
            // When a heist is already running, hei is set back from lasthei; for a fresh start it
            // is set to 0 by the freshheist branch below, which runs after this one.
            if (heistactive)
            {
                hei = lasthei;
            }
            // freshheist is read here but not changed, so whether a later call repeats this start
            // block depends on how freshheist is set elsewhere.
            if (freshheist)
            {
                heistactive = true;
                hei = 0;
                // A one-second pause comes before the help text, which then stays on screen for
                // 11000 ms. tii is reset to 0 after it.
                Script.Wait(1000);
                UI.ShowHelpMessage("~r~Security cameras ~w~are active. Shoot them or eliminate the ~r~cameraman ~w~to avoid being spotted.", 11000);
                tii = 0;
            }
        }
    }
}
