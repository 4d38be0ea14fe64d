/*
 * Sets up the first room of the game: its walkable floor, where events fire, the items and events
 * it tracks, and the art it loads. Floor pieces are kept as pairs of arrays, one of rectangles and
 * one of heights, and _loadFigure3D joins a chosen subset of them, in matching order, into the
 * walking figure. The position fields mark where walk-in and item-use events fire. The bool and
 * int fields track what is held and which events have run, and every one starts cleared except
 * eventP2_stickNum. The load overrides fill the room's object list, the title character lists and
 * the menu with this room's textures and settings.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace MayonakaMayoiga
{
    public partial class GameStage_Room1 : GameStage_Room
    {
        /// <summary>
        /// 壁にあてて気付くオブジェクトの名前
        /// </summary>
        protected static string mizusashiWaterName = "mizusashiWater";
        /// <summary>
        /// Like the name above, these are protected static and not readonly, so one value is shared
        /// by every instance and subclasses can reach it. The names are used as written, including
        /// stickName holding "eki".
        /// </summary>
        protected static string mizusashiNowaterName = "mizusashiNowater";
        protected static string sakuraName = "sakura";
        protected static string himawariName = "himawari";
        protected static string momiziName = "momizi";
        protected static string matsuName = "matsu";
        protected static string keyName = "key";
        protected static string stickName = "eki";

        // 歩行区画
        private static Rectangle[] walkRect_tatami_around = {new Rectangle(265, 150, 1130, 840)};
        /// <summary>
        /// Each height array runs parallel to the rectangle array above it, so index i of the
        /// heights belongs to rectangle i. A floor piece with two rectangles therefore needs two
        /// heights.
        /// </summary>
        private static int[] walkHeight_tatami_around = { 0 };
        /// <summary>
        /// Rectangle takes x, y, width and height, so this piece spans x 359 to 591 and y 100 to
        /// 190.
        /// </summary>
        private static Rectangle[] walkRect_cabudai = { new Rectangle(359, 100, 232, 90) };
        private static int[] walkHeight_cabudai = { 0 };
        /// <summary>
        /// Same origin and width as walkRect_tatami_around but 90 shorter, so it spans y 150 to 900
        /// instead of 150 to 990. This shorter version is the one _loadFigure3D uses.
        /// </summary>
        private static Rectangle[] walkRect_tatami = { new Rectangle(265, 150, 1130, 750) };
        private static int[] walkHeight_tatami = { 0 };
        // entranceでは除外される歩行区画
        private static Rectangle[] walkRect_entrance = { new Rectangle(1068, 663, 327, 150) };
        private static int[] walkHeight_entrance = { 80 };
        // 床の間の左半分の床
        private static Rectangle[] walkRect_tokonoma_left = { new Rectangle(364, 578, 163, 192)};
        /// <summary>
        /// Covers x 364 to 527 and y 578 to 770 at height 10. It ends two units short of where the
        /// first tokonoma_right rectangle begins at 529.
        /// </summary>
        private static int[] walkHeight_tokonoma_left = { 10 };
        // tokonoma_left_tsubo_moveでは除外される歩行区画
        private static Rectangle[] walkRect_tokonoma_left_tsubo_move = { new Rectangle(731, 525, 98, 250) };
        private static int[] walkHeight_tokonoma_left_tsubo_move = { 10 };
        // tokonoma_lef_hako_openでは除外される歩行区画
        private static Rectangle[] walkRect_tokonoma_left_hako_open = { new Rectangle(731, 780, 98, 40) };
        private static int[] walkHeight_tokonoma_left_hako_open = { 10 };
        // 床の間の右半分の床
        private static Rectangle[] walkRect_tokonoma_right = { new Rectangle(529, 603, 246, 167), new Rectangle(775, 581, 376, 189) };
        private static int[] walkHeight_tokonoma_right = { 100, 100 };
        // tokonoma_right_openでは除外される歩行区画
        private static Rectangle[] walkRect_tokonoma_right_open = { new Rectangle(775, 806, 88, 52), new Rectangle(864, 581, 287, 225) };
        private static int[] walkHeight_tokonoma_right_open = { 150, 150 };

        // スタート時の位置
        private static Vector3 initEventPos = new Vector3(30, 0, 20);

        // ここから イベント(checkEventInwalk)　起動地点
        //--------------------------------------------------
        protected static Vector3 P1_checkHusumaClosed_initPos;
        /// <summary>
        /// Neither this field nor the one above has an initializer, so as static Vector3 fields
        /// they hold (0, 0, 0) until something assigns them.
        /// </summary>
        protected static Vector3 P1_checkHusumaClosed_husumaCheckPos;

        /// <summary>
        /// Walk-in trigger points for the P2 events. Several deliberately share a point: stick
        /// check and stick get are both (850, 150, 170), and all four wall checks are (620, 0,
        /// 300).
        /// </summary>
        protected static Vector3 checkEventInWalk_P2_husumaCheck_Pos = new Vector3(700, 0, 120);
        protected static Vector3 checkEventInWalk_P2_stickCheck_Pos = new Vector3(850, 150, 170);
        protected static Vector3 checkEventInWalk_P2_stickGet_Pos = new Vector3(850, 150, 170);
        protected static Vector3 checkEventInWalk_P2_openHusuma_Pos = new Vector3(730, 0, 130);
        protected static Vector3 checkEventInWalk_P2_openHusuma_break_Pos = new Vector3(600, 0, 90);
        protected static Vector3 checkEventInWalk_P2_sakuraWallCheck_Pos = new Vector3(620, 0, 300);
        protected static Vector3 checkEventInWalk_P2_himawariWallCheck_Pos = new Vector3(620, 0, 300);
        protected static Vector3 checkEventInWalk_P2_momijiWallCheck_Pos = new Vector3(620, 0, 300);
        protected static Vector3 checkEventInWalk_P2_matsuWallCheck_Pos = new Vector3(620, 0, 300);

        /// <summary>
        /// Also left without an initializer, so these two start at (0, 0, 0).
        /// </summary>
        protected static Vector3 checkEventInWalk_P2_foodEat_pos;
        protected static Vector3 checkEventInWalk_P2_switchPush_pos;

        /// <summary>
        /// Unlike most trigger positions these two are instance fields, so each room object gets
        /// its own copy. The hako point (100, 0, 210) is the same as hako_himawariGet and
        /// hako_useKey below.
        /// </summary>
        protected Vector3 checkEventInWalk_P2_hako_Pos = new Vector3(100, 0, 210);
        protected Vector3 checkEventInWalk_P2_tokonomaHuta_Pos = new Vector3(158, 13, 245);

        /// <summary>
        /// Every tea trigger sits at x 300 and z 700. Only the pre-get point differs, with a y of
        /// 13 instead of 0.
        /// </summary>
        protected static Vector3 checkEventInWalk_P2_teaCheck_preGet2_Pos = new Vector3(300, 13, 700);
        protected static Vector3 checkEventInWalk_P2_teaCheck_keyGet_Pos1 = new Vector3(300, 0, 700);
        protected static Vector3 checkEventInWalk_P2_teaCheck_keyGet_Pos2 = new Vector3(300, 0, 700);
        protected static Vector3 checkEventInWalk_P2_teaCheck_keyGet_Pos3 = new Vector3(300, 0, 700);
        protected Vector3 checkEventInWalk_P2_tokonomaHuta_UseMizusashi_Pos = new Vector3(180, 13, 249); // 床の間ふた開いた状態で柄杓
        protected static Vector3 checkEventInWalk_P2_hako_himawariGet_Pos = new Vector3(100, 0, 210);
        /// <summary>
        /// The only trigger near the far z end of the room, at z 970.
        /// </summary>
        protected static Vector3 checkEventInWalk_P2_rightWallCheck_Pos = new Vector3(550, 0, 970);

        // ここから シーンごとの構成要素
        // checkEventInItem: 壁・道具に当たった際のイベント
        //---------------------
        protected static Vector3 checkEventInItem_P2_sakuraWallUse_Pos = new Vector3(200, 0, 80);
        /// <summary>
        /// Item-use points for the wall events. All four share (200, 0, 80), so the event that
        /// fires must be told apart by something other than position.
        /// </summary>
        protected static Vector3 checkEventInItem_P2_himawariWallUse_Pos = new Vector3(200, 0, 80);
        protected static Vector3 checkEventInItem_P2_momijiWallUse_Pos = new Vector3(200, 0, 80);
        protected static Vector3 checkEventInItem_P2_matsuWallUse_Pos = new Vector3(200, 0, 80);
        /// <summary>
        /// The value 13 recurs across this room: it is the y of this point, of the tokonoma-lid
        /// points, and of tea preGet2. It is also the second value of every tsubo/hako box and the
        /// fifth value of the tokonoma box.
        /// </summary>
        protected static Vector3 checkEventInItem_P2_tsubo_useMizusashi_Pos = new Vector3(750, 13, 100);
        protected static Vector3 checkEventInItem_P2_hako_useKey_Pos = new Vector3(100, 0, 210);

        //------------------------------
        // これより下はルーム特有の変数
        //------------------------------

        /// <summary>
        /// 現在のフェイズ
        /// </summary>
        private phase_room1 currentPhase = phase_room1.P1_checkClosed; // このシーンの初期フェイズ状態はP1_checkClosed

        //------------------------
        // 所持状態フラグ
        //------------------------
        private bool haveSakura = false; // 桜
        /// <summary>
        /// Like haveSakura above, every possession flag starts false, so the room begins with
        /// nothing held.
        /// </summary>
        private bool haveHimawari = false; // 向日葵
        private bool haveMomiji = false; // 紅葉
        private bool haveMatsu = false; // 松
        private bool haveStick = false; // 小札
        private bool haveKey = false; // プレイヤー鍵
        private bool haveMizusashi = false; // 水指
        private bool haveWater = false; // 柄杓に入った水
        //-------------------------
        // イベント実行状態フラグ
        //-------------------------
        // アクション　P1　歩きながらチェック
        private bool eventP1_husumaCheck = false;
        private bool eventP1_sakuraWallCheck = false;
        private bool eventP1_himawariWallCheck = false;
        private bool eventP1_momijiWallCheck = false;
        private bool eventP1_matsuWallCheck = false;
        private bool eventP1_mizusashiCheck = false;
        private bool eventP1_foodCheck = false;
        private bool eventP1_teaCheck = false;
        private bool eventP1_tsuboCheck = false;
        private bool eventP1_tokonomaHutaCheck = false;
        private bool eventP1_outsideCheck = false;
        // アクション　P2　立ち止まって選び実行
        private bool eventP2_husumaCheck = false;
        /// <summary>
        /// P2 flags mostly come in pre/act/post triples per object, for example preUse, Use and
        /// postUse. These let a later check on the same object tell which stage has been reached.
        /// </summary>
        private bool eventP2_husumaOpen = false;
        private bool eventP2_stickCheck_preGet = false;
        private bool eventP2_stickGet = false;
        private bool eventP2_stickCheck_postGet = false;
        private bool eventP2_wallCheck = false;
        private bool eventP2_sakuraWallCheck_preUse = false;
        private bool eventP2_sakuraWallUse = false;
        private bool eventP2_sakuraWallCheck_postUse = false;
        private bool eventP2_himawariWallCheck_preUse = false;
        private bool eventP2_himawariWallUse = false;
        private bool eventP2_himawariWallCheck_postUse = false;
        private bool eventP2_momiziWallCheck_preUse = false;
        private bool eventP2_momiziWallUse = false;
        private bool eventP2_momiziWallCheck_postUse = false;
        private bool eventP2_matsuWallCheck_preUse = false;
        private bool eventP2_matsuWallUse = false;
        private bool eventP2_matsuWallCheck_postUse = false;
        /// <summary>
        /// Unlike the surrounding flags this is a counter, and it starts at 4. The stick background
        /// textures loaded below are numbered 0 to 3.
        /// </summary>
        private int eventP2_stickNum = 4;
        private bool eventP2_mizusashiGet = false;
        private bool eventP2_foodEat = false;
        private bool eventP2_foodCheck = false;
        private bool eventP2_switchPush = false;
        private int eventP2_teaCheckNum = 0; //　飲んだ回数
        private bool eventP2_getKey = false;
        private bool eventP2_tsuboCheck_preUse = false;
        private bool eventP2_tsuboUseMizusashi = false;
        private bool eventP2_tsuboMove = false;
        private bool eventP2_tsuboCheck_postMove = false;
        private bool eventP2_hakoCheck_preUse = false;
        private bool eventP2_hakoUseKey = false;
        private bool eventP2_hakoGetHimawari = false;
        private bool eventP2_hakoCheck_postGet = false;
        private bool eventP2_rightWallCheck = false;
        private bool eventP2_outsideCheck_preGet = false;
        private bool eventP2_outsideGet = false;
        private bool eventP2_outsideCheck_postGet = false;
        private bool eventP2_tokonomaHutaOpen = false;
        private bool eventP2_tokonomaHuta_useMizusashi1 = false;
        private bool eventP2_tokonomaHuta_useMizusashi2 = false;
        private bool eventP2_tokonomaHutaCheck_preGet = false;
        private bool eventP2_tokonomaHutaGetMomizi = false;
        private bool eventP2_tokonomaHutaCheck_postGet = false;

        /// <summary>
        /// Passes the game to the base room, then sets this room's progress name. The name is
        /// assigned only after the base constructor has finished.
        /// </summary>
        public GameStage_Room1(Game game)
            : base(game)
        {
            gameProgressName = "GameStage_Room1";
        }

        /// <summary>
        /// At first
        /// </summary>
        public override void Initialize()
        {
            // Adds nothing of its own; all initialization is left to the base room.
            base.Initialize();
        }

        /// <summary>
        /// 3Dオブジェクトの読み込み
        /// ステージ別の配慮を要する
        /// </summary>
        protected override void _loadFigure3D()
        {
            // 全てのステージ3Dの歩行可能座標
            List<Rectangle> walkRect = new List<Rectangle>();
            // The floor starts from walkRect_tatami, the shorter tatami piece. The around,
            // cabudai, entrance and opened-state pieces are not added here, so walkRect ends up
            // with 4 rectangles: 1 tatami, 1 left tokonoma and 2 right tokonoma.
            walkRect.AddRange(walkRect_tatami);

            // Left tokonoma floor, added second so that it lines up with its height below.
            walkRect.AddRange(walkRect_tokonoma_left);
            
            // Adds both right-tokonoma rectangles at once through AddRange, keeping them in array
            // order.
            walkRect.AddRange(walkRect_tokonoma_right);

            //-------------------------------
            // 上に対応する高さ
            //------------------------------
            List<int> walkHeight = new List<int>();
            // Heights must be appended in exactly the same order as the rectangles so the indices
            // match. The result is {0, 10, 100, 100}, pairing tatami with 0, the left tokonoma
            // with 10 and both right rectangles with 100.
            walkHeight.AddRange(walkHeight_tatami);

            walkHeight.AddRange(walkHeight_tokonoma_left);

            walkHeight.AddRange(walkHeight_tokonoma_right);

            // 全てのステージ3D歩行不可能座標
            //-------------------------------
            // 歩行不可能範囲初期化
            //----------------------
            ObjectPosition3D[] ostacle3DsActive = { new ObjectPosition3D(0, 0, -50, 100, 500, 50) };
            // No obstacles start out inactive. The only obstacle, in the active array above, is a
            // single box.
            ObjectPosition3D[] ostacle3DsInactive = { };

            // A new figure is built from the start position, the joined floor lists and the
            // obstacle arrays. The 0 after initEventPos and the trailing vectors and numbers are
            // passed as literals. Each call creates fresh lists, so repeated loads do not stack
            // rectangles.
            currentFigure3D = new Figure3DXMotion(Game, this, initEventPos, 0, walkRect, walkHeight, ostacle3DsActive, ostacle3DsInactive
                , new Vector3(600, 1000, 650), new Vector3(50, 0, 100), 0.024, 0.0644274);
        }

        /// <summary>
        /// 指定したシーンのRoomObjectを読み込む
        /// </summary>
        protected override void _loadRoomObjects()
        {
            // Every room object gets a name, a texture from "room1/…", a screen position, a 3D box
            // and two flags. The first flag is true exactly where the box is all zeros, such as
            // the background and flat overlays. The second flag is true for only four objects:
            // background, chabudai, tokonoma and tsubo_hako, each the first of its group.
            currentRoomObjects.Add(new RoomObject("background", Game.Content.Load<Texture2D>("room1/background"), new Vector2(0, 0)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, true));
            // Four flower overlays, each with its own screen position and an all-zero box.
            currentRoomObjects.Add(new RoomObject("background_sakura", Game.Content.Load<Texture2D>("room1/background_sakura"), new Vector2(550, 520)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_himawari", Game.Content.Load<Texture2D>("room1/background_himawari"), new Vector2(630, 480)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_momiji", Game.Content.Load<Texture2D>("room1/background_momiji"), new Vector2(720, 390)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_matsu", Game.Content.Load<Texture2D>("room1/background_matsu"), new Vector2(810, 290)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_floor_matsu", Game.Content.Load<Texture2D>("room1/background_floor_matsu"), new Vector2(650, 650)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            // All seven stick textures share position (850, 120), so whichever of them is in use
            // appears in the same place.
            currentRoomObjects.Add(new RoomObject("background_stick0_take", Game.Content.Load<Texture2D>("room1/background_stick0_take"), new Vector2(850, 120)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_stick1", Game.Content.Load<Texture2D>("room1/background_stick1"), new Vector2(850, 120)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_stick1_take", Game.Content.Load<Texture2D>("room1/background_stick1_take"), new Vector2(850, 120)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_stick2", Game.Content.Load<Texture2D>("room1/background_stick2"), new Vector2(850, 120)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_stick2_take", Game.Content.Load<Texture2D>("room1/background_stick2_take"), new Vector2(850, 120)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_stick3", Game.Content.Load<Texture2D>("room1/background_stick3"), new Vector2(850, 120)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_stick3_take", Game.Content.Load<Texture2D>("room1/background_stick3_take"), new Vector2(850, 120)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            // The open and broken husuma textures share (550, 0).
            currentRoomObjects.Add(new RoomObject("background_husuma_open", Game.Content.Load<Texture2D>("room1/background_husuma_open"), new Vector2(550, 0)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("background_husuma_break", Game.Content.Load<Texture2D>("room1/background_husuma_break"), new Vector2(550, 0)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            // These two husuma pieces also use (550, 0) but, unlike the background layers, carry
            // real boxes and have the first flag false.
            currentRoomObjects.Add(new RoomObject("husuma_break_husuma", Game.Content.Load<Texture2D>("room1/husuma_break_husuma"), new Vector2(550, 0)
                , new ObjectPosition3D(100, 1, -4, 90, 138, 3), false, false));
            currentRoomObjects.Add(new RoomObject("husuma_break_rankan", Game.Content.Load<Texture2D>("room1/husuma_break_rankan"), new Vector2(550, 0)
                 , new ObjectPosition3D(9, 142, -10, 194, 54, 10), false, false));
            // One list holding a single box is passed to all six chabudai objects. They use a
            // list-taking overload, whereas the other objects pass one ObjectPosition3D directly.
            List<ObjectPosition3D> chabudaiPos = new List<ObjectPosition3D>();
            chabudaiPos.Add(new ObjectPosition3D(58, 0, 50, 96, 42, 97));
            currentRoomObjects.Add(new RoomObject("chabudai", Game.Content.Load<Texture2D>("room1/chabudai"), new Vector2(770, 500), chabudaiPos, false, true));
            currentRoomObjects.Add(new RoomObject("chabudai_mizusashi_nofood", Game.Content.Load<Texture2D>("room1/chabudai_mizusashi_nofood"), new Vector2(770, 500), chabudaiPos, false, false));
            currentRoomObjects.Add(new RoomObject("chabudai_mizusashi_switch_put", Game.Content.Load<Texture2D>("room1/chabudai_mizusashi_switch_put"), new Vector2(770, 500), chabudaiPos, false, false));
            currentRoomObjects.Add(new RoomObject("chabudai_nomizusashi_food", Game.Content.Load<Texture2D>("room1/chabudai_nomizusashi_food"), new Vector2(770, 500), chabudaiPos, false, false));
            currentRoomObjects.Add(new RoomObject("chabudai_nomizusashi_nofood", Game.Content.Load<Texture2D>("room1/chabudai_nomizusashi_nofood"), new Vector2(770, 500), chabudaiPos, false, false));
            currentRoomObjects.Add(new RoomObject("chabudai_nomizusashi_switch_put", Game.Content.Load<Texture2D>("room1/chabudai_nomizusashi_switch_put"), new Vector2(770, 500), chabudaiPos, false, false));
            // The three tokonoma textures share both the screen position (300, 400) and the same
            // box.
            currentRoomObjects.Add(new RoomObject("tokonoma", Game.Content.Load<Texture2D>("room1/tokonoma"), new Vector2(300, 400)
                , new ObjectPosition3D(0, 0, 200, 200, 13, 100), false, true));
            currentRoomObjects.Add(new RoomObject("tokonoma_tsubo_move", Game.Content.Load<Texture2D>("room1/tokonoma_tsubo_move"), new Vector2(300, 400)
                , new ObjectPosition3D(0, 0, 200, 200, 13, 100), false, false));
            currentRoomObjects.Add(new RoomObject("tokonoma_hako_open", Game.Content.Load<Texture2D>("room1/tokonoma_hako_open"), new Vector2(300, 400)
                , new ObjectPosition3D(0, 0, 200, 200, 13, 100), false, false));
            // The lid-open overlays share (630, 970) and all-zero boxes.
            currentRoomObjects.Add(new RoomObject("tokonoma_open", Game.Content.Load<Texture2D>("room1/tokonoma_open"), new Vector2(630, 970)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("tokonoma_water1", Game.Content.Load<Texture2D>("room1/tokonoma_water1"), new Vector2(630, 970)
                , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("tokonoma_momiji", Game.Content.Load<Texture2D>("room1/tokonoma_momiji"), new Vector2(630, 970)
                 , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("tokonoma_nomomiji", Game.Content.Load<Texture2D>("room1/tokonoma_nomomiji"), new Vector2(630, 970)
                 , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            // These two overlays each have their own position: (300, 700) for nosakura and (250,
            // 450) for tana_notea.
            currentRoomObjects.Add(new RoomObject("tokonoma_nosakura", Game.Content.Load<Texture2D>("room1/tokonoma_nosakura"), new Vector2(300, 700)
                 , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            currentRoomObjects.Add(new RoomObject("tokonoma_tana_notea", Game.Content.Load<Texture2D>("room1/tokonoma_tana_notea"), new Vector2(250, 450)
                 , new ObjectPosition3D(0, 0, 0, 0, 0, 0), true, false));
            // The tsubo/hako group of five shares position (500, 750) and box (77, 13, 230, 56,
            // 71, 42). The base texture comes first and is the only one of them with the second
            // flag true.
            currentRoomObjects.Add(new RoomObject("tsubo_hako", Game.Content.Load<Texture2D>("room1/tsubo_hako"), new Vector2(500, 750)
                 , new ObjectPosition3D(77, 13, 230, 56, 71, 42), false, true));
            currentRoomObjects.Add(new RoomObject("tsubo_water_lave", Game.Content.Load<Texture2D>("room1/tsubo_water_lave"), new Vector2(500, 750)
                 , new ObjectPosition3D(77, 13, 230, 56, 71, 42), false, false));
            currentRoomObjects.Add(new RoomObject("hako_notsubo", Game.Content.Load<Texture2D>("room1/hako_notsubo"), new Vector2(500, 750)
                 , new ObjectPosition3D(77, 13, 230, 56, 71, 42), false, false));
            currentRoomObjects.Add(new RoomObject("hako_open", Game.Content.Load<Texture2D>("room1/hako_open"), new Vector2(500, 750)
                 , new ObjectPosition3D(77, 13, 230, 56, 71, 42), false, false));
            currentRoomObjects.Add(new RoomObject("hako_nohimawari", Game.Content.Load<Texture2D>("room1/hako_nohimawari"), new Vector2(500, 750)
                 , new ObjectPosition3D(77, 13, 230, 56, 71, 42), false, false));
            // The moved tsubo has its own screen position and a box shifted to (156, 13, 198) with
            // a narrower 43 width.
            currentRoomObjects.Add(new RoomObject("tsubo_move", Game.Content.Load<Texture2D>("room1/tsubo_move"), new Vector2(750, 850)
                 , new ObjectPosition3D(156, 13, 198, 43, 71, 42), false, false));
        }

        /// <summary>
        /// 指定したシーン・タイトルテクスチャを読み込む
        /// </summary>
        protected override void _loadTitle()
        {
            // Three parallel lists are appended in step, one texture, one colour and one position
            // at a time, so index i in each refers to the same title character. Twelve characters
            // are added, all at (0, 0).
            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/1"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/ma"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/yo"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/naka"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/no"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/o"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/syoku"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/zi"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/ha"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/ika"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/ga"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            titleCharTextures.Add(Game.Content.Load<Texture2D>("room1/title/q"));
            titleCharColors.Add(new Color(255, 255, 255, 0)); // 最初は透明
            titleCharPoss.Add(new Vector2(0, 0));

            // Besides the per-character textures there is one extra texture, also placed at (0,
            // 0).
            titleStringTexture = Game.Content.Load<Texture2D>("room1/title/string");
            titleStringPos = new Vector2(0, 0);

            // The base _loadTitle runs last, only after all the lists and the string texture above
            // have been filled.
            base._loadTitle();
        }

        /// <summary>
        /// メニューを読み込む
        /// </summary>
        protected override void _loadMenu()
        {
            //---------------
            // Load the menu
            //---------------
            currentMenu = new RoomMenu(this);
        }
    }
}
