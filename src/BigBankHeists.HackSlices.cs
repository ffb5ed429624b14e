/*
 * Helper methods for the heist script's fingerprint hack, cleanup and animation setup. They share
 * the class's fields. Eight integer indices, hackone to hackeight, pick slice names for the eight
 * string fields cayos1 to cayos8. resethack puts both sets of fields back to one fixed
 * arrangement, and selectslices rebuilds the names after an index changes. clear deletes the
 * tracked peds, props and blips. simpleanimation only stores its arguments in fields and may spawn
 * a frozen prop.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using GTA;
using GTA.Math;
using GTA.Native;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        /// <summary>
        /// Turns each of the eight indices into a slice name for its matching field. Index n in the
        /// range 0 to 7 gives slice number n+1, so hacktwo 3 writes slice_04 into cayos2. An index
        /// outside 0 to 7 matches no test and leaves its field holding the old name. Call this
        /// after changing any index, because the names are not updated on their own.
        /// </summary>
        void selectslices()
        {
            if (hackone == 0)
            {
                cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            }
            if (hackone == 1)
            {
                cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            }
            if (hackone == 2)
            {
                cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            }
            if (hackone == 3)
            {
                cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            }
            if (hackone == 4)
            {
                cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            }
            if (hackone == 5)
            {
                cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
            }
            if (hackone == 6)
            {
                cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            }
            if (hackone == 7)
            {
                cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            }
            // Each group reads only its own index, so the groups do not depend on each other's
            // order. Nothing here checks that the indices differ. If two indices are equal, two
            // fields get the same slice name.
            if (hacktwo == 0)
            {
                cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            }
            if (hacktwo == 1)
            {
                cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            }
            if (hacktwo == 2)
            {
                cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            }
            if (hacktwo == 3)
            {
                cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            }
            if (hacktwo == 4)
            {
                cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            }
            if (hacktwo == 5)
            {
                cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
            }
            if (hacktwo == 6)
            {
                cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            }
            if (hacktwo == 7)
            {
                cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            }
            // Same mapping as above, from hackthree into cayos3.
            if (hackthree == 0)
            {
                cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            }
            if (hackthree == 1)
            {
                cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            }
            if (hackthree == 2)
            {
                cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            }
            if (hackthree == 3)
            {
                cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            }
            if (hackthree == 4)
            {
                cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            }
            if (hackthree == 5)
            {
                cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
            }
            if (hackthree == 6)
            {
                cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            }
            if (hackthree == 7)
            {
                cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            }
            // Same mapping, from hackfour into cayos4.
            if (hackfour == 0)
            {
                cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            }
            if (hackfour == 1)
            {
                cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            }
            if (hackfour == 2)
            {
                cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            }
            if (hackfour == 3)
            {
                cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            }
            if (hackfour == 4)
            {
                cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            }
            if (hackfour == 5)
            {
                cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
            }
            if (hackfour == 6)
            {
                cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            }
            if (hackfour == 7)
            {
                cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            }
            if (hackfive == 0)
            {
                cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            }
            if (hackfive == 1)
            {
                cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            }
            if (hackfive == 2)
            {
                cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            }
            if (hackfive == 3)
            {
                cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            }
            if (hackfive == 4)
            {
                cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            }
            if (hackfive == 5)
            {
                cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
            }
            if (hackfive == 6)
            {
                cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            }
            if (hackfive == 7)
            {
                cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            }
            if (hacksix == 0)
            {
                cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            }
            if (hacksix == 1)
            {
                cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            }
            if (hacksix == 2)
            {
                cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            }
            if (hacksix == 3)
            {
                cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            }
            if (hacksix == 4)
            {
                cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            }
            if (hacksix == 5)
            {
                cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
            }
            if (hacksix == 6)
            {
                cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            }
            if (hacksix == 7)
            {
                cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            }
            if (hackseven == 0)
            {
                cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            }
            if (hackseven == 1)
            {
                cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            }
            if (hackseven == 2)
            {
                cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            }
            if (hackseven == 3)
            {
                cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            }
            if (hackseven == 4)
            {
                cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            }
            if (hackseven == 5)
            {
                cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
            }
            if (hackseven == 6)
            {
                cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            }
            if (hackseven == 7)
            {
                cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            }
            // The last group, from hackeight into cayos8. When the method returns, every field
            // whose index is in range matches that index.
            if (hackeight == 0)
            {
                cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            }
            if (hackeight == 1)
            {
                cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            }
            if (hackeight == 2)
            {
                cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            }
            if (hackeight == 3)
            {
                cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            }
            if (hackeight == 4)
            {
                cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            }
            if (hackeight == 5)
            {
                cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
            }
            if (hackeight == 6)
            {
                cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            }
            if (hackeight == 7)
            {
                cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            }
        }

        /// <summary>
        /// Restores the starting layout. The indices 5, 7, 6, 3, 2, 0, 4 and 1 use each value from
        /// 0 to 7 exactly once, so no two slices start the same. The names are written directly
        /// instead of by calling selectslices.
        /// </summary>
        void resethack()
        {
            hackeight = 5;
            hackseven = 7;
            hacksix = 6;
            hackfive = 3;
            hackfour = 2;
            hackthree = 0;
            hacktwo = 4;
            hackone = 1;
            // The selection sprite's coordinates go back to the same fixed starting pair each time
            // the hack is reset.
            spriteXselect = 0.326f;
            spriteYselect = 0.358f;
            // These names must match the indices above under the selectslices mapping:
            // hackone 1 gives slice_02, hacktwo 4 gives slice_05 and hackeight 5 gives slice_06.
            // Change an index and its name together, or the stored index and the shown slice
            // disagree until selectslices runs again.
            cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
            cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
            cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
            cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
            cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
            cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
            cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
            cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
        }

        /// <summary>
        /// Removes everything listed in pedlist, proplist and objblips. Entities and blips that the
        /// game has already removed are skipped by the existence checks. The lists themselves are
        /// not emptied, so their handles are still there after the call, and a second call skips
        /// them again through the same checks.
        /// </summary>
        void clear()
        {
            foreach(Ped mx in pedlist)
            {
                // DOES_ENTITY_EXIST guards Delete, so a ped that is already gone is passed over
                // instead of being deleted a second time.
                if(Function.Call<bool>(Hash.DOES_ENTITY_EXIST, mx))
                {
                    mx.Delete();
                }
            }
            foreach(Prop p in proplist)
            {
                if(Function.Call<bool>(Hash.DOES_ENTITY_EXIST, p))
                {
                    p.Delete();
                }
            }
            // Blips are checked with DOES_BLIP_EXIST and removed with Remove, not Delete.
            foreach (Blip x in objblips)
            {
                if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, x))
                {
                    x.Remove();
                }
            }
            // After the cleanup, mai2 is set back to 1 and tii to -1.
            mai2 = 1;
            tii = -1;
        }

        /// <summary>
        /// A thin wrapper that picks the fade direction from a flag. time is passed straight to the
        /// game's fade calls as the fade length in milliseconds.
        /// </summary>
        void fade(bool inorout, int time)
        {
            if (inorout) //true for fade in, false for fade out
            {
                Game.FadeScreenIn(time);
            }
            else
            {
                Game.FadeScreenOut(time);
            }
        }

        /// <summary>
        /// Gets an animation ready without playing it. The position, rotation, dictionary and clip
        /// names and the two-stage flag are copied into fields for later use. Only when
        /// delsimpphone and dualanim are both true and pae is false does it also spawn a prop from
        /// modelname. modelname and the prop are used only on that path.
        /// </summary>
        void simpleanimation(Vector3 pos, Vector3 rot, string animindex, string panim, string proanim, string modelname, bool twostage, string proanim2, string panim2)
        {
            twostageanim = twostage;
            sapos = pos;
            sarot = rot;
            animindexi = animindex;
            panimi = panim;
            proanimi = proanim;
            // All three flags must line up for a prop to be made. In any other case temprop keeps
            // whatever it held before the call.
            if (delsimpphone)
            {
                if (dualanim)
                {
                    if (!pae)
                    {
                        Model simpledeinobj = new Model(modelname);
                        // The request is allowed up to 10000 ms. A model that is not valid or not
                        // in the game's CD image creates no prop at all.
                        simpledeinobj.Request(10000);
                        if (simpledeinobj.IsValid && simpledeinobj.IsInCdImage)
                        {
                            while (!simpledeinobj.IsLoaded) Script.Wait(50);
                            // The prop is made at the animation's own position and rotation, not
                            // dynamic and not placed on the ground.
                            Prop simpledeinobj2 = World.CreateProp(simpledeinobj, pos, rot, false, false);
                            // Freezing the prop and turning off its collision keeps it fixed in
                            // place. The player and peds can then move through it while the
                            // animation plays.
                            simpledeinobj2.FreezePosition = true;
                            simpledeinobj2.HasCollision = false;
                            // Storing the prop in temprop replaces any earlier reference there. An
                            // older prop that was kept only in this field is no longer tracked by
                            // it.
                            temprop = simpledeinobj2;
                        }
                    }
                }
            }
            // The second-stage names are stored whether or not twostage is set.
            proanimi2 = proanim2;
            panimi2 = panim2;
            // simpleanim is set back to 0 only after every other field has been stored.
            simpleanim = 0;
        }
    }
}
