/*
 * Builds and staffs a bank interior and decides what loot it holds, with per-tick helpers that
 * keep three allies armed, following the player and boarding the player's vehicle. Props come from
 * spawnproptolistrdr, which leaves the new prop in temproprdr; peds come from spawnpedtolist,
 * which leaves the new ped in tped; blips come from spawnblip, which leaves the new blip in
 * objblip. Each caller copies that shared field into its own field straight after the call, before
 * the next spawn replaces it. spawnstafflobby lays out the fixed fittings and clears vlspawned,
 * and spawnloot later fills the vault and sets vlspawned. The ally methods keep their state across
 * ticks in shared flags and Game.GameTime timestamps.
 */
using System.Drawing;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using System;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        /// <summary>
        /// Places the fixed fittings: a laptop, pillars, cabinets and the vault door. Props spawned
        /// with spawnattatchedprop are positioned by offsets from rootprop, so rootprop must be
        /// reassigned to the intended base prop just before each group. vlspawned is cleared here,
        /// and spawnloot sets it again once trolleys exist.
        /// </summary>
        private void spawnstafflobby()
        {
            spawnproptolistrdr("as_prop_as_laptop_01a", new Vector3(-1654.982f, 478.5563f, 118.3105f), new Vector3(0f, 0f, 12.7f), true, true, proplist);
            vlspawned = false;
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new Vector3(-1643.523f, 486.6242f, 117.3645f), new Vector3(0f, 0f, -38.2739f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new Vector3(-1653.934f, 483.7932f, 117.3645f), new Vector3(0f, 0f, 18.3251f), true, true, proplist);
            spawnproptolistrdr("ch_prop_ch_lobay_pillar", new Vector3(-1643.265f, 486.3009f, 112.9361f), new Vector3(0f, 0f, -37.147f), true, true, proplist);
            // rootprop is the third pillar, so the two attached pillars sit 1.7 and 3.4 units
            // along its local X axis and follow its -37.147 degree yaw.
            rootprop = temproprdr;
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-1.7f, 0f, 0f), new Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-3.4f, 0f, 0f), new Vector3(0f, 0f, 0f), rootprop);

            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", new Vector3(-1652.188f, 490.4713f, 117.3647f), new Vector3(0f, 0f, 53.0775f), true, true, proplist);
            rootprop = temproprdr;
            // The second cabinet spawns at exactly the first cabinet's position and rotation but
            // goes into proplist2. It is kept as depobocprop22 and carries the "Deposit Boxes"
            // blip.
            Vector3 pos4 = temproprdr.Position;
            Vector3 rot4 = temproprdr.Rotation;
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_01e", pos4, rot4, true, true, proplist2);
            depobocprop22 = temproprdr;
            spawnblip(depobocprop22.Position, "Deposit Boxes", 730, BlipColor.Green, true, false, true, objblips);
            objblip22 = objblip;
            // rootprop still points at the first cabinet, because the overlapping cabinet above
            // never replaced it. This copy is stacked 2.3 up and 0.7 along its Y axis, turned 180
            // degrees.
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(0f, 0.7f, 2.3f), new Vector3(0f, 0f, -180f), rootprop);
            spawnproptolistrdr("m25_2_prop_m52_vaultdoor", new Vector3(-1654.601f, 494.2771f, 112.8897f), new Vector3(0f, 0f, 142.7964f), true, true, proplist);
            vaultt1prop = temproprdr;
        }
        /// <summary>
        /// Returns a ped model name for a pool chosen by b: 0 is the mixed civilian pool and 1 is
        /// the business-dress pool. The name comes from a native random roll. Any b other than 0 or
        /// 1, including 3, reaches the final return and gives an empty string.
        /// </summary>
        private string rndm(int b)
        {
            switch (b)
            {

                case 0:
                    int rndpedtypecivs = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 16);
                    switch (rndpedtypecivs)
                    {
                        case 0:
                            return "a_f_y_bevhills_03";                        
                        case 1:
                            return "a_f_y_bevhills_01";                            
                        case 2:
                            return "a_f_o_soucent_02";                            
                        case 3:
                            return "a_f_o_salton_01";                            
                        case 4:
                            return "a_f_m_business_02";                            
                        case 5:
                            return "a_f_m_ktown_01";                            
                        case 6:
                            return "a_f_y_vinewood_02";                            
                        case 7:
                            return "a_m_o_ktown_01";                            
                        case 8:
                            return "a_m_m_polynesian_01";                           
                        case 9: 
                            return "a_f_y_tourist_02";
                        case 10: 
                            return "a_m_m_bevhills_02";
                        case 11: 
                            return "a_m_y_genstreet_02";
                        case 12: 
                            return "a_m_y_genstreet_01";
                        case 13: 
                            return "a_m_y_busicas_01";
                        case 14: 
                            return "a_m_y_eastsa_01";
                        case 15: 
                            return "a_m_y_stbla_02";
                        case 16: 
                            return "a_m_y_gencaspat_01"; 
                    }

                    break;
                case 1:
                    // Repeated names weight the pick. Of the listed cases 0 to 6,
                    // a_m_y_business_02 fills three cases and each female model fills two, so with
                    // a roll of 4 the result is a_f_y_business_04.
                    int rndpedtypebus = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 6);
                    switch (rndpedtypebus)
                    {

                        case 0:
                            return "a_m_y_business_02";
                        case 1:
                            return "a_m_y_business_02";
                        case 2:
                            return "a_m_y_business_02";
                        case 3:
                            return "a_f_y_business_04";
                        case 4:
                            return "a_f_y_business_04";
                        case 5:
                            return "a_f_y_business_02";
                        case 6:
                            return "a_f_y_business_02";
                    }

                    break;
                case 3:

                    break;

            }

            return "";
        }
        /// <summary>
        /// Returns a random delay in milliseconds between 1000 and 6000. 3000 fills three cases and
        /// 5000 fills two, so these come up more often than the others. The final return of 0 is
        /// only reached if the roll matches no case.
        /// </summary>
        private int settimer()
        {
            int randomtimer = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 8);
            switch (randomtimer)
            {

                case 0:
                    return (1000);                
                case 1:
                    return (2000);                
                case 2:
                    return (3000);                
                case 3:
                    return (3000);                
                case 4:
                    return (3000);                
                case 5:
                    return (4000);                
                case 6:
                    return (5000);                
                case 7:
                    return (5000);                
                case 8:
                    return (6000);                
            }
            return 0;
        }
        /// <summary>
        /// Returns the hostage ped at index t only if the game still has the entity and it is
        /// alive, otherwise null. Callers must null-check the result. t must be a valid index into
        /// hostagepeds, because the array is read before any existence test.
        /// </summary>
        private Ped aimhostage(int t)
        {
            if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, hostagepeds[t]))
            {
                if (hostagepeds[t].IsAlive)
                {
                    return hostagepeds[t];
                }
                
            }

            return null;
        }
        /// <summary>
        /// Chooses the contents of four vault trolleys and a side table stack, spawns them and
        /// gives each a blip. Each trolley slot n (vmodel, vmodel2, vmodel3, vmodel4) is paired
        /// with a label vaultcontstring and a ttype, numbered n+1. The INI checks run in order, so
        /// when several settings are "True" the later block overwrites the earlier one and Vault
        /// Random wins. When none is "True", the fields keep whatever values they already held.
        /// </summary>
        private void spawnloot()
        {
            sidelooted = false;
            vlspawned = true;

            if (MyIni.Read("Vault Allways Cash", "Settings") == "True")
            {
                vmodel = "ch_prop_ch_cash_trolly_01c"; vmodel2 = "ch_prop_ch_cash_trolly_01c"; vaultcontstring2 = "Cash"; vaultcontstring3 = "Cash"; ttype2 = "Cash"; ttype3 = "Cash"; vmodel3 = "ch_prop_ch_cash_trolly_01c"; vmodel4 = "ch_prop_ch_cash_trolly_01c"; vaultcontstring4 = "Cash"; vaultcontstring5 = "Cash"; ttype4 = "Cash"; ttype5 = "Cash";
            }
            if (MyIni.Read("Vault Allways Gold", "Settings") == "True")
            {
                vmodel = "ch_prop_gold_trolly_01c";
                vmodel2 = "ch_prop_gold_trolly_01c";
                vaultcontstring3 = "Gold";
                vaultcontstring2 = "Gold";
                ttype3 = "Gold";
                ttype2 = "Gold";
                vmodel3 = "ch_prop_gold_trolly_01c";
                vmodel4 = "ch_prop_gold_trolly_01c";
                vaultcontstring4 = "Gold";
                vaultcontstring5 = "Gold";
                ttype4 = "Gold";
                ttype5 = "Gold";
            }
            if (MyIni.Read("Vault Allways Diamonds", "Settings") == "True")
            {
                vmodel = "ch_prop_diamond_trolly_01c";
                vmodel2 = "ch_prop_diamond_trolly_01c";
                vaultcontstring2 = "Diamonds";
                vaultcontstring3 = "Diamonds";
                ttype2 = "Diamonds";
                ttype3 = "Diamonds";
                vmodel3 = "ch_prop_diamond_trolly_01c";
                vmodel4 = "ch_prop_diamond_trolly_01c";
                vaultcontstring4 = "Diamonds";
                vaultcontstring5 = "Diamonds";
                ttype4 = "Diamonds";
                ttype5 = "Diamonds";
            }
            if (MyIni.Read("Vault Random", "Settings") == "True")
            {
                // Each trolley gets its own roll from the 0 to 10 range: rolls under 5 give cash,
                // 5 to 8 give gold and above 8 give diamonds. For example, a roll of 6 fails the
                // first test, passes 5 to 8 and gives gold.
                int randomvaultv = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (randomvaultv < 5)
                {
                    vmodel = "ch_prop_ch_cash_trolly_01c";
                    vaultcontstring2 = "Cash";
                    ttype2 = "Cash";
                }
                if (randomvaultv > 4 && randomvaultv < 9)
                {
                    vmodel = "ch_prop_gold_trolly_01c";
                    vaultcontstring2 = "Gold";
                    ttype2 = "Gold";
                }
                if (randomvaultv > 8)
                {
                    vmodel = "ch_prop_diamond_trolly_01c";
                    vaultcontstring2 = "Diamonds";
                    ttype2 = "Diamonds";
                }
                randomvaultv = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (randomvaultv < 5)
                {
                    vmodel2 = "ch_prop_ch_cash_trolly_01c";
                    vaultcontstring3 = "Cash";
                    ttype3 = "Cash";
                }
                if (randomvaultv > 4 && randomvaultv < 9)
                {
                    vmodel2 = "ch_prop_gold_trolly_01c";
                    vaultcontstring3 = "Gold";
                    ttype3 = "Gold";
                }
                if (randomvaultv > 8)
                {
                    vmodel2 = "ch_prop_diamond_trolly_01c";
                    vaultcontstring3 = "Diamonds";
                    ttype3 = "Diamonds";
                }
                randomvaultv = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (randomvaultv < 5)
                {
                    vmodel3 = "ch_prop_ch_cash_trolly_01c";
                    vaultcontstring4 = "Cash";
                    ttype4 = "Cash";
                }
                if (randomvaultv > 4 && randomvaultv < 9)
                {
                    vmodel3 = "ch_prop_gold_trolly_01c";
                    vaultcontstring4 = "Gold";
                    ttype4 = "Gold";
                }
                if (randomvaultv > 8)
                {
                    vmodel3 = "ch_prop_diamond_trolly_01c";
                    vaultcontstring4 = "Diamonds";
                    ttype4 = "Diamonds";
                }
                randomvaultv = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (randomvaultv < 5)
                {
                    vmodel4 = "ch_prop_ch_cash_trolly_01c";
                    vaultcontstring5 = "Cash";
                    ttype5 = "Cash";
                }
                if (randomvaultv > 4 && randomvaultv < 9)
                {
                    vmodel4 = "ch_prop_gold_trolly_01c";
                    vaultcontstring5 = "Gold";
                    ttype5 = "Gold";
                }
                if (randomvaultv > 8)
                {
                    vmodel4 = "ch_prop_diamond_trolly_01c";
                    vaultcontstring5 = "Diamonds";
                    ttype5 = "Diamonds";
                }
            }
            // outpos is shared state, so it is saved here and restored once the fourth trolley has
            // been placed. Borrowing it as a scratch position therefore does not disturb other
            // users.
            Vector3 tposold = outpos;
            // The case picked sets both the fourth trolley's position and its heading
            // (cartheading). Case 1 uses the same point and heading as the first trolley below.
            int ggr = Function.Call<int>(GTA.Native.Hash.GET_RANDOM_INT_IN_RANGE, 0, 0);
            switch (ggr)
            {

                case 0:
                    outpos = new Vector3(-1654.806f, 500.0925f, 113.4108f);
                    cartheading = 175.0355f;
                    break;

                case 1:
                    outpos = new Vector3(-1649.699f, 502.2016f, 113.4108f);
                    cartheading = -165.2648f;
                    break;

            }

            // The trolleys go into proplist2 with temproprdr captured after each spawn. The first
            // three spots are fixed, and the fourth uses the outpos and cartheading chosen above.
            spawnproptolistrdr(vmodel, new Vector3(-1649.699f, 502.2016f, 112.97089f), new Vector3(0f, 0f, -165.2648f), true, true, proplist2);
            vlp1 = temproprdr;
            spawnproptolistrdr(vmodel2, new Vector3(-1644.87f, 498.618f, 112.97089f), new Vector3(0f, 0f, 98.8539f), true, true, proplist2);
            vlp2 = temproprdr; spawnproptolistrdr(vmodel3, new Vector3(-1645.767f, 493.2604f, 112.97089f), new Vector3(0f, 0f, 38.311f), true, true, proplist2);
            vlp3 = temproprdr; spawnproptolistrdr(vmodel4, new Vector3(outpos.X, outpos.Y, 112.97089f), new Vector3(0f, 0f, cartheading), true, true, proplist2);
            vlp4 = temproprdr;
            outpos = tposold;

            // Picks the blip sprite and colour from the label: 272 and green for cash, 618 and
            // yellow for gold, 617 and colour 50 for diamonds. vl1b, like vl2b through vl4b, then
            // takes objblip whatever the label was. If the label matched none of the three, no
            // blip spawns and the field is given the earlier objblip.
            if (vaultcontstring2 == "Cash") { spawnblip(vlp1.Position, vaultcontstring2, 272, BlipColor.Green, true, false, true, objblips2); }
            if (vaultcontstring2 == "Gold") { spawnblip(vlp1.Position, vaultcontstring2, 618, BlipColor.Yellow, true, false, true, objblips2); }
            if (vaultcontstring2 == "Diamonds") { spawnblip(vlp1.Position, vaultcontstring2, 617, (BlipColor)50, true, false, true, objblips2); }
            vl1b = objblip;
            if (vaultcontstring3 == "Cash") { spawnblip(vlp2.Position, vaultcontstring3, 272, BlipColor.Green, true, false, true, objblips2); }
            if (vaultcontstring3 == "Gold") { spawnblip(vlp2.Position, vaultcontstring3, 618, BlipColor.Yellow, true, false, true, objblips2); }
            if (vaultcontstring3 == "Diamonds") { spawnblip(vlp2.Position, vaultcontstring3, 617, (BlipColor)50, true, false, true, objblips2); }
            vl2b = objblip;
            if (vaultcontstring4 == "Cash") { spawnblip(vlp3.Position, vaultcontstring4, 272, BlipColor.Green, true, false, true, objblips2); }
            if (vaultcontstring4 == "Gold") { spawnblip(vlp3.Position, vaultcontstring4, 618, BlipColor.Yellow, true, false, true, objblips2); }
            if (vaultcontstring4 == "Diamonds") { spawnblip(vlp3.Position, vaultcontstring4, 617, (BlipColor)50, true, false, true, objblips2); }
            vl3b = objblip;
            if (vaultcontstring5 == "Cash") { spawnblip(vlp4.Position, vaultcontstring5, 272, BlipColor.Green, true, false, true, objblips2); }
            if (vaultcontstring5 == "Gold") { spawnblip(vlp4.Position, vaultcontstring5, 618, BlipColor.Yellow, true, false, true, objblips2); }
            if (vaultcontstring5 == "Diamonds") { spawnblip(vlp4.Position, vaultcontstring5, 617, (BlipColor)50, true, false, true, objblips2); }
            vl4b = objblip;

            // The service trolley becomes rootprop, so the side stack below can be spawned 1 unit
            // above it.
            spawnproptolistrdr("ch_prop_ch_service_trolley_01a", new Vector3(-1650.205f, 497.4248f, 112.846794f), new Vector3(0f, 0f, -36.1045f), true, true, proplist);
            rootprop = temproprdr;

            if (MyIni.Read("Table Allways Cash", "Settings") == "True") { sidemodel = "h4_prop_h4_cash_stack_01a"; }
            if (MyIni.Read("Table Allways Gold", "Settings") == "True") { sidemodel = "h4_prop_h4_gold_stack_01a"; }

            // A roll under 5 gives cash and anything else gives gold; a roll of 5 gives gold. As
            // with the vault, Table Random overrides the two fixed table settings when several are
            // "True".
            if (MyIni.Read("Table Random", "Settings") == "True")
            {
                int randvalue4 = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 6);
                if (randvalue4 < 5) { sidemodel = "h4_prop_h4_cash_stack_01a"; } else { sidemodel = "h4_prop_h4_gold_stack_01a"; }
            }

            // The stack is attached only to take up the trolley's position plus 1 unit of height.
            // Detaching it straight away leaves it as a free prop, which is stored as sideloot.
            spawnattatchedprop(sidemodel, new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, 0f), rootprop);
            temproprdr.Detach();
            sideloot = temproprdr;
            // Any sidemodel other than the cash stack, including one left from before, gets the
            // gold blip.
            if (sidemodel == "h4_prop_h4_cash_stack_01a")
            {
                spawnblip(sideloot.Position, "Cash", 272, BlipColor.Green, true, false, true, objblips);
                sideb = objblip;
            }
            else
            {
                spawnblip(sideloot.Position, "Gold", 618, BlipColor.Yellow, true, false, true, objblips);
                sideb = objblip;
            }


        }
        /// <summary>
        /// Fills the lobby with unarmed civilians from pool 0 and business peds from pool 1. The
        /// teller and the security guard use fixed models and are captured from tped right after
        /// their own spawn. The teller gets a green "Teller" blip and the guard, the only armed ped
        /// here, carries a pistol and gets a red blip.
        /// </summary>
        private void lobbypeds()
        {
            spawnpedtolist(rndm(0), new Vector3(252.12f, 220.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(251.35f, 220.87f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(251.35f, 219.87f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(252.12f, 219.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(242.14f, 222.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(246.14f, 222.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(245.14f, 221.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(247.14f, 220.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(243.14f, 224.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(241.14f, 224.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(240.14f, 222.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(0), new Vector3(242.14f, 222.11f, 106.29f), 339.18f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(1), new Vector3(252.71f, 223.07f, 106.29f), 142f, true, false, WeaponHash.Unarmed, false);

            spawnpedtolist("a_m_y_business_02", new Vector3(253.61f, 222.96f, 106.29f), 175f, true, false, WeaponHash.Unarmed, false);
            tellerped = tped;
            tellerped.AddBlip();
            tellerped.CurrentBlip.Color = BlipColor.Green;
            tellerped.CurrentBlip.Name = "Teller";
            spawnpedtolist(rndm(1), new Vector3(249.61f, 224.19f, 106.29f), 165f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(1), new Vector3(246.41f, 225.57f, 106.29f), 164f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(1), new Vector3(244.56f, 226.23f, 106.29f), 150f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist(rndm(1), new Vector3(241.54f, 227.68f, 106.29f), 154f, true, false, WeaponHash.Unarmed, false);
            spawnpedtolist("s_m_m_security_01", new Vector3(250.6f, 213.53f, 106.29f), 344.64f, false, true, WeaponHash.Pistol, false);
            copped = tped;
            copped.AddBlip();
            copped.CurrentBlip.Color = BlipColor.Red;
        }

        /// <summary>
        /// Runs each tick to keep allies on foot with the player. frr is set while the player is in
        /// a vehicle and is never cleared here, so once the player has driven anywhere this branch
        /// runs on every tick spent on foot. Within that branch, the tasks for ap, bp and cp are
        /// reissued at most every 500 ms, with rtt as the last run.
        /// </summary>
        private void allyfollownew()
        {
            if (Game.Player.Character.IsInVehicle())
            {
                frr = true;
            }
            else if (frr)
            {
                foreach (Ped pe in allies)
                {
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, pe))
                    {
                        if (pe.IsInVehicle())
                        {
                            pe.Task.LeaveVehicle();
                        }

                        // An ally closer than 2 units is told to run to where it already stands.
                        // This clears its current task so it stops pushing into the player.
                        if (pe.Position.DistanceTo(Game.Player.Character.Position) < 2)
                        {
                            pe.Task.RunTo(pe.Position);
                        }
                    }
                }

                if (Game.GameTime > rtt + 500)
                {
                    foreach (Ped acp in allies)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, acp))
                        {
                            // Only allies within 13 units of the player scan for threats. Any ped
                            // within 120 units of such an ally that is fighting the player is made
                            // hated by the allyrel relationship group, so the allies will engage
                            // it.
                            if (acp.Position.DistanceTo(Game.Player.Character.Position) < 13)
                            {
                                Ped[] peds = World.GetNearbyPeds(acp.Position, 120f);
                                foreach (Ped sacp in peds)
                                {
                                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, sacp))
                                    {
                                        if (sacp.IsInCombatAgainst(Game.Player.Character))
                                        {
                                            World.SetRelationshipBetweenGroups
                                                (Relationship.Hate, Game.GenerateHash(allyrel), sacp.RelationshipGroup);
                                        }
                                    }
                                }

                            }



                        }

                    }

                    rtt = Game.GameTime;
                    // ap, bp and cp are used without an existence check, so each enabled flag must
                    // only be true while its ped is valid.
                    if (ped1enabled) { ap.Task.RunTo(Game.Player.Character.Position); }
                    if (ped2enabled) { bp.Task.RunTo(Game.Player.Character.Position); }
                    if (ped3enabled) { cp.Task.RunTo(Game.Player.Character.Position); }
                }
            }
        }

        /// <summary>
        /// Runs each tick while the crew travels. Any enabled ally holding nothing is switched to
        /// its stored weapon, c1g through c3g. The dds and dds2 flags form a one-shot latch. When
        /// the player is in a vehicle and dds is set, the allies are ordered to board and vehtimer
        /// is stamped. Leaving the vehicle re-arms dds, but only if dds2 shows that a boarding
        /// actually happened.
        /// </summary>
        private void allyfollowveh()
        {
            if (ped1enabled)
            {
                if (ap.Weapons.Current.Hash == WeaponHash.Unarmed)
                {
                    ap.Weapons.Select(this.c1g);
                }
            }

            if (ped2enabled)
            {
                if (bp.Weapons.Current.Hash == WeaponHash.Unarmed)
                {
                    bp.Weapons.Select(this.c2g);
                }
            }

            if (ped3enabled)
            {
                if (cp.Weapons.Current.Hash == WeaponHash.Unarmed)
                {
                    cp.Weapons.Select(this.c3g);
                }
            }


            if (Game.Player.Character.IsInVehicle())
            {
                if (this.dds)
                {
                    this.vehtimer = Game.GameTime;
                    this.dds2 = true;
                    this.dds = false;
                    // The seats are fixed per ally: ap takes the passenger seat, bp the left rear
                    // and cp the right rear. The warp below uses the same seats.
                    if (ped1enabled) { ap.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.Passenger); }
                    if (ped2enabled) { bp.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.LeftRear); }
                    if (ped3enabled) { cp.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.RightRear); }

                }


                else if (this.vehtimer != -1 && Game.GameTime > this.vehtimer + 5000)
                {
                    this.vehtimer = -1;
                    // If the player is still in a vehicle 5000 ms after the boarding order, the
                    // allies are placed straight into their seats. For example, an order at 20000
                    // warps them on the first tick after 25000. vehtimer then becomes -1 so the
                    // warp happens once per boarding.
                    if (ped1enabled) { ap.SetIntoVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.Passenger); }
                    if (ped2enabled) { bp.SetIntoVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.LeftRear); }
                    if (ped3enabled) { cp.SetIntoVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.RightRear); }

                }
            }
            else
            {
                if (this.dds2)
                {
                    this.dds2 = false;
                    this.dds = true;
                }

            }

        }

        /// <summary>
        /// Switches any enabled ally holding nothing to its stored weapon. An ally whose role is
        /// "Looter" is also sent to the player at that moment. That GoTo is only issued on a tick
        /// when the ally was found unarmed, not every tick.
        /// </summary>
        private void allyfollow2()
        {
            if (ped1enabled)
            {
                if (ap.Weapons.Current.Hash == WeaponHash.Unarmed)
                {
                    ap.Weapons.Select(this.c1g);
                    if (arole == "Looter")
                    {
                        ap.Task.GoTo(Game.Player.Character);
                    }
                }
            }

            if (ped2enabled)
            {
                if (bp.Weapons.Current.Hash == WeaponHash.Unarmed)
                {
                    bp.Weapons.Select(this.c2g);
                    if (brole == "Looter")
                    {
                        bp.Task.GoTo(Game.Player.Character);
                    }
                }
            }

            if (ped3enabled)
            {
                if (cp.Weapons.Current.Hash == WeaponHash.Unarmed)
                {
                    cp.Weapons.Select(this.c3g);
                    if (crole == "Looter")
                    {
                        cp.Task.GoTo(Game.Player.Character);
                    }
                }
            }
        }
        /// <summary>
        /// Keeps allies boarding the player's vehicle, with evt as the latch and timer. evt at -1
        /// means no boarding order has been issued yet, so the first in-vehicle tick orders all
        /// enabled allies in. After that, every 2000 ms, any ally not inside pveh is ordered in
        /// again.
        /// </summary>
        private void oldally()
        {
            if (Game.Player.Character.IsInVehicle())
            {
                if (evt == -1)
                {
                    if (ped1enabled) { ap.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.Passenger); }
                    if (ped2enabled) { bp.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.LeftRear); }
                    if (ped3enabled) { cp.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.RightRear); }
                    evt = Game.GameTime;
                }
                else if (Game.GameTime > evt + 2000)
                {
                    evt = Game.GameTime;
                    if (Game.Player.Character.IsInVehicle())
                    {
                        // pveh is refreshed to the player's current vehicle, so the check below
                        // compares against the vehicle the player is in now.
                        pveh = Game.Player.Character.CurrentVehicle;
                    }

                    if (ped1enabled)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ap))
                        {
                            if (!ap.IsInVehicle(pveh))
                            {
                                ap.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.Passenger);
                            }

                        }

                    }
                    if (ped2enabled)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, bp))
                        {
                            if (!bp.IsInVehicle(pveh))
                            {
                                bp.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.LeftRear);
                            }
                        }
                    }
                    if (ped3enabled)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, cp))
                        {
                            if (!cp.IsInVehicle(pveh))
                            {
                                cp.Task.EnterVehicle(Game.Player.Character.CurrentVehicle, VehicleSeat.RightRear);
                            }
                        }
                    }
                }
            }
            else
            {
                // evt is only reset to -1 while the player is on foot and not shooting. This stops
                // shooting on foot from re-arming a fresh boarding order.
                if (!Game.Player.Character.IsShooting)
                {
                    evt = -1;
                }
            }
        }
        /// <summary>
        /// A one-shot fallback. When a Looter role exists, the timer is armed (lootertimer is not
        /// -1), ptrolly is -2 and 15000 ms have passed, the looter is moved straight to the trolley
        /// prop.
        /// </summary>
        private void tptotrolley()
        {
            // lootertimer holds a Game.GameTime value, so with a value of 40000 the teleport fires
            // on the first tick after 55000 on which the other conditions hold. looter and
            // pedloottrollyprop must be valid whenever this fires.
            if (Game.GameTime > lootertimer + 15000 && (arole == "Looter" || brole == "Looter" || crole == "Looter") && lootertimer != -1 && ptrolly == -2)
            {
                lootertimer = -1;
                looter.Position = pedloottrollyprop.Position;
            }
            // Any ptrolly value above -2 disarms the timer, so a later change back to -2 will not
            // teleport anyone unless lootertimer is set again.
            if (ptrolly > -2)
            {
                lootertimer = -1;
            }
        }
    }
}
