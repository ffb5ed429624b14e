/*
 * Holds the state of a ScriptHookV .NET script: lists of spawned peds, props, vehicles and blips,
 * many flags, timers and index fields, fixed texture-name strings, three crew appearance lists and
 * an ini-file handle. Every field belongs to the instance, so any member of the class can read or
 * change it, and that shared state is how work carries from one tick to the next. Field
 * initializers run first, including a native random draw and the ini setup. The constructor then
 * only hooks onTick to the Tick event, so all later work starts from that handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using System.Drawing;
using System.Media;

namespace BigBankHeists
{
    public partial class BigBankHeists : Script
    {

        /// <summary>
        /// Starts as an empty list rather than null, so Add, Count and foreach work from the first
        /// tick. Every list field here that has an initializer is likewise non-null from
        /// construction onward.
        /// </summary>
        private List<Ped> allies = new List<Ped>();
        private string allyrel = "allyrel";
        private string badrel = "badrel";
        private bool enemsexist = false;
        private bool frr = true;
        private bool dharman = true;
        private bool fucker = true;

        /// <summary>
        /// This native is called once, while the field initializers run during construction, before
        /// the constructor body. The value is therefore fixed for the life of this script instance
        /// and is not drawn again on each tick.
        /// </summary>
        private int _cis = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 2);

        /// <summary>
        /// Starts at -1, below any list index, so the initial value can't be mistaken for index 0.
        /// Many int fields below use the same -1 start: hackstage, tl1i, simpleanim, deleteswitch,
        /// tii, bdai, lobbyai, evt, ptrolly and hei.
        /// </summary>
        private int taai2 = -1;

        /// <summary>
        /// With no initializer this holds default(WeaponHash), the enum's zero value, until code
        /// assigns it. The same goes for c1g, c2g, c3g and gun.
        /// </summary>
        private WeaponHash cg;

        private bool bruhallow = true;

        private bool afetblaahahaha = true;

        private bool depo1done = false;

        private bool oncetroll = true;

        private bool lootingdisabled = false;

        private int returnint = 0;

        bool daw = false;

        bool key3agg = false;

        private bool isspeaking = false;

        int returntrollint = 0;

        bool pridebool = false;

        private int helpttext = -1;

        bool gashurt = false;

        bool alreadydoe = false;

        /// <summary>
        /// hackeight is one of eight hack fields whose starting values are listed with hackseven
        /// below.
        /// </summary>
        private int hackeight = 5;



        private List<Vehicle> vehlist2 = new List<Vehicle>();

        /// <summary>
        /// Every Blip, Prop, Ped, Vehicle and UIText field without an initializer is null until
        /// assigned. Code that reads one before it is set gets null, not an entity.
        /// </summary>
        private Blip objblip22;


        private List<int> lindexlist = new List<int>();
        bool dds = true;

        bool dds2 = true;

        List<int> lindexphaselist2 = new List<int>();

        List<int> lindexphaselist = new List<int>();

        bool deco = false;
        bool copsin = false;

        /// <summary>
        /// With hackone, hacktwo and hackeight, these eight fields start as distinct values that
        /// cover 0 through 7 exactly once: hackthree 0, hackone 1, hackfour 2, hackfive 3, hacktwo
        /// 4, hackeight 5, hacksix 6, hackseven 7. Changing one start value without the others
        /// breaks that one-to-one spread.
        /// </summary>
        private int hackseven = 7;
        private int hacksix = 6;
        private int hackfive = 3;
        private int hackfour = 2;
        private int hackthree = 0;

        bool inc = false;

        bool delc = false;

        private int hacktwo = 4;

        Color cayogreen = Color.LawnGreen;

        private int mai2 = 0;

        private int hackone = 1;

        /// <summary>
        /// Starts at -1, below the 0 to 7 range the hack fields above cover.
        /// </summary>
        private int hackstage = -1;

        private float spriteXselect = 0.326f;

        private List<int> dindexlist = new List<int>();

        private float spriteYselect = 0.358f;

        private bool cashtrollyanimt2active = true;

        bool lootcam = false;

        int cashtablelooting1index2 = -1;

        private int cashanimttrolly2index = -1;

        private Blip objblip2;

        bool backingasstr1 = false;

        /// <summary>
        /// cayos1 through cayos8 name eight different slices of one fingerprint texture set, slices
        /// 01 to 08, each used once but not in number order. For example, cayos1 is slice 02 and
        /// cayos3 is slice 01. Swapping two strings changes which slice a field refers to.
        /// </summary>
        string cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";

        string cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";

        /// <summary>
        /// vmodel4 and vmodel3 are declared with System.String. That is the same type as the string
        /// keyword used for vmodel and vmodel2, and all four start as null.
        /// </summary>
        String vmodel4;

        String vmodel3;

        List<Prop> lobaylist = new List<Prop>();

        string cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";

        Prop vlp3;



        Prop vlp4;

        private int dbai = -1;

        private Blip vl3b;

        string cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";

        private Blip vl4b;

        bool isdepolist = false;

        List<Prop> depolist = new List<Prop>();

        string cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";

        string cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";

        bool slp;

        bool discams = true;

        private int D0;

        private int D1;

        string cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";

        bool cockactive = false;

        private int D2;

        private int D3;

        private int D4;

        string cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";

        private int D5;

        private int D6;

        private int D7;

        private int D8;

        private int D9;

        private int T0;

        private int T1;

        private int T2;

        private int T3;

        private int T4;

        private int T5;

        private int T6;

        private int T7;

        private int T8;

        private int T9;

        int tl1i = -1;

        bool v4l = false;

        bool v3l = false;

        private Prop facilitydoor;

        bool twostageanim = false;

        bool use2 = false;

        bool usped = false;

        int simpleanim = -1;

        bool dualanim = true;

        /// <summary>
        /// Built during construction as a field initializer. The relative path is resolved against
        /// the process working directory, not against this assembly's folder, so the file is looked
        /// up under a scripts folder below that directory.
        /// </summary>
        private IniFile MyIni = new IniFile("scripts\\BigBankHeists.ini");



        private bool timeranimationactive2 = false;

        private int demoncoren2;

        private int drillingintthings;

        private bool pae = false;



        private string ttype2;

        private string ttype3;

        private int gototimer;

        int rtt;

        private Blip vaultt1blip;

        string vaultcontstring2;

        private int D10;

        private int D11;

        private int D12;

        private int D13;

        private int D14;

        private int T10;

        private int T11;

        private int T12;

        private int T13;

        private int T14;

        private int drilltimer;

        private int playerentercashtrollyp2;

        private float cashspeedfloat;

        private string ttype5;
        private string ttype4;

        private bool depo22done = false;

        private float tablerangefloat2 = 0.45f;

        private bool firstanimationforcayodone = false;

        private float bagrangefloat2 = 0.4f;



        bool cashnuts = false;

        private string vaultcontstring4;

        private string vaultcontstring5;

        private int dindexphasenum;

        bool key1agg = false;

        bool twopr = false;

        private int outfittimer2;

        private int timerindexanim2;

        private int allahsidc;

        private int adsafsdfs;

        private int deleteswitch = -1;



        bool trolleylooting1active = true;

        bool gerome;
        bool backingass2 = false;

        /// <summary>
        /// GTA.Prop is the same type as the unqualified Prop fields. The namespace is spelled out
        /// only here.
        /// </summary>
        private GTA.Prop drillmodelprop;
        bool ssb = false;

        private int avicci;

        private Blip cam1b;

        private Blip cam2b;

        private Blip cam3b;

        private Blip cam4b;

        private Blip cam5b;

        private Blip cam6b;

        private Blip cam7b;

        private int randomcashammount;

        private Ped allahd2;

        bool speakthatshit = false;

        bool drillingboxesactive = true;

        bool enems = false;

        private Prop termp;

        private bool camalerted;

        private string drillpatern;

        private int randreward;

        private bool onlyonced;

        private Prop lootbagprop;

        private bool onwdri;
        private int cashanimt1index2 = -1;
        List<Prop> permlist = new List<Prop>();

        int displaytextcashindex = -1;
        /// <summary>
        /// Holds Ped references gathered at run time. Like the other entity lists, it starts empty
        /// and grows only through code that adds to it.
        /// </summary>
        List<Ped> coppeds = new List<Ped>();

        List<Prop> proplist = new List<Prop>();

        List<Prop> proplist2 = new List<Prop>();

        List<Prop> attatchlist = new List<Prop>();

        List<Blip> objblips = new List<Blip>();

        List<Blip> objblips2 = new List<Blip>();

        List<Ped> pedlist = new List<Ped>();

        private bool nextnocollision = false;

        List<Vehicle> vehlist = new List<Vehicle>();

        private string vaultcontstring3;

        List<Ped> hostagepeds = new List<Ped>();

        private Blip depoblip;

        private int outfittimer;

        private Prop handcashpropasd;

        private int animationindexint;

        private int grindsoundint;

        private Prop drillproploq;

        private int second2;

        private bool da;

        private int mouthtimer;

        private int lootertimer;

        private bool cam1;

        private bool cam2;

        private bool cam3;

        private bool cam4;

        private bool cam5;

        private bool cam6;

        private bool cam7;



        private int tem3;
        private int whichbank;

        private bool haskeys;

        private Prop key1;

        private Prop key2;

        /// <summary>
        /// A System.Media player that stays null until one is created.
        /// </summary>
        private SoundPlayer soundPlayer;

        private string vmodel2;

        private string vmodel;

        private int lindexnumber;

        private Ped ofped;

        private int lasthei;

        private int preloadcashtrollyp2;

        Vector3 loottpos;

        private string vaultcontstring;

        private int camtime;

        private int saindex;

        private Prop paep;

        private Prop vaultt1prop;

        private int istime;

        private Vector3 sapos;

        private int saindex2;

        private bool cleartasks;

        private Blip cam9b;

        private Blip cam8b;

        private Vector3 sarot;

        private string animindexi;

        private string panimi;

        private string proanimi;


        private Prop temprop;

        bool delsimpphone = false;

        private float rotterm;

        private Prop depobocprop22;

        private int millinttake;

        private string colorcash;

        private int totalchecker;

        private Ped sped;

        private Prop lapt;

        private string panimi2;

        private int playergrabcashREALtrollyt1;

        private int lindexphasenum;

        private string cashorgoldanimtable22;

        private int totaltimechecker;

        private string proanimi2;

        private int gateshotcount2;

        private int gateshotcount3;

        private int playergrabcashtrollyt2;

        private Vehicle pveh;

        private int cashanimt1int;

        private Prop handcashprop;

        private Prop keycardpanelprop;

        private Vector3 upperpanel;

        private int playergrabcasht1;

        private string cashorgoldanimtable21;

        private Blip crateb;

        private int pr2;

        private Prop laptopprop;

        private Prop depobocprop2;

        private Blip cashtable1blip2;

        private int takeint;

        private int take100int;

        /// <summary>
        /// testText and cashmenu are UIText fields that stay null until assigned.
        /// </summary>
        private UIText testText;

        bool animover = false;

        private int saindex3;

        private Ped tellerped;

        private bool cam9;

        private string textlooting;

        private Prop bagprop;
        


        private bool case20ofdisplay = false;

        private UIText cashmenu;

        private int removestufftimer;

        private WeaponHash gun;

        private Prop cashprop2;

        private int playerentercasht1;

        private int totaltake;

        private int lootcollected;

        private Blip termb;

        private Prop sideloot;

        private Prop blp1;

        private Prop blp2;

        private Prop vlp1;

        private Prop vlp2;

        private int playerexitcasht1;

        private Prop cashprop1;

        private int coptimer;

        private float cartheading;

        private bool shmo;

        private bool vdoorop;

        private string cmod;

        private int lobbyaitimer2;

        private int lobbyaitimer3;

        private Vehicle tveh;

        private Ped tped;

        private string c1m;

        private string c2m;

        private string c3m;

        private WeaponHash c1g;

        private WeaponHash c2g;

        private WeaponHash c3g;

        private Prop temproprdr;

        private int lastpropindex;

        private bool isnz;

        private float outhed1;

        private float outhed2;

        private int gtimer;

        private Vehicle tveh2;

        private Blip objblip;

        private Blip cokeb;

        private Blip cashb;

        private bool enw;

        private int wept;

        private bool cam8;

        private int demoncoren;

        private int atime;

        private int btime;

        private int ctime;

        private string tmh;

        private Prop coke;

        private Prop cash;

        private Prop crate;

        bool upstolen = false;

        private Blip termoutb;

        private string endistext;

        private Prop g1;

        private Prop g2;

        private Prop g3;

        private bool g1f;

        private bool g2f;

        private bool g3f;

        private bool vlooted;

        private bool b1l;

        private bool b2l;

        private string sidemodel;

        private int wnt;

        private int gatenumber;

        private Vector3 outpos;

        private Vector3 backpos;

        private int timepeds;

        private bool freshheist;

        private bool unloadipls;

        private Prop rootprop;

        private Prop vdoor;

        private bool v1l;

        private bool v2l;
        bool cowering = false;

        private Blip sideb;

        private Blip vl1b;

        private Blip vl2b;

        private Blip bl1b;

        private Blip bl2b;

        private bool vlspawned;

        private string bmodel;

        private int playergrabcashREALtrollyt2;

        private int playerexittrollycasht2;

        private string grabbers;

        bool tellopening = false;

        private int bhacktime;

        private Vehicle pchop;

        private int cnum;

        private int pedtrollyindexc;

        private int pldt;

        private int tohostages;

        private Ped ap;

        private Ped bp;

        private Ped cp;

        private int lobbyaitimer;

        private bool ped1enabled = false;

        private bool ped2enabled = false;

        private bool ped3enabled = false;

        private int lasthour;

        private int timer;

        private bool pedsspawned;

        private Ped copped;

        private Blip plb;

        private int vehtimer;

        private int pedtrollyindex1;

        private int pedtrollyindex2;

        private Vector3 pedtrollypos;

        private float pedtrollyrot;

        private int pedlootindex;

        private Ped looter;

        private int whichtrolley;

        private Prop pedloottrollyprop;

        private Prop bagprop2;

        private Prop handcashpropasd2;

        private string vaultcontstring22;

        string grabbers2;

        private int tii = -1;

        private bool deb = false;

        private int bdai = -1;

        List<Ped> interiorpeds = new List<Ped>();

        private bool alerted = false;

        private int gateshotcount = 0;

        private bool initb = false;

        private bool heistactive = false;

        private int hei = -1;

        private bool opd = false;

        private bool sidelooted = false;

        private bool bhacked = false;

        private int nwoti = 0;

        private int ntime = 1;

        private int mai = 0;

        private bool atl = true;

        private string componenttype = "Head";

        private int lobbyai = -1;

        /// <summary>
        /// new int[12] pre-fills the list with twelve zeros, so Count is 12 at once. c1[i] = value
        /// works for i from 0 to 11 without Add, and index 12 throws ArgumentOutOfRangeException.
        /// The same holds for c2, c3, ct1, ct2 and ct3.
        /// </summary>
        List<int> c1 = new List<int>(new int[12]);

        List<int> c2 = new List<int>(new int[12]);

        List<int> c3 = new List<int>(new int[12]);

        /// <summary>
        /// Starts at 1, not 0.
        /// </summary>
        private int member = 1;

        List<int> ct1 = new List<int>(new int[12]);

        List<int> ct2 = new List<int>(new int[12]);

        List<int> ct3 = new List<int>(new int[12]);

        /// <summary>
        /// All three slot models start as the same string, and so do the three roles below. The
        /// slots stay identical until code changes one of them.
        /// </summary>
        private string ped1model = "cs_barry";

        private string ped2model = "cs_barry";

        private string ped3model = "cs_barry";

        /// <summary>
        /// arole, brole and crole begin with the same text, so nothing sets the three slots apart
        /// at construction.
        /// </summary>
        private string arole = "Crowd Control";

        private string brole = "Crowd Control";

        private string crole = "Crowd Control";

        private int evt = -1;

        private bool cowone = true;

        private int ptrolly = -1;

        /// <summary>
        /// The script host constructs this instance. By the time this body runs, C# has already run
        /// every field initializer above, including the native random draw and the IniFile setup.
        /// So onTick finds non-null lists and a ready ini object from its very first call.
        /// </summary>
        public BigBankHeists()
        {


            // Subscribing to Tick is what makes the host call onTick on each script loop. Without
            // this line, no per-frame logic would ever run. It runs once per construction, so
            // onTick fires once per tick. A second += would make it run twice per tick.
            Tick += onTick;
        }


    }

}
