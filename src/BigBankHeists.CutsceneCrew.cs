/*
 * Captures a ped's current clothing and props into numbered fields, and spawns three guard peds
 * for a cutscene, each styled from values in the Settings section of MyIni. For each guard,
 * spawnguardscut reads the settings into shared per-guard fields (model, role, weapon group,
 * drawable and texture arrays). It then spawns the ped near the player and styles it through tped.
 * Next it stores the ped in its own field (ap, bp or cp) and locks it in place. The three guard
 * blocks run in a fixed order, and each must finish with tped before the next spawn reuses it.
 */
using System;
using GTA;
using GTA.Math;
using GTA.Native;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        /// <summary>
        /// Snapshots the ped's appearance into the D and T fields shared across the partial class.
        /// Each D value is paired with the T value of the same number, so the outfit can later be
        /// rebuilt slot by slot.
        /// </summary>
        void saveOutfit(Ped ped)
        {
            // Slots 0 to 11 are read with GET_PED_DRAWABLE_VARIATION, so D0 to D11 hold the
            // drawable chosen for each of the twelve component slots.
            D0 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 0);
            D1 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 1);
            D2 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 2);
            D3 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 3);
            D4 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 4);
            D5 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 5);
            D6 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 6);
            D7 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 7);
            D8 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 8);
            D9 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 9);
            D10 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 10);
            D11 = Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, ped, 11);
            // Props are read with a different native: D12 to D14 hold the prop index at prop
            // anchors 0, 1 and 2, not component drawables.
            D12 = Function.Call<int>(Hash.GET_PED_PROP_INDEX, ped, 0);
            D13 = Function.Call<int>(Hash.GET_PED_PROP_INDEX, ped, 1);
            D14 = Function.Call<int>(Hash.GET_PED_PROP_INDEX, ped, 2);
            // T0 to T11 hold the texture variation of the same component slots as D0 to D11, e.g.
            // T3 is the texture of the drawable in D3.
            T0 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 0);
            T1 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 1);
            T2 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 2);
            T3 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 3);
            T4 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 4);
            T5 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 5);
            T6 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 6);
            T7 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 7);
            T8 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 8);
            T9 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 9);
            T10 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 10);
            T11 = Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, ped, 11);
            // T12 to T14 hold the prop texture at anchors 0 to 2, matching D12 to D14.
            T12 = Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, ped, 0);
            T13 = Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, ped, 1);
            T14 = Function.Call<int>(Hash.GET_PED_PROP_TEXTURE_INDEX, ped, 2);
        }

        /// <summary>
        /// Builds the three cutscene guards in order, each through the same steps: read settings if
        /// enabled, spawn, set the relationship group, add weapon components, apply clothing, then
        /// store and lock the ped. The three blocks differ only in the keys and fields they use.
        /// </summary>
        void spawnguardscut()
        {
            // CUT GUARD 1
            if (MyIni.Read("Ped1", "Settings") == "True")
            {
                // The enabled flag is set here and checked again later, both for the component
                // step and for visibility.
                ped1enabled = true;
                ped1model = MyIni.Read("Ped1Model", "Settings");
                arole = MyIni.Read("Ped1Role", "Settings");
                // An empty role string falls back to "Crowd Control", so the role field is never
                // left empty when the guard is enabled.
                if (arole == "") { arole = "Crowd Control"; }
                // The code reads cg right after weaponini and copies it into c1g. That relies on
                // weaponini having set cg from the Ped1Weapon string.
                weaponini(MyIni.Read("Ped1Weapon", "Settings"));
                c1g = cg;
                // Each drawable value is parsed with Int32.Parse. A missing or non-numeric setting
                // throws, which stops the whole method before any guard from this one onward is
                // spawned. Index order is head, beard, hair, torso, legs, hands, feet, eyes,
                // accessories 1 and 2, decal, overlay.
                c1[0] = Int32.Parse(MyIni.Read("Ped1Head", "Settings"));
                c1[1] = Int32.Parse(MyIni.Read("Ped1Beard", "Settings"));
                c1[2] = Int32.Parse(MyIni.Read("Ped1Hair", "Settings"));
                c1[3] = Int32.Parse(MyIni.Read("Ped1Torso", "Settings"));
                c1[4] = Int32.Parse(MyIni.Read("Ped1Legs", "Settings"));
                c1[5] = Int32.Parse(MyIni.Read("Ped1Hands", "Settings"));
                c1[6] = Int32.Parse(MyIni.Read("Ped1Feet", "Settings"));
                c1[7] = Int32.Parse(MyIni.Read("Ped1Eyes", "Settings"));
                c1[8] = Int32.Parse(MyIni.Read("Ped1Accs1", "Settings"));
                c1[9] = Int32.Parse(MyIni.Read("Ped1Accs2", "Settings"));
                c1[10] = Int32.Parse(MyIni.Read("Ped1Decal", "Settings"));
                c1[11] = Int32.Parse(MyIni.Read("Ped1Overlay", "Settings"));
                // Texture values fill ct1 in the same index order as c1, so c1[i] and ct1[i] form
                // one drawable/texture pair.
                ct1[0] = Int32.Parse(MyIni.Read("Ped1HeadT", "Settings"));
                ct1[1] = Int32.Parse(MyIni.Read("Ped1BeardT", "Settings"));
                ct1[2] = Int32.Parse(MyIni.Read("Ped1HairT", "Settings"));
                ct1[3] = Int32.Parse(MyIni.Read("Ped1TorsoT", "Settings"));
                ct1[4] = Int32.Parse(MyIni.Read("Ped1LegsT", "Settings"));
                ct1[5] = Int32.Parse(MyIni.Read("Ped1HandsT", "Settings"));
                ct1[6] = Int32.Parse(MyIni.Read("Ped1FeetT", "Settings"));
                ct1[7] = Int32.Parse(MyIni.Read("Ped1EyesT", "Settings"));
                ct1[8] = Int32.Parse(MyIni.Read("Ped1Accs1T", "Settings"));
                ct1[9] = Int32.Parse(MyIni.Read("Ped1Accs2T", "Settings"));
                ct1[10] = Int32.Parse(MyIni.Read("Ped1DecalT", "Settings"));
                ct1[11] = Int32.Parse(MyIni.Read("Ped1OverlayT", "Settings"));
            }
            else ped1enabled = false;
            // The spawn runs even when the guard is disabled. In that case ped1model, c1g, c1 and
            // ct1 keep whatever values they held before this call. The spawn point is 2.0 units
            // above the player's current position, with heading 0.0.
            spawnpedtolist(ped1model, new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z + 2.0f), 0.0f, false, true, c1g, true);

            // Every steps below work on tped, so they rely on spawnpedtolist leaving it pointing
            // at the ped it just created. The relationship group is the hash of the allyrel name.
            tped.RelationshipGroup = Game.GenerateHash(allyrel);

            // Both the suppressor setting and the enabled flag must hold. The eight component
            // hashes are attached to whichever weapon the ped currently holds, one SetComponent
            // call each.
            if (MyIni.Read("Ped1Suppressor", "Settings") == "True" && ped1enabled == true)
            {
                // The unchecked casts let hash literals above the signed int range convert to
                // WeaponComponent without a compile-time overflow error.
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0x837445aa), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xa73d4664), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xc304849a), true);
                tped.Weapons.Current.SetComponent((WeaponComponent)0x65ea7ebb, true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xe608b35e), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xac42df71), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0x9307d6fa), true);
                tped.Weapons.Current.SetComponent((WeaponComponent)0x1e02b7e0, true);
            }
            // Applies the drawable and texture pairs from c1 and ct1 to slots 0 through 10 with
            // the same native call, passing the slot number first and a constant 2 last.
            Function.Call((Hash)0x262B14F48D29DE80, tped, 0, c1[0], ct1[0], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 1, c1[1], ct1[1], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 2, c1[2], ct1[2], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 3, c1[3], ct1[3], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 4, c1[4], ct1[4], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 5, c1[5], ct1[5], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 6, c1[6], ct1[6], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 7, c1[7], ct1[7], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 8, c1[8], ct1[8], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 9, c1[9], ct1[9], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 10, c1[10], ct1[10], 2);
            // tped is overwritten by the next spawn, so the guard is kept in ap before that
            // happens.
            ap = tped;
            // A disabled guard still exists but is hidden. Because visibility is the only switch,
            // the ped stays in the world either way.
            ap.IsVisible = ped1enabled;
            // Frozen, invincible and without collision, the guard cannot be moved, hurt or pushed,
            // and cannot block the player, while it waits for the cutscene.
            ap.FreezePosition = true;
            ap.IsInvincible = true;
            ap.HasCollision = false;

            // CUT GUARD 2
            if (MyIni.Read("Ped2", "Settings") == "True")
            {
                // Guard 2 repeats guard 1's steps with the Ped2 keys and the c2, ct2, c2g and
                // brole fields. Its result goes to bp.
                ped2enabled = true;
                ped2model = MyIni.Read("Ped2Model", "Settings");
                brole = MyIni.Read("Ped2Role", "Settings");
                if (brole == "") { brole = "Crowd Control"; }
                // weaponini runs again and overwrites cg, which is why guard 1's value was copied
                // to c1g beforehand.
                weaponini(MyIni.Read("Ped2Weapon", "Settings"));
                c2g = cg;
                c2[0] = Int32.Parse(MyIni.Read("Ped2Head", "Settings"));
                c2[1] = Int32.Parse(MyIni.Read("Ped2Beard", "Settings"));
                c2[2] = Int32.Parse(MyIni.Read("Ped2Hair", "Settings"));
                c2[3] = Int32.Parse(MyIni.Read("Ped2Torso", "Settings"));
                c2[4] = Int32.Parse(MyIni.Read("Ped2Legs", "Settings"));
                c2[5] = Int32.Parse(MyIni.Read("Ped2Hands", "Settings"));
                c2[6] = Int32.Parse(MyIni.Read("Ped2Feet", "Settings"));
                c2[7] = Int32.Parse(MyIni.Read("Ped2Eyes", "Settings"));
                c2[8] = Int32.Parse(MyIni.Read("Ped2Accs1", "Settings"));
                c2[9] = Int32.Parse(MyIni.Read("Ped2Accs2", "Settings"));
                c2[10] = Int32.Parse(MyIni.Read("Ped2Decal", "Settings"));
                c2[11] = Int32.Parse(MyIni.Read("Ped2Overlay", "Settings"));
                ct2[0] = Int32.Parse(MyIni.Read("Ped2HeadT", "Settings"));
                ct2[1] = Int32.Parse(MyIni.Read("Ped2BeardT", "Settings"));
                ct2[2] = Int32.Parse(MyIni.Read("Ped2HairT", "Settings"));
                ct2[3] = Int32.Parse(MyIni.Read("Ped2TorsoT", "Settings"));
                ct2[4] = Int32.Parse(MyIni.Read("Ped2LegsT", "Settings"));
                ct2[5] = Int32.Parse(MyIni.Read("Ped2HandsT", "Settings"));
                ct2[6] = Int32.Parse(MyIni.Read("Ped2FeetT", "Settings"));
                ct2[7] = Int32.Parse(MyIni.Read("Ped2EyesT", "Settings"));
                ct2[8] = Int32.Parse(MyIni.Read("Ped2Accs1T", "Settings"));
                ct2[9] = Int32.Parse(MyIni.Read("Ped2Accs2T", "Settings"));
                ct2[10] = Int32.Parse(MyIni.Read("Ped2DecalT", "Settings"));
                ct2[11] = Int32.Parse(MyIni.Read("Ped2OverlayT", "Settings"));
            }
            else ped2enabled = false;
            // As with guard 1, a disabled guard 2 is still spawned from the previous model, weapon
            // group and clothing values.
            spawnpedtolist(ped2model, new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z + 2.0f), 0.0f, false, true, c2g, true);
            
            tped.RelationshipGroup = Game.GenerateHash(allyrel);

            // Guard 2's components go on its own current weapon, since tped now holds the ped
            // spawned just above.
            if (MyIni.Read("Ped2Suppressor", "Settings") == "True" && ped2enabled == true)
            {
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0x837445aa), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xa73d4664), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xc304849a), true);
                tped.Weapons.Current.SetComponent((WeaponComponent)0x65ea7ebb, true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xe608b35e), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xac42df71), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0x9307d6fa), true);
                tped.Weapons.Current.SetComponent((WeaponComponent)0x1e02b7e0, true);
            }

            // Clothing slots 0 to 10 for guard 2 come from c2 and ct2, paired by index.
            Function.Call((Hash)0x262B14F48D29DE80, tped, 0, c2[0], ct2[0], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 1, c2[1], ct2[1], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 2, c2[2], ct2[2], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 3, c2[3], ct2[3], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 4, c2[4], ct2[4], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 5, c2[5], ct2[5], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 6, c2[6], ct2[6], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 7, c2[7], ct2[7], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 8, c2[8], ct2[8], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 9, c2[9], ct2[9], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 10, c2[10], ct2[10], 2);
            // bp keeps guard 2 once tped moves on to guard 3.
            bp = tped;
            bp.IsVisible = ped2enabled;
            bp.FreezePosition = true;
            bp.IsInvincible = true;
            bp.HasCollision = false;

            // CUT GUARD 3
            if (MyIni.Read("Ped3", "Settings") == "True")
            {
                // Guard 3 follows the same steps with the Ped3 keys and the c3, ct3, c3g and crole
                // fields. Its result goes to cp.
                ped3enabled = true;
                ped3model = MyIni.Read("Ped3Model", "Settings");
                crole = MyIni.Read("Ped3Role", "Settings");
                if (crole == "") { crole = "Crowd Control"; }
                // This third weaponini call overwrites cg again, and c3g captures it straight
                // after.
                weaponini(MyIni.Read("Ped3Weapon", "Settings"));
                c3g = cg;
                c3[0] = Int32.Parse(MyIni.Read("Ped3Head", "Settings"));
                c3[1] = Int32.Parse(MyIni.Read("Ped3Beard", "Settings"));
                c3[2] = Int32.Parse(MyIni.Read("Ped3Hair", "Settings"));
                c3[3] = Int32.Parse(MyIni.Read("Ped3Torso", "Settings"));
                c3[4] = Int32.Parse(MyIni.Read("Ped3Legs", "Settings"));
                c3[5] = Int32.Parse(MyIni.Read("Ped3Hands", "Settings"));
                c3[6] = Int32.Parse(MyIni.Read("Ped3Feet", "Settings"));
                c3[7] = Int32.Parse(MyIni.Read("Ped3Eyes", "Settings"));
                c3[8] = Int32.Parse(MyIni.Read("Ped3Accs1", "Settings"));
                c3[9] = Int32.Parse(MyIni.Read("Ped3Accs2", "Settings"));
                c3[10] = Int32.Parse(MyIni.Read("Ped3Decal", "Settings"));
                c3[11] = Int32.Parse(MyIni.Read("Ped3Overlay", "Settings"));
                ct3[0] = Int32.Parse(MyIni.Read("Ped3HeadT", "Settings"));
                ct3[1] = Int32.Parse(MyIni.Read("Ped3BeardT", "Settings"));
                ct3[2] = Int32.Parse(MyIni.Read("Ped3HairT", "Settings"));
                ct3[3] = Int32.Parse(MyIni.Read("Ped3TorsoT", "Settings"));
                ct3[4] = Int32.Parse(MyIni.Read("Ped3LegsT", "Settings"));
                ct3[5] = Int32.Parse(MyIni.Read("Ped3HandsT", "Settings"));
                ct3[6] = Int32.Parse(MyIni.Read("Ped3FeetT", "Settings"));
                ct3[7] = Int32.Parse(MyIni.Read("Ped3EyesT", "Settings"));
                ct3[8] = Int32.Parse(MyIni.Read("Ped3Accs1T", "Settings"));
                ct3[9] = Int32.Parse(MyIni.Read("Ped3Accs2T", "Settings"));
                ct3[10] = Int32.Parse(MyIni.Read("Ped3DecalT", "Settings"));
                ct3[11] = Int32.Parse(MyIni.Read("Ped3OverlayT", "Settings"));
            }
            else ped3enabled = false;
            // A disabled guard 3 is likewise spawned from earlier values and later hidden, not
            // skipped.
            spawnpedtolist(ped3model, new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, Game.Player.Character.Position.Z + 2.0f), 0.0f, false, true, c3g, true);
            
            tped.RelationshipGroup = Game.GenerateHash(allyrel);

            // Weapon components for guard 3 require its own suppressor setting and the ped3enabled
            // flag.
            if (MyIni.Read("Ped3Suppressor", "Settings") == "True" && ped3enabled == true)
            {
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0x837445aa), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xa73d4664), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xc304849a), true);
                tped.Weapons.Current.SetComponent((WeaponComponent)0x65ea7ebb, true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xe608b35e), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0xac42df71), true);
                tped.Weapons.Current.SetComponent(unchecked((WeaponComponent)0x9307d6fa), true);
                tped.Weapons.Current.SetComponent((WeaponComponent)0x1e02b7e0, true);
            }

            // Slots 0 to 10 for guard 3 are set from c3 and ct3.
            Function.Call((Hash)0x262B14F48D29DE80, tped, 0, c3[0], ct3[0], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 1, c3[1], ct3[1], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 2, c3[2], ct3[2], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 3, c3[3], ct3[3], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 4, c3[4], ct3[4], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 5, c3[5], ct3[5], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 6, c3[6], ct3[6], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 7, c3[7], ct3[7], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 8, c3[8], ct3[8], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 9, c3[9], ct3[9], 2);
            Function.Call((Hash)0x262B14F48D29DE80, tped, 10, c3[10], ct3[10], 2);
            // After this line ap, bp and cp each hold one of the three spawned guards, and tped
            // still refers to guard 3.
            cp = tped;
            // Visibility again follows the enabled flag. The three settings below match those of
            // the other two guards.
            cp.IsVisible = ped3enabled;
            cp.FreezePosition = true;
            cp.IsInvincible = true;
            cp.HasCollision = false;
        }
    }
}
