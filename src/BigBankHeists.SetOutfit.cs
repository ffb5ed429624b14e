/*
 * Reapplies a fixed set of per-slot values to a given ped and, depending on three flags, to up to
 * three further peds, by issuing native calls through Function.Call. setOutfit reads fields shared
 * with the rest of the partial class: the D and T value pairs for the passed ped, the c1/ct1,
 * c2/ct2 and c3/ct3 arrays for the others, and two game-time stamps. Its two time gates are
 * checked independently, so one call may run neither block, either one, or both. Only the second
 * gate writes state: it resets outfittimer, so that block repeats at most once every 2000 ms of
 * game time.
 */
using GTA.Native;
using GTA;
using System.Windows.Forms;


namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        /// <summary>
        /// Only the D/T values go to the ped argument; ap, bp and cp are read from fields rather
        /// than passed in. Nothing is returned, and the only effect is the native calls made.
        /// </summary>
        void setOutfit(Ped ped)
        {
            // The first gate holds while game time is below outfittimer2 plus 2000 ms, and every
            // call inside that window reapplies everything without throttling. outfittimer2 is
            // only read here, never written. For example, with outfittimer2 = 10000, a call at
            // 11900 runs this block and a call at 12000 does not.
            if (Game.GameTime < outfittimer2 + 2000)
            {
                // Slots 0 through 11 are set in ascending order through the first native hash,
                // each taking the matching D and T field. The trailing argument here is 1, while
                // the calls for ap, bp and cp below pass 2.
                Function.Call((Hash)0x262B14F48D29DE80, ped, 0, D0, T0, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 1, D1, T1, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 2, D2, T2, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 3, D3, T3, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 4, D4, T4, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 5, D5, T5, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 6, D6, T6, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 7, D7, T7, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 8, D8, T8, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 9, D9, T9, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 10, D10, T10, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 11, D11, T11, 1);
                // The second native hash is applied to slots 0, 2 and 3 only, using D12/T12,
                // D13/T13 and D14/T14 in that order. The slot number and the field suffix differ,
                // so keep this pairing when editing.
                Function.Call((Hash)0x93376B65A266EB5F, ped, 0, D12, T12, 1);
                Function.Call((Hash)0x93376B65A266EB5F, ped, 2, D13, T13, 1);
                Function.Call((Hash)0x93376B65A266EB5F, ped, 3, D14, T14, 1);

                // Each extra ped is handled only when its flag is set. Its arrays are indexed 0
                // through 11, so c1 and ct1 must hold at least 12 elements. Otherwise an
                // IndexOutOfRangeException is thrown partway through, after the earlier slots have
                // already been applied.
                if (ped1enabled == true)
                {
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 0, c1[0], ct1[0], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 1, c1[1], ct1[1], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 2, c1[2], ct1[2], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 3, c1[3], ct1[3], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 4, c1[4], ct1[4], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 5, c1[5], ct1[5], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 6, c1[6], ct1[6], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 7, c1[7], ct1[7], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 8, c1[8], ct1[8], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 9, c1[9], ct1[9], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 10, c1[10], ct1[10], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 11, c1[11], ct1[11], 2);
                }
                // The same pattern applies to bp with c2 and ct2. Because the flag gates the array
                // reads too, c2 and ct2 are never touched while ped2enabled is false.
                if (ped2enabled == true)
                {
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 0, c2[0], ct2[0], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 1, c2[1], ct2[1], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 2, c2[2], ct2[2], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 3, c2[3], ct2[3], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 4, c2[4], ct2[4], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 5, c2[5], ct2[5], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 6, c2[6], ct2[6], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 7, c2[7], ct2[7], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 8, c2[8], ct2[8], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 9, c2[9], ct2[9], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 10, c2[10], ct2[10], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 11, c2[11], ct2[11], 2);
                }
                // The same pattern applies to cp with c3 and ct3, under ped3enabled.
                if (ped3enabled == true)
                {
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 0, c3[0], ct3[0], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 1, c3[1], ct3[1], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 2, c3[2], ct3[2], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 3, c3[3], ct3[3], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 4, c3[4], ct3[4], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 5, c3[5], ct3[5], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 6, c3[6], ct3[6], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 7, c3[7], ct3[7], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 8, c3[8], ct3[8], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 9, c3[9], ct3[9], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 10, c3[10], ct3[10], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 11, c3[11], ct3[11], 2);
                }

            }
            // The second gate uses a strict comparison against outfittimer plus 2000 ms. With
            // outfittimer = 9000, a call at 11000 skips this block and a call at 11001 runs it. It
            // is not an else branch, so when both windows hold, the same values are applied twice
            // in one call.
            if (Game.GameTime > outfittimer + 2000)
            {
                // The time is stamped before the calls, so the next run waits a further 2000 ms.
                // Without this reset, the block would fire on every call once the first interval
                // had passed.
                outfittimer = Game.GameTime;

                // These calls repeat the first block exactly. Any change to slots, fields or flags
                // must be made in both places, or the two paths will apply different values.
                Function.Call((Hash)0x262B14F48D29DE80, ped, 0, D0, T0, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 1, D1, T1, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 2, D2, T2, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 3, D3, T3, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 4, D4, T4, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 5, D5, T5, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 6, D6, T6, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 7, D7, T7, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 8, D8, T8, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 9, D9, T9, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 10, D10, T10, 1);
                Function.Call((Hash)0x262B14F48D29DE80, ped, 11, D11, T11, 1);
                Function.Call((Hash)0x93376B65A266EB5F, ped, 0, D12, T12, 1);
                Function.Call((Hash)0x93376B65A266EB5F, ped, 2, D13, T13, 1);
                Function.Call((Hash)0x93376B65A266EB5F, ped, 3, D14, T14, 1);

                // The flag check is repeated here, so ap is handled only when ped1enabled is set,
                // and the same 12-element requirement on c1 and ct1 applies.
                if (ped1enabled == true)
                {
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 0, c1[0], ct1[0], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 1, c1[1], ct1[1], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 2, c1[2], ct1[2], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 3, c1[3], ct1[3], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 4, c1[4], ct1[4], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 5, c1[5], ct1[5], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 6, c1[6], ct1[6], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 7, c1[7], ct1[7], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 8, c1[8], ct1[8], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 9, c1[9], ct1[9], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 10, c1[10], ct1[10], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, ap, 11, c1[11], ct1[11], 2);
                }
                if (ped2enabled == true)
                {
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 0, c2[0], ct2[0], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 1, c2[1], ct2[1], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 2, c2[2], ct2[2], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 3, c2[3], ct2[3], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 4, c2[4], ct2[4], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 5, c2[5], ct2[5], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 6, c2[6], ct2[6], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 7, c2[7], ct2[7], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 8, c2[8], ct2[8], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 9, c2[9], ct2[9], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 10, c2[10], ct2[10], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, bp, 11, c2[11], ct2[11], 2);
                }
                if (ped3enabled == true)
                {

                    // This last group ends the method. A call that falls outside both time windows
                    // makes no native calls at all.
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 0, c3[0], ct3[0], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 1, c3[1], ct3[1], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 2, c3[2], ct3[2], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 3, c3[3], ct3[3], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 4, c3[4], ct3[4], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 5, c3[5], ct3[5], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 6, c3[6], ct3[6], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 7, c3[7], ct3[7], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 8, c3[8], ct3[8], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 9, c3[9], ct3[9], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 10, c3[10], ct3[10], 2);
                    Function.Call((Hash)0x262B14F48D29DE80, cp, 11, c3[11], ct3[11], 2);
                }
            }
        }
    }
}
