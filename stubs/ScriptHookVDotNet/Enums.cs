// Stand-in for the game's script API (ScriptHookVDotNet v2), written for running the script
// outside the game; this is not the real library.
namespace GTA.Native
{
    // Native hashes. The three the sources cast from hex (SET_PED_COMPONENT_VARIATION,
    // SET_PED_PROP_INDEX, SET_MINIMAP_IN_PROLOGUE) must match; the rest are the game's values as
    // far as known. The stand-in relies only on their being distinct: Function's dispatch switch
    // would not compile with two equal values.
    public enum Hash : ulong
    {
        /// <summary>
        /// Only the natives this script calls are listed; the library's Hash enum lists the game's
        /// natives in general.
        /// </summary>
        ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME = 0x6C188BE134E074AA,
        CLEAR_TIMECYCLE_MODIFIER = 0x0F07E7745A236711,
        DOES_BLIP_EXIST = 0xA6DB27D19ECBB7DA,
        DOES_ENTITY_EXIST = 0x7239B21A38F536BA,
        DRAW_RECT = 0x3A618A217E5154F0,
        DRAW_SPRITE = 0xE7FFAE5EBF23D890,
        GET_CLOCK_HOURS = 0x25223CA6B4D20B7F,
        GET_PED_DRAWABLE_VARIATION = 0x67F3780DD425D4FC,
        GET_PED_GROUP_INDEX = 0xF162E133B4E7A675,
        GET_PED_PROP_INDEX = 0x898CC20EA75BACD8,
        GET_PED_PROP_TEXTURE_INDEX = 0xE131A28626F81AB2,
        GET_PED_TEXTURE_VARIATION = 0x04A355E041E004E6,
        GET_RANDOM_INT_IN_RANGE = 0xD53343AA4FB7DD28,
        GET_SYNCHRONIZED_SCENE_PHASE = 0xE4A310B1D7FA73CC,
        GET_TEXTURE_RESOLUTION = 0x35736EE65BD00C11,
        HAS_ANIM_DICT_LOADED = 0xD031A9162D01088C,
        HAS_CUTSCENE_FINISHED = 0x7C0A893088881D57,
        HAS_CUTSCENE_LOADED = 0xC59F528E9AB9F339,
        HAS_STREAMED_TEXTURE_DICT_LOADED = 0x0145F696AAAAD2E4,
        IS_CUTSCENE_PLAYING = 0xD3C2E180A40F031E,
        LOAD_STREAM = 0x1F1F957154EC51DF,
        PLAY_SOUND_FRONTEND = 0x67C540AA08E4A6F5,
        REMOVE_CUTSCENE = 0x440AF51A3462B86F,
        REMOVE_IPL = 0xEE6C5AD3ECE0A82D,
        REQUEST_ANIM_DICT = 0xD3BD40951412FEF6,
        REQUEST_CUTSCENE = 0x7A86743F475D9E09,
        REQUEST_IPL = 0x41B4893843BBDB74,
        REQUEST_SCRIPT_AUDIO_BANK = 0x2F844A8B08D76685,
        REQUEST_STREAMED_TEXTURE_DICT = 0xDFA2EF8E04127DD5,
        SET_AUDIO_FLAG = 0xB9EFD5C25018725A,
        SET_BLOCKING_OF_NON_TEMPORARY_EVENTS = 0x9F8AA94D6D97DBF4,
        SET_ENTITY_COORDS = 0x06843DA7060A026B,
        SET_MINIMAP_IN_PROLOGUE = 0x9133955F1A2DA957,
        SET_PED_COMBAT_ATTRIBUTES = 0x9F7794730795E019,
        SET_PED_COMPONENT_VARIATION = 0x262B14F48D29DE80,
        SET_PED_FLEE_ATTRIBUTES = 0x70A2D1137C8ED7C9,
        SET_PED_KEEP_TASK = 0x971D38760FBC02EF,
        SET_PED_PROP_INDEX = 0x93376B65A266EB5F,
        SET_SYNCHRONIZED_SCENE_RATE = 0xB6C49F8A5E295A5D,
        SET_TIMECYCLE_MODIFIER = 0x2C933ABF17A1DF41,
        START_CUTSCENE = 0x186D5CB5E7B0FF7B,
        TASK_PLAY_ANIM = 0xEA47FE3719165B94,
        TRIGGER_MUSIC_EVENT = 0x706D57B0F50DA710,
        _DISPLAY_HELP_TEXT_FROM_STRING_LABEL = 0x238FFE5C7B0498A6,
        _SET_TEXT_COMPONENT_FORMAT = 0x8509B634FBE7DA11,
    }

    // Weapon hashes: the game's one-at-a-time hash of "weapon_<name>".
    public enum WeaponHash : uint
    {
        Unarmed = 0xA2719263, Dagger = 0x92A27487, Bat = 0x958A4A8F, BattleAxe = 0xCD274149,
        Bottle = 0xF9E6AA4B, Crowbar = 0x84BD7BFD, Flashlight = 0x8BB05FD7, GolfClub = 0x440E4788,
        Hammer = 0x4E875F73, Hatchet = 0xF9DCBF2D, Knife = 0x99B507EA, Knuckle = 0xD8DF3C3C,
        Machete = 0xDD5DF8D9, SwitchBlade = 0xDFE37640, Pistol = 0x1B06D571, PistolMk2 = 0xBFE256D4,
        CombatPistol = 0x5EF9FEC4, APPistol = 0x22D8FE39, Pistol50 = 0x99AEEB3B,
        SNSPistol = 0xBFD21232, HeavyPistol = 0xD205520E, VintagePistol = 0x083839C4,
        MarksmanPistol = 0xDC4DB296, Revolver = 0xC1B3C3D1, DoubleAction = 0x97EA20B8,
        CeramicPistol = 0x2B5EF5EC, NavyRevolver = 0x917F6C8C, MicroSMG = 0x13532244, SMG = 0x2BE6766B,
        SMGMk2 = 0x78A97CD0, AssaultSMG = 0xEFE7E2DF, CombatPDW = 0x0A3D4D34,
        MachinePistol = 0xDB1AA450, MiniSMG = 0xBD248B55, PumpShotgun = 0x1D073A89,
        PumpShotgunMk2 = 0x555AF99A, SawnoffShotgun = 0x7846A318, AssaultShotgun = 0xE284C527,
        BullpupShotgun = 0x9D61E50F, Musket = 0xA89CB99E, HeavyShotgun = 0x3AABBBAA,
        AutoShotgun = 0x12E82D3D, AssaultRifle = 0xBFEFFF6D, AssaultRifleMk2 = 0x394F415C,
        CarbineRifle = 0x83BF0278, CarbineRifleMk2 = 0xFAD1F1C9, AdvancedRifle = 0xAF113F99,
        SpecialCarbine = 0xC0A3098D, SpecialCarbineMk2 = 0x969C3D67, BullpupRifle = 0x7F229F94,
        BullpupRifleMk2 = 0x84D6FAFD, CompactRifle = 0x624FE830, MG = 0x9D07F764,
        CombatMG = 0x7FD62962, CombatMGMk2 = 0xDBBD7280, Gusenberg = 0x61012683,
        SniperRifle = 0x05FC3C11, HeavySniper = 0x0C472FE2, HeavySniperMk2 = 0x0A914799,
        MarksmanRifle = 0xC734385A, MarksmanRifleMk2 = 0x6A6C02E0, GrenadeLauncher = 0xA284510B,
        RPG = 0xB1CA77B1, HomingLauncher = 0x63AB0442, Firework = 0x7F7497E5, Railgun = 0x6D544C99,
        CompactLauncher = 0x0781FE4A, EMPLauncher = 0xDB26713A, Minigun = 0x42BF8A85,
        StunGun = 0x3656C8C1, Grenade = 0x93E220BD, StickyBomb = 0x2C3731D9, SmokeGrenade = 0xFDBC8A50,
        BZGas = 0xA0973D5E, Molotov = 0x24B17070, ProximityMine = 0xAB564B93, Snowball = 0x0787F0BB,
        PipeBomb = 0xBA45E8B8, Ball = 0x23C9F95C, Flare = 0x497FACC3, PetrolCan = 0x34A67B97,
        FireExtinguisher = 0x060EC506
    }

    /// <summary>
    /// Only Invalid exists here; the library's enum also names the weapon component hashes.
    /// </summary>
    public enum WeaponComponent : uint { Invalid = 0xFFFFFFFF }
}

namespace GTA
{
    public enum Relationship { Companion = 0, Respect = 1, Like = 2, Neutral = 3, Dislike = 4, Hate = 5, Pedestrians = 255 }
    /// <summary>
    /// Only Standard is defined; the library names many more sprites.
    /// </summary>
    public enum BlipSprite { Standard = 1 }
    public enum BlipColor { White = 0, Red = 1, Green = 2, Blue = 3, Yellow = 5 }
    /// <summary>
    /// None, LeftFront and RightFront, which the library's enum has, are missing here.
    /// </summary>
    public enum VehicleSeat { Any = -2, Driver = -1, Passenger = 0, LeftRear = 1, RightRear = 2 }
    public enum VehicleLockStatus { None = 0, Unlocked = 1, Locked = 2 }
    public enum Control { Phone = 27 }
    public enum Font { ChaletLondon = 0, HouseScript = 1, Monospace = 2, ChaletComprimeCologne = 4, Pricedown = 7 }
}
