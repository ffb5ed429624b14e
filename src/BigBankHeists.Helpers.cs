/*
 * Provides helpers for a GTA script: help text, sprite drawing, teleporting, toggling the bag
 * outfit piece, and spawning blips, props, vehicles and peds that are recorded in fields and lists
 * shared across the partial class. The spawners block the script with Wait until a model loads and
 * the entity exists. They then leave the newest entity in temproprdr, tveh or tped for the caller
 * to read right after the call; spawnattatchedprop relies on this by comparing temproprdr before
 * and after spawning. A drawn sprite lasts one frame, so the drawing helpers must be called every
 * tick, and each requests its texture dictionary on frames where it is not yet loaded.
 */
using GTA;
using GTA.Math;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Font = GTA.Font;
using static GTA.Native.Function;
using static GTA.Native.Hash;
namespace BigBankHeists
{
    public partial class BigBankHeists : GTA.Script
    {
        private void displayhelp(string text)
        {
            // The three natives must run in this order: set the format, add the string, then
            // display it. Otherwise the help box has no text to show.
            Call(_SET_TEXT_COMPONENT_FORMAT, "STRING");
            Call(ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, text);
            Call(_DISPLAY_HELP_TEXT_FROM_STRING_LABEL, 0, 0, 1, -1);
        }

        /// <summary>
        /// Only records the prop, blip and label in shared fields and picks animation values. It
        /// plays nothing itself.
        /// </summary>
        private void createtablelootingscene(Prop loot, Blip blip, string text)
        {
            cashnuts = false;
            lootcam = true;
            backingass2 = false;
            cashtable1blip2 = blip;
            textlooting = text;
            cashprop2 = loot;
            // The comparison is exact and case-sensitive, so "gold" or any other label goes to the
            // cash branch. For example, "Cash" gives grab_cash with ranges 0.45 and 0.4.
            if (text == "Gold" || text == "Drives")
            {
                tablerangefloat2 = 0.33f;
                bagrangefloat2 = 0.36f;
                cashorgoldanimtable22 = "grab_gold";
                cashorgoldanimtable21 = "anim@scripted@heist@ig1_table_grab@gold@male@";
            }
            else
            {
                tablerangefloat2 = 0.45f;
                bagrangefloat2 = 0.4f;
                cashorgoldanimtable22 = "grab_cash";
                cashorgoldanimtable21 = "anim@scripted@heist@ig1_table_grab@cash@male@";
            }
            // This is set last, after every other field for the scene has been filled in.
            cashtablelooting1index2 = 30;
        }

        private void tp(float x, float y, float z)
        {
            // Moves the player ped straight to the given coordinates, with no ground or collision
            // check.
            Call(SET_ENTITY_COORDS, Game.Player.Character, x, y, z);
        }

        private void eqbag(bool on)
        {
            if (on)
            {
                // Model is compared by its hash, using the implicit conversion from a model name
                // string. Any model other than player_zero, player_one and player_two gets
                // component 5, drawable 45 when on and 0 when off.
                if (Game.Player.Character.Model != "player_zero" && Game.Player.Character.Model != "player_two" && Game.Player.Character.Model != "player_one")
                {
                    Call(SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 45, 0, 2);
                }
                else
                {
                    // The three named models use component 9 instead, drawable 1 when on and 0
                    // when off.
                    Call(SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 1, 0, 2);
                }
            }
            else
            {
                if (Game.Player.Character.Model != "player_zero" && Game.Player.Character.Model != "player_two" && Game.Player.Character.Model != "player_one")
                {
                    Call(SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 0, 0, 2);
                }
                else
                {
                    Call(SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 2);
                }
            }
        }

        private void TakeDrawSprite()
        {
            // Values are screen fractions, so (0.85, 0.97) centres a 0.21 by 0.04 black bar near
            // the bottom-right corner.
            float x = 0.85f;
            float posY = 0.97f;
            float width = 0.21f;
            float height = 0.04f;
            float heading = 0.0f;
            Color color = Color.White;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, "timerbars"))
            {
                Call(DRAW_SPRITE, "timerbars", "all_black_bg", x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                // On the first call nothing is drawn; the bar appears on a later frame once the
                // dictionary has loaded.
                Call(REQUEST_STREAMED_TEXTURE_DICT, "timerbars", false);
            }
        }

        private void spawnblip(Vector3 pos, string name, int sprite, BlipColor color, bool isshortrange, bool showroute, bool addtolist, List<Blip> list)
        {
            // The new blip is also kept in objblip, so callers can adjust the latest blip after
            // this returns.
            objblip = World.CreateBlip(pos);
            objblip.Sprite = (BlipSprite)sprite;
            objblip.Color = color;
            objblip.Name = name;
            objblip.ShowRoute = showroute;
            objblip.IsShortRange = isshortrange;
            if (addtolist)
            {
                // When addtolist is true, the blip is stored in the objblips field.
                objblips.Add(objblip);
            }
        }

        private void spawnproptolistrdr(string modelname, Vector3 pos, Vector3 rot, bool freeze, bool collision, List<Prop> list)
        {
            Model model = new Model(modelname);
            // Requests the model with a 10000 ms timeout. An invalid model, or one not in the CD
            // image, spawns nothing and leaves temproprdr and every list untouched.
            model.Request(10000);
            if (model.IsValid && model.IsInCdImage)
            {
                // Cleared only inside this branch, so a failed model keeps the previous prop in
                // temproprdr.
                temproprdr = null;
                while (!model.IsLoaded) Wait(50);
                temproprdr = World.CreateProp(model, pos, rot, false, false);
                while (!Call<bool>(DOES_ENTITY_EXIST, temproprdr)) Wait(50);
                if (deco)
                {
                    Wait(100);
                }
                temproprdr.HasCollision = collision;
                // nextnocollision overrides the collision argument and forces collision off.
                if (nextnocollision)
                {
                    temproprdr.HasCollision = false;
                }
                temproprdr.FreezePosition = freeze;

                // Pillars are also tracked in lobaylist, but only while mai is below 107.
                if (modelname == "ch_prop_ch_lobay_pillar" && mai < 107)
                {
                    lobaylist.Add(temproprdr);
                }
                if (isdepolist)
                {
                    depolist.Add(temproprdr);
                }
                list.Add(temproprdr);
                // The prop was just appended, so this is the last index. A list holding 4 props
                // gives 4.
                lastpropindex = list.IndexOf(temproprdr);
            }
        }

        private Vehicle spawnvehicle(Model name, Vector3 pos, Vector3 rot, VehicleLockStatus lockcar)
        {
            // Spawned with heading 0, then the full rotation is applied once the entity exists.
            // The model is not checked before creation.
            Vehicle vehtemp = World.CreateVehicle(name, pos, 0f);
            while (!Call<bool>(DOES_ENTITY_EXIST, vehtemp)) Wait(50);
            tveh = vehtemp;
            tveh.Rotation = rot;
            tveh.LockStatus = lockcar;
            // Every spawned vehicle is kept in vehlist2 and is also returned.
            vehlist2.Add(tveh);
            return tveh;
        }

        private void spawnattatchedprop(string model, Vector3 pos, Vector3 rot, Prop parent)
        {
            Prop lastprop = temproprdr;
            // Spawned frozen with collision into attatchlist. pos and rot are then reused as the
            // attach offset and rotation relative to the parent.
            spawnproptolistrdr(model, pos, rot, true, true, attatchlist);
            // A model that spawns nothing leaves the previous prop in temproprdr, so nothing is
            // attached.
            if (temproprdr == lastprop) return;
            // Attaches to bone index 0 of the parent.
            temproprdr.AttachTo(parent, 0, pos, rot);
            // Collision is set again after attaching, following nextnocollision.
            if (nextnocollision)
            {
                temproprdr.HasCollision = false;
            }
            else
            {
                temproprdr.HasCollision = true;
            }
        }

        private void spawnpedtolist(string modelname, Vector3 pos, float heading, bool addtohostagelist, bool givegun, GTA.Native.WeaponHash gun, bool equip)
        {
            // Both "tmh" and "tmh2" resolve to the model name held in the tmh field.
            if (modelname == "tmh")
            {
                modelname = tmh;
            }
            if (modelname == "tmh2")
            {
                modelname = tmh;
            }
            Model model = new Model(modelname);
            model.Request(10000);
            if (model.IsValid && model.IsInCdImage)
            {
                // The load wait is bounded here, unlike the prop spawner: three 50 ms waits and
                // one 2000 ms wait, after which the ped is created whatever the load state.
                if (!model.IsLoaded) Wait(50);
                if (!model.IsLoaded) Wait(50);
                if (!model.IsLoaded) Wait(50);
                if (!model.IsLoaded) Wait(2000);
                Ped temp = World.CreatePed(model, pos, heading);
                while (!Call<bool>(DOES_ENTITY_EXIST, temp)) Wait(50);
                if (givegun)
                {
                    // The weapon comes with 999 rounds, and equip decides whether it is put in
                    // hand.
                    temp.Weapons.Give(gun, 999, equip, true);
                }
                temp.RandomizeOutfit();
                tped = temp;
                // Without atl, the ped is spawned and left in tped but added to no list.
                if (atl)
                {
                    pedlist.Add(temp);
                    if (addtohostagelist)
                    {
                        // Hostages get these attributes set and have non-temporary events blocked
                        // before being added to hostagepeds.
                        Call(SET_PED_FLEE_ATTRIBUTES, temp, 0, 0);

                        Call(SET_PED_COMBAT_ATTRIBUTES, temp, 17, 1);
                        Call(SET_PED_FLEE_ATTRIBUTES, temp, 0, 0);

                        Call(SET_PED_COMBAT_ATTRIBUTES, temp, 17, 1);


                        Call(SET_BLOCKING_OF_NON_TEMPORARY_EVENTS, temp, true);

                        hostagepeds.Add(temp);
                    }
                    // Checked against the name after tmh substitution. When enems is set, any ped
                    // goes to coppeds; a ped can be in both hostagepeds and coppeds.
                    if (modelname == "s_m_y_cop_01" || modelname == "s_m_y_swat_01" || enems)
                    {
                        coppeds.Add(temp);

                        // The relationship group is the hash of "bagbigbank".
                        tped.RelationshipGroup = Game.GenerateHash("bagbigbank");
                    }
                }
            }
        }

        private void cayobackground(string textureDict, string textureName)
        {
            // Phone input is disabled only for this frame, so the call must repeat every tick
            // while the background shows.
            Game.DisableControlThisFrame(2, GTA.Control.Phone);
            // Centre (0.5, 0.5) with size 1 by 1 covers the whole screen. LawnGreen is passed as
            // the tint.
            float x = 0.5f;
            float posY = 0.5f;
            float width = 1f;
            float height = 1f;
            float heading = 0.0f;
            Color color = Color.LawnGreen;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        private void bigprint(string textureDict, string textureName)
        {
            // Draws a 0.25 by 0.5 sprite centred at (0.63, 0.6), tinted LawnGreen.
            float x = 0.63f;
            float posY = 0.6f;
            float width = 0.25f;
            float height = 0.5f;
            float heading = 0.0f;
            Color color = Color.LawnGreen;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        /// <summary>
        /// cayobar1 to cayobar8 share x 0.326, width 0.24 and height 0.07, and differ only in posY,
        /// which steps by 0.07. Because the step equals the height, the bars stack edge to edge:
        /// bar 1 spans 0.323 to 0.393 and bar 2 spans 0.393 to 0.463.
        /// </summary>
        private void cayobar1(string textureDict, string textureName, Color colora)
        {
            float x = 0.326f;
            float posY = 0.358f;
            float width = 0.24f;
            float height = 0.07f;
            float heading = 0.0f;
            Color color = colora;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        /// <summary>
        /// Second bar, centred at 0.428, directly below bar 1.
        /// </summary>
        private void cayobar2(string textureDict, string textureName, Color colora)
        {
            float x = 0.326f;
            float posY = 0.428f;
            float width = 0.24f;
            float height = 0.07f;
            float heading = 0.0f;
            Color color = colora;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        /// <summary>
        /// Third bar, at 0.498.
        /// </summary>
        private void cayobar3(string textureDict, string textureName, Color colora)
        {
            float x = 0.326f;
            float posY = 0.498f;
            float width = 0.24f;
            float height = 0.07f;
            float heading = 0.0f;
            Color color = colora;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        /// <summary>
        /// Fourth bar, at 0.568.
        /// </summary>
        private void cayobar4(string textureDict, string textureName, Color colora)
        {
            float x = 0.326f;
            float posY = 0.568f;
            float width = 0.24f;
            float height = 0.07f;
            float heading = 0.0f;
            Color color = colora;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        /// <summary>
        /// Fifth bar, at 0.638.
        /// </summary>
        private void cayobar5(string textureDict, string textureName, Color colora)
        {
            float x = 0.326f;
            float posY = 0.638f;
            float width = 0.24f;
            float height = 0.07f;
            float heading = 0.0f;
            Color color = colora;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        /// <summary>
        /// Sixth bar, at 0.708.
        /// </summary>
        private void cayobar6(string textureDict, string textureName, Color colora)
        {
            float x = 0.326f;
            float posY = 0.708f;
            float width = 0.24f;
            float height = 0.07f;
            float heading = 0.0f;
            Color color = colora;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        /// <summary>
        /// Seventh bar, at 0.778.
        /// </summary>
        private void cayobar7(string textureDict, string textureName, Color colora)
        {
            float x = 0.326f;
            float posY = 0.778f;
            float width = 0.24f;
            float height = 0.07f;
            float heading = 0.0f;
            Color color = colora;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }

        /// <summary>
        /// Eighth and lowest bar, at 0.848; its lower edge is at 0.883.
        /// </summary>
        private void cayobar8(string textureDict, string textureName, Color colora)
        {
            float x = 0.326f;
            float posY = 0.848f;
            float width = 0.24f;
            float height = 0.07f;
            float heading = 0.0f;
            Color color = colora;
            if (Call<bool>(HAS_STREAMED_TEXTURE_DICT_LOADED, textureDict))
            {
                Call(DRAW_SPRITE, textureDict, textureName, x, posY, width, height, heading, color.R, color.G, color.B, color.A);
            }
            else
            {
                Call(REQUEST_STREAMED_TEXTURE_DICT, textureDict, false);
            }
        }
    }
}
