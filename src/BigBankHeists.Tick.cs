/*
 * Runs both heists from the script's per-frame tick. onTick clears everything when the player
 * dies, draws the running take and advances the timed animation stages. While hackstage is 0 it
 * hands all input to the fingerprint minigame; otherwise it offers the bank and safehouse doors,
 * then runs the island bank (while hei is not -1), the crew heist (while mai is not 0), the
 * looting prompts and the island payout. Each activity is an integer stage field that a key press
 * sets and that stages() moves on by comparing Game.GameTime with a stored start time, and most of
 * these fields use -1 for idle. Every kind of loot adds to totaltake, which payout turns into
 * money.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {
        /// <summary>
        /// The six street banks lead into the island bank. Each point is the front point (outpos)
        /// that spawnbank sets for the branch with the same index.
        /// </summary>
        private List<Vector3> bankdoors = new List<Vector3>
        {
            new Vector3(-405.39f, 6150.61f, 31.68f),
            new Vector3(-1570.72f, -481.76f, 35.82f),
            new Vector3(386.84f, -988.51f, 29.42f),
            new Vector3(393.44f, -782.41f, 29.29f),
            new Vector3(882.12f, -2257.8f, 32.46f),
            new Vector3(1683.04f, 4855.31f, 42.06f)
        };

        /// <summary>
        /// The street doors of the five safehouses, in the order of safehouse()'s cases.
        /// </summary>
        private List<Vector3> safehousedoors = new List<Vector3>
        {
            new Vector3(1206.88f, -620.17f, 66.44f),
            new Vector3(315.59f, -1092.70f, 29.40f),
            new Vector3(-207.46f, 163.50f, 74.05f),
            new Vector3(1360.59f, -1556.28f, 56.34f),
            new Vector3(-1710.82f, -494.23f, 41.62f)
        };

        // Where the player arrives in the island bank, which is also its front exit, and the
        // back exit by the shutter.
        private Vector3 bankfront = new Vector3(5309.5f, -5215.5f, 83.52f);
        private Vector3 bankback = new Vector3(5318.562f, -5185.067f, 83.52f);

        // The crew heist: the safehouse room, the street outside the bank, its lobby, the
        // basement doors that bankprops places and the staff lobby they lead to.
        private Vector3 safehouseroom = new Vector3(64.00f, -91.84f, -74.20f);
        /// <summary>
        /// Street point where the player is set down after the cutscene; setoutside gets a point
        /// 1.5 m along X from it.
        /// </summary>
        private Vector3 bankoutside = new Vector3(227.0f, 211.0f, 105.5f);
        /// <summary>
        /// Centre of the 20 m zone in which drawing a weapon starts the hold-up in lobby().
        /// </summary>
        private Vector3 lobbycentre = new Vector3(247.0f, 222.0f, 106.29f);
        /// <summary>
        /// Within 2 m of this point the doors prompt, and they stay locked until the laptop hack
        /// sets bhacked.
        /// </summary>
        private Vector3 basementdoors = new Vector3(259.25f, 225.38f, 100.69f);
        /// <summary>
        /// Teleport target of the basement doors; setoutside again gets a point 1.5 m along X from
        /// it.
        /// </summary>
        private Vector3 stafflobbyin = new Vector3(-1651.5f, 481.0f, 118.36f);
        /// <summary>
        /// Centre of the vault area: in stage 105, going more than 60 m from it starts the drive
        /// back.
        /// </summary>
        private Vector3 vaultroom = new Vector3(-1650.205f, 497.4248f, 112.846794f);

        /// <summary>
        /// Texture dictionary for every sprite of the fingerprint minigame, drawn each frame while
        /// hackstage is 0.
        /// </summary>
        private string hackdict = "fingerprint_hacking_minigame";

        /// <summary>
        /// Order matters: stages() runs before the minigame's early return, so timed animations and
        /// the camera alert keep running during a hack, and the door branches return right after a
        /// teleport so nothing else acts on the old position that frame.
        /// </summary>
        private void onTick(object sender, EventArgs e)
        {
            // Death ends whatever heist is running, and nothing is paid.
            if (Game.Player.IsDead && (heistactive || mai != 0))
            {
                // Every stage field goes back to -1 so that stages() and looting() do not resume a
                // half-finished animation after respawn, and lootingdisabled is cleared as the end
                // of the deposit-box stage would clear it.
                clearall();
                mai = 0;
                hackstage = -1;
                simpleanim = -1;
                tl1i = -1;
                cashtablelooting1index2 = -1;
                dbai = -1;
                lootingdisabled = false;
                return;
            }

            if (heistactive)
            {
                // Redrawn every frame because drawn UI lasts only one frame; the take is shown in
                // white at a fixed pixel position.
                TakeDrawSprite();
                cashmenu = new UIText("$" + totaltake, new Point(1088, 686), 0.45f, Color.White, GTA.Font.ChaletLondon, true);
                cashmenu.Draw();
            }

            stages();

            // The fingerprint minigame takes all input while it is open.
            if (hackstage == 0)
            {
                fingerprint();
                return;
            }

            // Doors are offered only on foot, with no crew stage running (mai 0) and hei at -1.
            if (mai == 0 && hei == -1 && !Game.Player.Character.IsInVehicle())
            {
                // The street banks lead into the island bank.
                for (int i = 0; i < bankdoors.Count; i++)
                {
                    if (near(bankdoors[i], 1.5f))
                    {
                        displayhelp("Press ~INPUT_CONTEXT~ to enter the bank.");
                        if (Game.IsKeyPressed(Keys.E))
                        {
                            // The screen fades out and the script waits the same 1000 ms before
                            // moving the player, so the teleport and spawning happen while it is
                            // black.
                            fade(false, 1000);
                            Wait(1000);
                            tp(bankfront.X, bankfront.Y, bankfront.Z);
                            // freshheist is true only when no heist is active yet; entering
                            // through any door while a heist is running passes false.
                            freshheist = !heistactive;
                            // spawnbank receives the door's index, 0 to 5, in bankdoors order.
                            spawnbank(i);
                            fade(true, 1000);
                            return;
                        }
                    }
                }
                // The safehouse doors start the crew heist; they are shut while a heist is on.
                for (int i = 0; i < safehousedoors.Count; i++)
                {
                    if (!heistactive && near(safehousedoors[i], 1.5f))
                    {
                        displayhelp("Press ~INPUT_CONTEXT~ to enter the safehouse.");
                        if (Game.IsKeyPressed(Keys.E))
                        {
                            // safehouse() receives the door's index, 0 to 4, in safehousedoors
                            // order.
                            safehouse(i);
                            return;
                        }
                    }
                }
            }

            if (hei != -1)
            {
                islandbank();
            }
            if (mai != 0)
            {
                crewheist();
            }
            // Looting prompts run inside the island bank and from crew stage 103 on (bank, staff
            // lobby, vault and drive back), so never in crew stages below 103 such as the
            // safehouse or the cutscene.
            if (hei != -1 || mai >= 103)
            {
                looting();
            }

            // The island heist ends once the player is outside, well away from the bank and no
            // longer wanted.
            if (heistactive && mai == 0 && hei == -1 && Game.Player.WantedLevel == 0 && !near(outpos, 150f) && !near(backpos, 150f))
            {
                // Only the island heist is paid here, because mai must be 0; the crew heist pays
                // at its drop-off in crewheist(). Both outpos and backpos must be at least 150 m
                // away, so a player 149 m from the back exit is not paid yet.
                payout();
            }
        }

        private bool near(Vector3 pos, float range)
        {
            return Game.Player.Character.Position.DistanceTo(pos) < range;
        }

        private bool exists(Entity ent)
        {
            // The null test comes first so the native is never called on a missing reference.
            return ent != null && Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ent);
        }

        private void removeblip(Blip blip)
        {
            // Asks the native first, so a blip that is already gone or was never made is skipped
            // rather than removed a second time.
            if (blip != null && Function.Call<bool>(Hash.DOES_BLIP_EXIST, blip))
            {
                blip.Remove();
            }
        }

        private void playanim(Ped ped, string dict, string anim)
        {
            // Blend in 8, blend out -8, duration -1 and flag 1 (looping) keep the clip running
            // until the ped's tasks are cleared, which is why each stage ends with Task.ClearAll.
            Function.Call(Hash.TASK_PLAY_ANIM, ped, dict, anim, 8f, -8f, -1, 1, 0f, false, false, false);
        }

        private void payout()
        {
            // The whole take is paid at once, and setting mai to 0 stops crewheist() from running
            // again after a crew drop-off.
            Game.Player.Money += totaltake;
            UI.Notify("Heist complete. Take: ~g~$" + totaltake);
            clearall();
            mai = 0;
        }

        /// <summary>
        /// Worth of a trolley by its content: cash, then gold, then diamonds are worth more.
        /// </summary>
        private int trollyworth(string type)
        {
            // Exact string match: any other content, including null or a different case, is valued
            // as cash at 80000. Example: a Gold cart adds 150000 to totaltake.
            if (type == "Diamonds")
            {
                return 300000;
            }
            if (type == "Gold")
            {
                return 150000;
            }
            return 80000;
        }

        /// <summary>
        /// The animation stages that run each frame once something has started them.
        /// </summary>
        private void stages()
        {
            // Key turn at a gate, set up by simpleanimation.
            if (simpleanim == 0 && Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, animindexi))
            {
                // Stage 0 waits, frame after frame, for animindexi to load and then plays panimi;
                // GameTime is stored to time the 3000 ms key turn.
                playanim(Game.Player.Character, animindexi, panimi);
                saindex = Game.GameTime;
                simpleanim = 1;
            }
            if (simpleanim == 1 && Game.GameTime > saindex + 3000)
            {
                // After 3 s the looping clip is stopped and the prop picked by gatenumber is
                // unfrozen; clearing its g1f, g2f or g3f flag stops islandbank() from offering
                // that gate again.
                Game.Player.Character.Task.ClearAll();
                if (gatenumber == 1) { g1f = false; g1.FreezePosition = false; }
                if (gatenumber == 2) { g2f = false; g2.FreezePosition = false; }
                if (gatenumber == 3) { g3f = false; g3.FreezePosition = false; }
                UI.Notify("Gate unlocked.");
                simpleanim = -1;
            }

            // Trolley grab.
            if (tl1i == 20)
            {
                // Stage 20 requests the dictionary every frame until it has loaded, so the grab
                // may begin some frames after E was pressed.
                eqbag(true);
                Function.Call(Hash.REQUEST_ANIM_DICT, "anim@heists@ornate_bank@grab_cash");
                if (Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, "anim@heists@ornate_bank@grab_cash"))
                {
                    playanim(Game.Player.Character, "anim@heists@ornate_bank@grab_cash", "grab");
                    playergrabcasht1 = Game.GameTime;
                    tl1i = 21;
                }
            }
            if (tl1i == 21 && Game.GameTime > playergrabcasht1 + 6000)
            {
                // After 6 s the cart pays by vaultcontstring, and lindexphasenum (1 to 4) picks
                // which of v1l to v4l is set, so neither the player nor the looter is offered that
                // cart again.
                totaltake += trollyworth(vaultcontstring);
                removeblip(vaultt1blip);
                if (lindexphasenum == 1) { v1l = true; }
                if (lindexphasenum == 2) { v2l = true; }
                if (lindexphasenum == 3) { v3l = true; }
                if (lindexphasenum == 4) { v4l = true; }
                // The exit clip gets 1500 ms before stage 22 clears the tasks and turns lootcam
                // off.
                playanim(Game.Player.Character, "anim@heists@ornate_bank@grab_cash", "exit");
                playergrabcasht1 = Game.GameTime;
                tl1i = 22;
            }
            if (tl1i == 22 && Game.GameTime > playergrabcasht1 + 1500)
            {
                Game.Player.Character.Task.ClearAll();
                lootcam = false;
                tl1i = -1;
            }

            // Table grab: the stack leaves the table and goes into the bag at the points of the
            // grab that createtablelootingscene chose.
            if (cashtablelooting1index2 == 30 && Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, cashorgoldanimtable21))
            {
                eqbag(true);
                playanim(Game.Player.Character, cashorgoldanimtable21, cashorgoldanimtable22);
                cashanimt1int = Game.GameTime;
                cashtablelooting1index2 = 31;
            }
            // All three steps count from one start time: the stack vanishes at tablerangefloat2 of
            // the 4000 ms clip and pays at bagrangefloat2, so 0.3 and 0.6 would give 1200 ms and
            // 2400 ms; stage 33 ends the grab at 4000 ms.
            if (cashtablelooting1index2 == 31 && Game.GameTime > cashanimt1int + 4000 * tablerangefloat2)
            {
                cashprop2.Delete();
                removeblip(cashtable1blip2);
                cashtablelooting1index2 = 32;
            }
            if (cashtablelooting1index2 == 32 && Game.GameTime > cashanimt1int + 4000 * bagrangefloat2)
            {
                // The amount follows textlooting, not the prop model: Gold pays 45000 and any
                // other text 20000. Comparing cashprop2 with each table prop sets the flag of just
                // the stack taken.
                if (textlooting == "Gold") { totaltake += 45000; } else { totaltake += 20000; }
                if (cashprop2 == sideloot) { sidelooted = true; }
                if (cashprop2 == blp1) { b1l = true; }
                if (cashprop2 == blp2) { b2l = true; }
                cashtablelooting1index2 = 33;
            }
            if (cashtablelooting1index2 == 33 && Game.GameTime > cashanimt1int + 4000)
            {
                Game.Player.Character.Task.ClearAll();
                lootcam = false;
                cashtablelooting1index2 = -1;
            }

            // Deposit boxes: second2 boxes are drilled one after another with the lockbox
            // dictionaries requested beforehand.
            if (dbai == 10)
            {
                // (4 - second2) numbers the box: with second2 at 3 the dictionary ends in
                // lockbox_01@male@, and each drilled box lowers second2 and raises that number.
                // Stage 10 waits until the dictionary has loaded.
                string drilldict = "anim_heist@hs3f@ig10_lockbox_drill@" + drillpatern + "@lockbox_0" + (4 - second2) + "@male@";
                if (Function.Call<bool>(Hash.HAS_ANIM_DICT_LOADED, drilldict))
                {
                    playanim(Game.Player.Character, drilldict, "action");
                    drilltimer = Game.GameTime;
                    dbai = 11;
                }
            }
            if (dbai == 11 && Game.GameTime > drilltimer + 3000)
            {
                // Each box pays a random amount from the native's 2000 to 10000 range after 3 s of
                // drilling. Example: second2 at 2 drops to 1, so stage 10 drills once more; at 1
                // it drops to 0 and stage 12 ends the scene.
                randreward = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 2000, 10000);
                totaltake += randreward;
                UI.ShowSubtitle("Deposit box: ~g~$" + randreward, 2000);
                second2 = second2 - 1;
                if (second2 > 0) { dbai = 10; } else { dbai = 12; }
            }
            if (dbai == 12)
            {
                Game.Player.Character.Task.ClearAll();
                removeblip(depoblip);
                // Phase 2 marks the second box set as done, and phases 0 and 1 both mark the
                // first; clearing lootingdisabled lets looting() offer prompts again.
                if (dindexphasenum == 2) { depo22done = true; } else { depo1done = true; }
                lootingdisabled = false;
                dbai = -1;
            }

            // The island bank's guard sees a drawn weapon on camera after the CCTV delay, unless
            // he is dead by then.
            if (heistactive && mai == 0 && camalerted && !alerted && Game.GameTime > camtime + 10000 && exists(ofped) && ofped.IsAlive)
            {
                alert();
            }
        }

        /// <summary>
        /// Inside the island bank: the exits, the alarm, keys and gates and the vault terminal.
        /// </summary>
        private void islandbank()
        {
            // Drawing any weapon other than Unarmed while ofped exists and is alive calls
            // camalert(), as long as neither alert flag is set yet.
            if (!alerted && !camalerted && exists(ofped) && ofped.IsAlive && Game.Player.Character.Weapons.Current.Hash != WeaponHash.Unarmed)
            {
                camalert();
            }
            if (alerted && !cowering)
            {
                // cowering is set before the call, so cower() runs once after the alert instead of
                // every frame.
                cowering = true;
                cower();
            }
            // While any animation stage runs, no prompt is shown or taken, so holding E through a
            // grab cannot also trigger an exit or a second action.
            if (simpleanim != -1 || tl1i != -1 || cashtablelooting1index2 != -1 || dbai != -1)
            {
                return;
            }

            if (near(bankfront, 1.5f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to leave the bank.");
                // The front exit answers within 1.5 m and the back exit within 2 m.
                if (Game.IsKeyPressed(Keys.E)) { exit(0); return; }
            }
            if (near(bankback, 2f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to leave by the back.");
                if (Game.IsKeyPressed(Keys.E)) { exit(1); return; }
            }

            if (!haskeys && exists(key1) && near(key1.Position, 1.5f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to take the keys.");
                // Either key prop sets haskeys; once one is taken, the other is no longer offered.
                if (Game.IsKeyPressed(Keys.E)) { key1.Delete(); haskeys = true; UI.Notify("Keys taken."); }
            }
            if (!haskeys && exists(key2) && near(key2.Position, 1.5f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to take the keys.");
                if (Game.IsKeyPressed(Keys.E)) { key2.Delete(); haskeys = true; UI.Notify("Keys taken."); }
            }
            // A gate is offered only while its g1f, g2f or g3f flag is still set; gate() does the
            // key check and the prompt.
            if (g1f && exists(g1) && near(g1.Position, 2f)) { gate(1); }
            if (g2f && exists(g2) && near(g2.Position, 2f)) { gate(2); }
            if (g3f && exists(g3) && near(g3.Position, 2f)) { gate(3); }

            if (!vdoorop && exists(termp) && near(termp.Position, 1.5f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to hack the vault terminal.");
                // resethack() runs before each attempt, and hackstage 0 makes onTick hand every
                // later frame to fingerprint() until the hack ends.
                if (Game.IsKeyPressed(Keys.E)) { resethack(); hackstage = 0; }
            }
        }

        private void gate(int n)
        {
            if (!haskeys)
            {
                // Without keys the gate only shows this hint, and E does nothing.
                displayhelp("You need the ~y~keys ~w~to open this gate.");
                return;
            }
            displayhelp("Press ~INPUT_CONTEXT~ to unlock the gate.");
            if (Game.IsKeyPressed(Keys.E))
            {
                // stages() reads gatenumber 3 s later to unfreeze the right prop;
                // simpleanimation() sets up the stage-0 key turn.
                gatenumber = n;
                simpleanimation(Game.Player.Character.Position, Game.Player.Character.Rotation, "anim@scripted@heist@ig13_jailor_key_turn@male@", "action", "action_keys", "bkr_prop_jailer_keys_01a", false, "", "");
            }
        }

        /// <summary>
        /// The fingerprint minigame: bar n has to show slice n. Up and Down pick a bar, Left and
        /// Right turn its slice, Backspace leaves and resets the layout.
        /// </summary>
        private void fingerprint()
        {
            // All sprites are drawn again every frame because drawn sprites last a single frame;
            // the selector is skipped until hackdict has streamed in.
            cayobackground(hackdict, "background");
            bigprint(hackdict, "fingerprint_hacking_minigame_fingerprints_01");
            cayobar1(hackdict, cayos1, cayogreen);
            cayobar2(hackdict, cayos2, cayogreen);
            cayobar3(hackdict, cayos3, cayogreen);
            cayobar4(hackdict, cayos4, cayogreen);
            cayobar5(hackdict, cayos5, cayogreen);
            cayobar6(hackdict, cayos6, cayogreen);
            cayobar7(hackdict, cayos7, cayogreen);
            cayobar8(hackdict, cayos8, cayogreen);
            if (Function.Call<bool>(Hash.HAS_STREAMED_TEXTURE_DICT_LOADED, hackdict))
            {
                Function.Call(Hash.DRAW_SPRITE, hackdict, "selector", spriteXselect, spriteYselect, 0.24f, 0.07f, 0f, 255, 255, 255, 255);
            }

            // Backspace abandons the hack and resets it, so a later E at the terminal or laptop
            // starts over.
            if (Game.IsKeyPressed(Keys.Back))
            {
                hackstage = -1;
                resethack();
                return;
            }
            // While a key is held the selector moves 0.07 every frame, kept between about 0.36 and
            // 0.84, the span of the eight bars.
            if (Game.IsKeyPressed(Keys.Up) && spriteYselect > 0.36f)
            {
                spriteYselect -= 0.07f;
            }
            if (Game.IsKeyPressed(Keys.Down) && spriteYselect < 0.84f)
            {
                spriteYselect += 0.07f;
            }
            int step = 0;
            // Left adds 7, which modulo 8 turns back one slice, and Right adds 1: slice 0 with
            // Left becomes 7, slice 7 with Right becomes 0. With both held, Right wins because it
            // is read last.
            if (Game.IsKeyPressed(Keys.Left)) { step = 7; }
            if (Game.IsKeyPressed(Keys.Right)) { step = 1; }
            if (step != 0)
            {
                // The bars are 0.07 apart from 0.358, so the selector's height names the bar.
                int bar = (int)Math.Round((spriteYselect - 0.358f) / 0.07f);
                if (bar == 0) { hackone = (hackone + step) % 8; }
                if (bar == 1) { hacktwo = (hacktwo + step) % 8; }
                if (bar == 2) { hackthree = (hackthree + step) % 8; }
                if (bar == 3) { hackfour = (hackfour + step) % 8; }
                if (bar == 4) { hackfive = (hackfive + step) % 8; }
                if (bar == 5) { hacksix = (hacksix + step) % 8; }
                if (bar == 6) { hackseven = (hackseven + step) % 8; }
                if (bar == 7) { hackeight = (hackeight + step) % 8; }
                selectslices();
            }

            // Checked every frame; with bars and slices both counted from 0, bar n must hold slice
            // n, so hackone is 0 and hackeight is 7.
            if (hackone == 0 && hacktwo == 1 && hackthree == 2 && hackfour == 3 && hackfive == 4 && hacksix == 5 && hackseven == 6 && hackeight == 7)
            {
                hackstage = -1;
                UI.Notify("Hack complete.");
                // mai 0 means the island bank: the vault door turns to heading 118.7139, the
                // terminal blip goes and spawnvault() runs. Otherwise it is the crew heist's
                // laptop, so bhacked opens the basement doors in lobby() and facilitydoor is
                // hidden with its collision off.
                if (mai == 0)
                {
                    vdoorop = true;
                    vdoor.Rotation = new Vector3(0f, 0f, 118.7139f);
                    removeblip(termb);
                    spawnvault();
                }
                else
                {
                    bhacked = true;
                    facilitydoor.IsVisible = false;
                    facilitydoor.HasCollision = false;
                }
            }
        }

        /// <summary>
        /// E beside loot that is still there starts the matching looting stages.
        /// </summary>
        private void looting()
        {
            // Nothing is offered while any stage runs or lootingdisabled is set, so only one
            // looting scene runs at a time.
            if (tl1i != -1 || cashtablelooting1index2 != -1 || dbai != -1 || lootingdisabled || simpleanim != -1)
            {
                return;
            }
            // Carts are offered only once vlspawned is set, each within 1.8 m until its v1l to v4l
            // flag is set.
            if (vlspawned)
            {
                if (!v1l && exists(vlp1) && near(vlp1.Position, 1.8f)) { trolley(vlp1, vl1b, vaultcontstring2, 1); }
                if (!v2l && exists(vlp2) && near(vlp2.Position, 1.8f)) { trolley(vlp2, vl2b, vaultcontstring3, 2); }
                if (!v3l && exists(vlp3) && near(vlp3.Position, 1.8f)) { trolley(vlp3, vl3b, vaultcontstring4, 3); }
                if (!v4l && exists(vlp4) && near(vlp4.Position, 1.8f)) { trolley(vlp4, vl4b, vaultcontstring5, 4); }
            }
            if (!sidelooted && exists(sideloot) && near(sideloot.Position, 1.8f)) { table(sideloot, sideb, sidemodel); }
            if (!b1l && exists(blp1) && near(blp1.Position, 1.8f)) { table(blp1, bl1b, bmodel); }
            if (!b2l && exists(blp2) && near(blp2.Position, 1.8f)) { table(blp2, bl2b, bmodel); }
            // The first box set is offered only when it is a different prop from depobocprop22, so
            // one shared prop is offered just once, through the second prompt.
            if (!depo1done && exists(depobocprop2) && depobocprop2 != depobocprop22 && near(depobocprop2.Position, 1.8f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to drill the deposit boxes.");
                if (Game.IsKeyPressed(Keys.E))
                {
                    // The island bank passes no blip and phase 0, the crew heist objblip2 and
                    // phase 1; both phases mark depo1done once drilling ends.
                    if (mai == 0) { createdepositscene(depobocprop2, null, "pattern_02", 0); } else { createdepositscene(depobocprop2, objblip2, "pattern_02", 1); }
                }
            }
            if (!depo22done && exists(depobocprop22) && near(depobocprop22.Position, 1.8f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to drill the deposit boxes.");
                // Phase 2 makes stages() mark depo22done once drilling ends.
                if (Game.IsKeyPressed(Keys.E)) { createdepositscene(depobocprop22, objblip22, "pattern_03", 2); }
            }
        }

        private void trolley(Prop prop, Blip blip, string type, int index)
        {
            // The looter's cart is taken while the looter is at it.
            if (mai >= 105 && ptrolly >= 0 && ptrolly < 2 && whichtrolley == index)
            {
                return;
            }
            displayhelp("Press ~INPUT_CONTEXT~ to loot the " + type + ".");
            if (Game.IsKeyPressed(Keys.E))
            {
                createtrollylootingscene(prop, blip, type, index);
            }
        }

        private void table(Prop prop, Blip blip, string model)
        {
            displayhelp("Press ~INPUT_CONTEXT~ to take the stack.");
            if (Game.IsKeyPressed(Keys.E))
            {
                // Only the cash stack model is labelled Cash; every other model is looted as Gold.
                if (model == "h4_prop_h4_cash_stack_01a") { createtablelootingscene(prop, blip, "Cash"); } else { createtablelootingscene(prop, blip, "Gold"); }
            }
        }

        /// <summary>
        /// The crew heist, by mai: 2 in the safehouse, 101 and 102 the cutscene, 103 at the bank,
        /// 104 in the staff lobby, 105 in the open vault, 106 the way back to the safehouse.
        /// </summary>
        private void crewheist()
        {
            // Stage 2 waits within 20 m of the safehouse room. E starts a fresh take at 0 and
            // clears bhacked so the laptop has to be hacked again, and the return keeps the later
            // stages from running this frame.
            if (mai == 2 && near(safehouseroom, 20f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to start the heist.");
                if (Game.IsKeyPressed(Keys.E))
                {
                    heistactive = true;
                    totaltake = 0;
                    bhacked = false;
                    spawnguardscut();
                    enterbank(whichbank);
                }
                return;
            }
            if (mai == 101 && Function.Call<bool>(Hash.HAS_CUTSCENE_LOADED))
            {
                // Stage 101 waits, frame by frame, for the cutscene to load, then starts it and
                // fades in.
                Function.Call(Hash.START_CUTSCENE, 0);
                outfittimer2 = Game.GameTime;
                fade(true, 1000);
                mai = 102;
                return;
            }
            if (mai == 102)
            {
                // setOutfit runs on every frame the cutscene plays; on frames where it neither
                // plays nor has finished, nothing changes and the stage simply waits.
                if (Function.Call<bool>(Hash.IS_CUTSCENE_PLAYING))
                {
                    setOutfit(Game.Player.Character);
                }
                else if (Function.Call<bool>(Hash.HAS_CUTSCENE_FINISHED))
                {
                    Function.Call(Hash.REMOVE_CUTSCENE);
                    tp(bankoutside.X, bankoutside.Y, bankoutside.Z);
                    Game.Player.Character.Heading = 339f;
                    // setoutside gets a point 1.5 m along X from the player, with the same 339
                    // heading.
                    setoutside(new Vector3(bankoutside.X + 1.5f, bankoutside.Y, bankoutside.Z), 339f);
                    // crewready frees only the enabled peds and adds them to allies.
                    crewready(ap, ped1enabled);
                    crewready(bp, ped2enabled);
                    crewready(cp, ped3enabled);
                    // The player gets damage and control back only here, at the start of stage
                    // 103.
                    Game.Player.Character.IsInvincible = false;
                    Game.Player.CanControlCharacter = true;
                    lobbypeds();
                    // lobbyai 0 makes lobby() wait for the hold-up.
                    lobbyai = 0;
                    mai = 103;
                }
                return;
            }
            if (mai == 103)
            {
                lobby();
                return;
            }
            if (mai == 104 && exists(vaultt1prop) && near(vaultt1prop.Position, 2.5f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to open the vault.");
                if (Game.IsKeyPressed(Keys.E))
                {
                    // The vault door prop turns to heading 52.7964. Clearing v3l and v4l before
                    // spawnloot() makes carts 3 and 4 lootable again, and stage 105 sets the
                    // looter going.
                    vaultt1prop.Rotation = new Vector3(0f, 0f, 52.7964f);
                    v3l = false;
                    v4l = false;
                    spawnloot();
                    mai = 105;
                }
                return;
            }
            if (mai == 105 || mai == 106)
            {
                // looterstages() runs in both 105 and 106, so a looter already at work still
                // finishes after the player leaves the vault.
                looterstages();
            }
            if (mai == 105)
            {
                // Going more than 60 m from vaultroom marks the drop-off at outpos with a yellow
                // blip (sprite 40) and moves to stage 106; plb takes objblip.
                if (!near(vaultroom, 60f))
                {
                    spawnblip(outpos, "Safehouse", 40, BlipColor.Yellow, false, true, true, objblips);
                    plb = objblip;
                    mai = 106;
                }
                return;
            }
            if (mai == 106)
            {
                // Allies are told to follow on every frame of the drive back.
                allyfollownew();
                allyfollowveh();
                allyfollow2();
                // The drop-off counts only on foot within 5 m of outpos; at any wanted level the
                // help text asks the player to lose the police and nothing is paid.
                if (near(outpos, 5f) && !Game.Player.Character.IsInVehicle())
                {
                    if (Game.Player.WantedLevel == 0) { payout(); } else { displayhelp("Lose the ~r~cops ~w~before the drop-off."); }
                }
            }
        }

        private void crewready(Ped ped, bool enabled)
        {
            // A disabled ped is left untouched and never joins allies.
            if (enabled)
            {
                ped.FreezePosition = false;
                ped.HasCollision = true;
                ped.IsInvincible = false;
                allies.Add(ped);
            }
        }

        /// <summary>
        /// The bank lobby: threatening it, the laptop and the basement doors.
        /// </summary>
        private void lobby()
        {
            if (lobbyai == 0)
            {
                // Until the hold-up, allies are kept following each frame; drawing any weapon
                // within 20 m of lobbycentre calls cower(), starts the music event and moves to
                // stage 1.
                allyfollownew();
                if (near(lobbycentre, 20f) && Game.Player.Character.Weapons.Current.Hash != WeaponHash.Unarmed)
                {
                    cower();
                    music("GR_SELL_HILL_CLIMB_START");
                    // Zeroed timers let each crowd controller pick a target on the very next
                    // frame, since GameTime is already past 0.
                    lobbyaitimer = 0;
                    lobbyaitimer2 = 0;
                    lobbyaitimer3 = 0;
                    lobbyai = 1;
                }
            }
            if (lobbyai == 1 && hostagepeds.Count > 0)
            {
                // Only enabled peds whose role is Crowd Control aim, each with its own timer, so
                // they change targets independently of each other.
                if (ped1enabled && arole == "Crowd Control" && Game.GameTime > lobbyaitimer) { lobbyaitimer = aimnext(ap, lobbyaitimer); }
                if (ped2enabled && brole == "Crowd Control" && Game.GameTime > lobbyaitimer2) { lobbyaitimer2 = aimnext(bp, lobbyaitimer2); }
                if (ped3enabled && crole == "Crowd Control" && Game.GameTime > lobbyaitimer3) { lobbyaitimer3 = aimnext(cp, lobbyaitimer3); }
            }

            if (!bhacked && exists(laptopprop) && near(laptopprop.Position, 1.5f))
            {
                displayhelp("Press ~INPUT_CONTEXT~ to hack the laptop.");
                // Same minigame as the island terminal; because mai is not 0 here, success sets
                // bhacked.
                if (Game.IsKeyPressed(Keys.E)) { resethack(); hackstage = 0; }
            }
            // The doors answer within 2 m; before the hack they only show the hint.
            if (near(basementdoors, 2f))
            {
                if (!bhacked)
                {
                    displayhelp("The doors are locked. Hack the ~g~laptop ~w~first.");
                    return;
                }
                displayhelp("Press ~INPUT_CONTEXT~ to go down to the vault.");
                if (Game.IsKeyPressed(Keys.E))
                {
                    fade(false, 1000);
                    Wait(1000);
                    // slp is set before the staff lobby and its peds spawn, and the player is
                    // moved while the screen is black after the 1000 ms wait.
                    slp = true;
                    spawnstafflobby();
                    stafflobbypeds();
                    tp(stafflobbyin.X, stafflobbyin.Y, stafflobbyin.Z);
                    setoutside(new Vector3(stafflobbyin.X + 1.5f, stafflobbyin.Y, stafflobbyin.Z), 0f);
                    fade(true, 1000);
                    mai = 104;
                }
            }
        }

        /// <summary>
        /// Points a crew member at a random living hostage and returns when it changes target.
        /// </summary>
        private int aimnext(Ped ped, int timer)
        {
            // Picks an index from 0 to hostagepeds.Count - 1; when aimhostage gives null, the old
            // timer is returned, which has already passed, so the ped tries again next frame.
            cnum = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, hostagepeds.Count);
            sped = aimhostage(cnum);
            if (sped == null)
            {
                return timer;
            }
            // Aims with no time limit (-1) until the next pick. Example: settimer() giving 5000 at
            // GameTime 200000 means a new target after 205000.
            ped.Task.AimAt(sped, -1);
            return Game.GameTime + settimer();
        }

        /// <summary>
        /// The Looter, by ptrolly: -1 picks an unlooted cart and sends the looter, -2 on the way
        /// (tptotrolley's fallback), 1 looting, 2 done.
        /// </summary>
        private void looterstages()
        {
            // tptotrolley() runs first on every call, before any stage check.
            tptotrolley();
            if (ptrolly == -1)
            {
                // Later checks override earlier ones, so ap wins over bp and bp over cp when
                // several have the Looter role, and the highest unlooted cart is chosen: with only
                // v2l and v3l false, cart 3 is picked.
                looter = null;
                if (ped3enabled && crole == "Looter") { looter = cp; }
                if (ped2enabled && brole == "Looter") { looter = bp; }
                if (ped1enabled && arole == "Looter") { looter = ap; }
                pedloottrollyprop = null;
                if (!v1l) { pedloottrollyprop = vlp1; whichtrolley = 1; }
                if (!v2l) { pedloottrollyprop = vlp2; whichtrolley = 2; }
                if (!v3l) { pedloottrollyprop = vlp3; whichtrolley = 3; }
                if (!v4l) { pedloottrollyprop = vlp4; whichtrolley = 4; }
                // With no looter or no unlooted cart, the stage stays -1 and the pick is repeated
                // next frame.
                if (looter != null && pedloottrollyprop != null)
                {
                    looter.Task.GoTo(pedloottrollyprop.Position);
                    lootertimer = Game.GameTime;
                    ptrolly = -2;
                }
            }
            if (ptrolly == -2)
            {
                // Arrival means being within 1.5 m of the chosen cart.
                if (looter.Position.DistanceTo(pedloottrollyprop.Position) < 1.5f)
                {
                    // The player may have emptied this cart first; then another is picked.
                    if ((whichtrolley == 1 && v1l) || (whichtrolley == 2 && v2l) || (whichtrolley == 3 && v3l) || (whichtrolley == 4 && v4l) || (tl1i != -1 && lindexphasenum == whichtrolley))
                    {
                        ptrolly = -1;
                        return;
                    }
                    // The looter's grab uses the same clip as the player's trolley grab and pays
                    // after the same 6000 ms.
                    Function.Call(Hash.REQUEST_ANIM_DICT, "anim@heists@ornate_bank@grab_cash");
                    playanim(looter, "anim@heists@ornate_bank@grab_cash", "grab");
                    pldt = Game.GameTime;
                    ptrolly = 1;
                }
            }
            if (ptrolly == 1 && Game.GameTime > pldt + 6000)
            {
                // Each cart pays trollyworth of its own content string, and its blip is removed
                // directly.
                if (whichtrolley == 1) { v1l = true; totaltake += trollyworth(vaultcontstring2); vl1b.Remove(); }
                if (whichtrolley == 2) { v2l = true; totaltake += trollyworth(vaultcontstring3); vl2b.Remove(); }
                if (whichtrolley == 3) { v3l = true; totaltake += trollyworth(vaultcontstring4); vl3b.Remove(); }
                if (whichtrolley == 4) { v4l = true; totaltake += trollyworth(vaultcontstring5); vl4b.Remove(); }
                looter.Task.ClearAll();
                UI.Notify("The looter has emptied a cart.");
                // Stage 2 is final here: nothing in this method sets ptrolly back to -1, so each
                // pass through -1 empties at most one cart.
                ptrolly = 2;
            }
        }
    }
}
