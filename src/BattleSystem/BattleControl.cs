/*
 * Runs a battle scene as a coroutine-driven state machine. MainLoop steps through the BattleProc
 * stages and asks the BattleCalc in bc to resolve each one and return tag strings, which the
 * BattleView then plays. Two fields coordinate every frame: battleProc names the current stage,
 * and procWaitSwitch says whether that stage is being prepared, awaiting a command, playing tags,
 * waiting for playback or advancing. Playback reports back through OnCallback or OnFirstCallback,
 * which set waitEndFlag, and player choices arrive through BattleUiHandler.commandMode. OnAddModal
 * must run first to back up the battle queue and start the loop, and the loop idles until
 * bc.battleStartFlg is set; at the end the finished battle leaves the queue and the scene reloads
 * or exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DataSet;
using SkillConfig;
using CoreSystem;
using RootManagers;
//---------------------------------------------------------------------------

namespace BattleSystem {
    //---------------------------------------------------------------------------
    public class BattleControl : ControlBase {
        /// <summary>
        /// View that queues and plays tag strings (ResetCue, AddCue, ExecCue) and supplies the
        /// waitType/waitTime settings, the voice flag, openEnd and the scriptEvent value that
        /// several stages check.
        /// </summary>
        [ SerializeField ] private BattleView		m_ViewBase			= null;

        /// <summary>
        /// Source of commandMode, which command input reads every frame and several stages
        /// overwrite; it also displays targets, holds the chosen target and toggles button
        /// interactivity.
        /// </summary>
        [ SerializeField ] private BattleUiHandler	m_battleUiHandler	= null;

        /// <summary>
        /// Unit image id placed in the cutin= parameter of the two tactics test tags.
        /// </summary>
        [ SerializeField, HideInInspector ]
        public string cutinUnitID		= "bf0000";

        /// <summary>
        /// Text appended after the image id in that same cutin= parameter.
        /// </summary>
        public string      cutinUnitScript		= "「マッキワリ！　マッキワリ！」";

        [ SerializeField ]
        private GameObject debugCamera;

        /// <summary>
        /// Pending tag strings for the current stage. Stages either replace the list or append to
        /// it; state 2 plays it and then clears it, and OnOpen plays it on a first show. Because it
        /// is at times assigned another object's list (bc.tags, gamedata.finalViewList), clearing
        /// it clears that list too.
        /// </summary>
        [ SerializeField ]
        private List<string>		tagCode;

        /// <summary>
        /// Battle calculator shared by every stage; battleDivision[0] is the side whose tactics
        /// come from player input and battleDivision[1] picks its own through SetSelectTactics. Its
        /// unLockFlag is read by the playback callbacks when they fire.
        /// </summary>
        public	BattleCalc		bc;
        //---------------------------------------------------------------------------
        public	bool	waitEndFlag;
        /// <summary>
        /// While true, the ENE_TWAIT command keeps the loop in command input instead of moving it
        /// on to state 4.
        /// </summary>
        public	bool	endTacticsShow;

        [ SerializeField ]
        public bool clickWait { get; private set; }

        /// <summary>
        /// Handle of the running MainLoop; OnAddModal starts the coroutine only while this is null,
        /// so adding the modal again does not start a second loop.
        /// </summary>
        private Coroutine mainLoop;
        //---------------------------------------------------------------------------
        public GameObject debugWindow;

        public GameObject debugCanvas;

        public Button WaitButton;
        //---------------------------------------------------------------------------
        public bool inputMode;
        //---------------------------------------------------------------------------
        private bool	enemyTacticsSet = false;
        //---------------------------------------------------------------------------
        private List<GameData.BattleSettingData>	battleSettingBackup;

        /// <summary>
        /// Reads through GameDatas.Instance on each access, so it reflects whatever userData is
        /// current rather than a copy taken earlier.
        /// </summary>
        private DataSet.GameData gamedata {
            get { return GameDatas.Instance.userData.gameData;}
        }

        /// <summary>
        /// Only MainLoop and OnEscapeCallback change it; a value outside 0–4 matches no branch, and
        /// the loop would then do nothing but yield.
        /// </summary>
        public int procWaitSwitch = 0;
		/*	procWaitSwitch毎の処理
		0:	処理の開始時
		1:	コマンド入力待ち
		2:	タグ実行
		3:	タグ実行待機
		4:	処理進行
		*/
        public bool procScript    = false;
        /// <summary>
        /// Set by ラウンド継続判定; NextProc reads it to send that stage back to コマンド入力 for another round
        /// or on to 報酬スキル効果.
        /// </summary>
        public bool procNextRound = false;
        /// <summary>
        /// Holds bc.CheckResult's answer in the interactive loop and is passed to PostScriptEvent;
        /// the automatic loop does not store CheckResult's value, so there it keeps its earlier
        /// value.
        /// </summary>
        public bool procResult    = false;
        /// <summary>
        /// Starts at the enum's default value 0, 初期設定, unless MainLoop switches it to the final
        /// view.
        /// </summary>
        public BattleProc battleProc;

        /// <summary>
        /// NextProc links these stages by equality checks rather than numeric order, so the gaps
        /// between values do not decide the sequence.
        /// </summary>
        public enum BattleProc {
            初期設定					= 0,
            工作演出					= 50,
            開幕スキル効果発動			= 100,
            戦闘前会話					= 200,
            コマンド入力				= 300,
            ラウンド開始スキル効果		= 400,
            開始戦術スキル				= 500,
            ユニット戦闘				= 600,
            ラウンド戦術スキル			= 610,
            ラウンド終了スキル効果		= 700,
            終了戦術スキル				= 710,
            継続スキル効果				= 800,
            ラウンド継続判定			= 899,
            報酬スキル効果				= 900,
            勝敗報酬判定				= 1000,
            戦闘後会話					= 1100,
            戦闘結果表示				= 1200,

            /// <summary>
            /// Stages used only for the summary shown after the queued battles; MainLoop enters
            /// them when finalView is set or no battle setting remains.
            /// </summary>
            最終結果表示				= 2000,
            最終結果終了待ち			= 2100,
        };

        public override void ResetControlComponents() {
            SetControlComponents();
        }

        public override void SetControlComponents() {}

        /// <summary>
        /// Loads the battle selection scene; MainLoop also calls it with null once a debug battle
        /// has finished.
        /// </summary>
        public void ReturnSelect(CoreSystem.coreButtonEventData b) {
            SceneManager.LoadScene("BattleSelecter");
        }

        //---------------------------------------------------------------------------
        // Use this for initialization
        void Start() {
            // With neither a queued battle nor stored final-view tags there is nothing to show, so
            // control is sent back to the root node.
            if(gamedata.finalViewList.Count == 0 && gamedata.battleSettingData.Count == 0) {
                RootManager.GoRootNode();
            }

            // Prepares the view before any tags are queued into it.
            m_ViewBase.SetInitialize();
            //--------------------------------------------------------------------------
            debugWindow.SetActive(false);
            debugCanvas.SetActive(false);
            // Alpha 0 leaves the wait button in place and clickable but invisible.
            WaitButton.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            //---------------------------------------------------------------------------
            tagCode = new List<string>();
        }

        //---------------------------------------------------------------------------
        private string GetDivine(int d) {
            // Maps 0 to 4 to their own single-character labels; every other value, negatives
            // included, takes the default, so 5 and 7 give the same result.
            switch ( d ) {
                case 0:		return "火";

                case 1:		return "水";

                case 2:		return "風";

                case 3:		return "土";

                case 4:		return "光";

                default:	return "闇";
            }
        }

        /// <summary>
        /// Builds a self-contained test battle: one queued setting, 5 rounds, debugBattle set so
        /// the end of the battle returns to the selection scene, six units requested per side, and
        /// then fixed force, barrier and wall values on both first divisions.
        /// </summary>
        private void TestCreateDivision() {
            GameDatas.Instance.userData.gameData.weekTime.week         = 0;
            GameDatas.Instance.userData.gameData.weekTime.time         = 0;
            GameDatas.Instance.userData.gameData.difficulty            = 1;
            GameDatas.Instance.userData.gameData.difficulty2           = 0;
            // Clearing first makes the test setting the only queued battle, so MainLoop's
            // RemoveAt(0) empties the queue after one fight.
            GameDatas.Instance.userData.gameData.battleSettingData.Clear();
            GameData.BattleSettingData newdata = new GameData.BattleSettingData();
            newdata.battling[0]	= 0;
            newdata.battling[1]	= 0;
            newdata.battleField	= 1;
            newdata.result[1]	= 0;

            GameDatas.Instance.userData.gameData.battleSettingData.Add(newdata);
            GameDatas.Instance.userData.gameData.battleRound  = 5;
            GameDatas.Instance.userData.gameData.finalView    = false;
            GameDatas.Instance.userData.gameData.logEnabled   = false;
            GameDatas.Instance.userData.gameData.debugBattle  = true;

            // The player division replaces slot 0 while the enemy division is appended, so the
            // enemy count grows with each call; the log in between shows the count before the
            // append.
            SetPlayerDivision(6);
            Debug.Log("GameDatas.Instance.userData.Divisions.enemy数:"
                      + GameDatas.Instance.userData.Divisions.enemy.Count);
            SetEnemyDivision(6);

            // Enemy units are generated only after SetEnemyDivision has appended the new division,
            // and the overrides that follow then index the [0] entries of both lists.
            GameDatas.Instance.userData.Divisions.CreateEnemyUnits(GameDatas.Instance.userData.Divisions.enemy,
                                                                   GameDatas.Instance.userData.UnitData.enemy);
            GameDatas.Instance.userData.Divisions.enemy[0].force		= 0;
            GameDatas.Instance.userData.Divisions.enemy[0].barrier		= 0;
            GameDatas.Instance.userData.Divisions.enemy[0].wall		= 50;
            GameDatas.Instance.userData.Divisions.player[0].force		= 400;
            GameDatas.Instance.userData.Divisions.player[0].barrier	= 0;
            GameDatas.Instance.userData.Divisions.player[0].wall		= 50;
        }

        /// <summary>
        /// Fills player division 0 with test units whose ids are "m950" followed by the slot
        /// number, so slot 2 looks for "m9502". Each unit found gets exp 1, full HP and its
        /// division index and slot recorded; leader and trick come from slot 0.
        /// </summary>
        private void SetPlayerDivision(int uni = 1) {
            DataSet.DivisionData d = new DataSet.DivisionData();
            d.index				= 0;
            d.unique			= "直起動用自軍師団";
            d.dominion			= 1;
            List<DataSet.ItemDataSet> li = BinaryLoad.ReadDataSet<DataSet.ItemDataSet>();
            List<DataSet.TitleDataSet> ti = BinaryLoad.ReadDataSet<DataSet.TitleDataSet>();
            // Clamps the count into 1..DIVISIONDATA_DIVS: 0 or -3 become 1, and anything above the
            // limit becomes the limit.
            uni					= uni<1?1:uni>HDDataSetDef.DIVISIONDATA_DIVS?HDDataSetDef.DIVISIONDATA_DIVS:uni;
            for ( int i = 0; i < uni; i++ ) {
                d.SetUnit(i, GameDatas.Instance.userData.UnitData.player.Find(a => a.id == "m950" + i));

                // A slot that still holds NONINDEX after SetUnit has no unit, so the per-unit
                // setup is skipped for it.
                if ( d.divs[i] == HDDataSetDef.NONINDEX ) {
                    continue;
                }
                d.unit[i].SetExp(1);
                d.unit[i].hp.Full();
                d.unit[i].division	= d.index;
                d.unit[i].location	= i;
            }
            d.leader			= 0;
            // Requires a unit in slot 0, since the division's trick is copied from it.
            d.trick				= d.unit[0].trick;
            GameDatas.Instance.userData.Divisions.player[0] = d;
        }

        /// <summary>
        /// Builds an enemy division record whose slots take ids "m960" plus the slot number, level
        /// 1 and both item slots set to NONINDEX, then converts it to DivisionData and appends it
        /// to the enemy list.
        /// </summary>
        private void SetEnemyDivision(int uni = 1) {
            DataSet.DivisionDataSet d = new DataSet.DivisionDataSet();
            d.index				= 0;
            d.name				= string.Empty;
            d.unique			= "直起動用敵軍師団";
            d.troops			= "ヴァルハラ軍";
            d.dominion			= 2;
            d.leader			= 0;
            d.role				= 2;
            d.move				= 0;
            d.ai				= 0;
            d.reinforcements	= HDDataSetDef.NONREINFORCEMENTS;
            d.force				= 0;
            uni					= uni<1?1:uni>HDDataSetDef.DIVISIONDATA_DIVS?HDDataSetDef.DIVISIONDATA_DIVS:uni;
            List<DataSet.UnitDataSet> li = BinaryLoad.ReadDataSet<DataSet.UnitDataSet>();
            for ( int i = 0; i < uni; i++ ) {
                // Find returns null when no id matches, and the next line reads from the result,
                // so each requested id has to exist in the unit data set.
                DataSet.UnitDataSet u = li.Find(a => a.id == "m960" + i);
                d.divs[i].name		= u.name;
                d.divs[i].id		= u.id;
                d.divs[i].level		= 1;
                d.divs[i].items[0]	= HDDataSetDef.NONINDEX;
                d.divs[i].items[1]	= HDDataSetDef.NONINDEX;
            }
            // The DivisionData constructor turns the data-set record into the runtime form kept in
            // Divisions.enemy.
            DataSet.DivisionData newd = new DataSet.DivisionData(d);
            GameDatas.Instance.userData.Divisions.enemy.Add(newd);
        }

        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public void OnScriptTagTest(coreButtonEventData b) {
            // Plays four dialogue lines that alternate side=0 and side=1. Each script tag is
            // followed by "waitunlock pause" when the view's waitType is set, or by "waitunlock"
            // with the view's waitTime otherwise, and then by scriptEnd.
            List<string> tags = new List<string>();
            tags.Add("script side=0 name=ゴブリン image=bf0000 lines=「カッタカッタ！　カッタゾーーーッッ！！！;マッキワリ！　マッキワリ！　ダイナミック！！」");
            if ( m_ViewBase.waitType ) {
                tags.Add("waitunlock pause");
            } else {
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            }

            tags.Add("scriptEnd");
            tags.Add("script side=1 name=ゴブリンスミス image=bf0002 lines=「ウチ怒らせたら、ハンマースイングぶっぱヤで～！」");
            if ( m_ViewBase.waitType ) {
                tags.Add("waitunlock pause");
            } else {
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            }

            tags.Add("scriptEnd");
            tags.Add("script side=0 name=ゴブリン image=bf0000 lines=「ゴブリンノマッキワリハ、セカイイチチィィィ！！」");
            if ( m_ViewBase.waitType ) {
                tags.Add("waitunlock pause");
            } else {
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            }

            tags.Add("scriptEnd");
            // Only this last script tag carries the trailing end flag.
            tags.Add("script side=1 name=ゴブリンスミス image=bf0002 lines=「トンテンカン、トンテンカン～♪;職人ナメとったらアカンで～！」 end");
            if ( m_ViewBase.waitType ) {
                tags.Add("waitunlock pause");
            } else {
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            }

            tags.Add("scriptEnd");
            TagExec(tags);
        }

        public void OnTrickTagTest(coreButtonEventData b) {
            // Shows two trick cut-ins, powered=0 and then powered=1, each listing four texts and
            // four image files separated by slashes and each followed by a wait.
            List<string> tags = new List<string>();
            tags.Add("trickCutin powered=0 text=①②③④Ａ/①②③④Ｂ/①②③④Ｃ/①②③④Ｄ file=bf0000" + "/bf0001" + "/bf0002" + "/bf0003");
            tags.Add("wait");
            tags.Add("trickCutin powered=1 text=⑨⑧⑦⑥Ａ/⑨⑧⑦⑥Ｂ/⑨⑧⑦⑥Ｃ/⑨⑧⑦⑥Ｄ file=bf0010" + "/bf0011" + "/bf0012" + "/bf0013");
            tags.Add("wait");
            TagExec(tags);
        }

        public void OnTacticsTagTest1(coreButtonEventData b) {
            // Tactics exchange in which unit 00 attacks unit 10, with every gauge tag marked
            // cutin; modal, the configured wait and delete close it.
            List<string> tags = new List<string>();
            tags.Add("attack unit=00 status=1000/1000/11/22/33/44 ailment=000000000000 cutin=unit/" + cutinUnitID + "//"
                     + cutinUnitScript);
            tags.Add("defend unit=10 status=1000/1000/11/22/33/44 ailment=000000000000 damage=780 soundD=SE0080_damagehit.spear03 effectD=9 cutin");
            tags.Add("difference value=32.74/95.00 cutin");
            tags.Add("barrier powered=0 value=0/1892 cutin");
            tags.Add("walls powered=1 value=768/256 cutin");
            tags.Add("force powered=0 value=0/250 cutin");
            tags.Add("force powered=1 value=150/250 cutin");
            tags.Add("field powered=1 pow=25 def=-5 sp=A111AAA2AAAAAAAAA cutin");
            tags.Add("modal");
            if ( m_ViewBase.waitType ) {
                tags.Add("waitunlock pause");
            } else {
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            }

            tags.Add("delete");
            TagExec(tags);
        }

        public void OnTacticsTagTest2(coreButtonEventData b) {
            // Mirror of OnTacticsTagTest1: unit 10 attacks unit 00, and the gauge values and the
            // field's powered side differ.
            List<string> tags = new List<string>();
            tags.Add("attack unit=10 status=1000/1000/11/22/33/44 ailment=000000000000 cutin=unit/" + cutinUnitID + "//"
                     + cutinUnitScript);

            tags.Add("defend unit=00 status=1000/1000/11/22/33/44 ailment=000000000000 damage=780 soundD=SE0080_damagehit.spear03 effectD=9 cutin");

            tags.Add("difference value=84.44/32.12 cutin");

            tags.Add("barrier powered=0 value=520/1892 cutin");

            tags.Add("walls powered=1 value=768/256 cutin");

            tags.Add("force powered=0 value=220/250 cutin");

            tags.Add("force powered=1 value=0/250 cutin");

            tags.Add("field powered=0 pow=25 def=-5 sp=A111AAA2AAAAAAAAA cutin");

            tags.Add("modal");
            if ( m_ViewBase.waitType ) {
                tags.Add("waitunlock pause");
            } else {
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            }

            tags.Add("delete");
            TagExec(tags);
        }

        public void OnAttackTagTest(coreButtonEventData b) {
            // Plain attack without cut-ins: unit 05 strikes target 10 for damage 0, with a single
            // attack panel and a single defence panel.
            List<string> tags = new List<string>();
            tags.Add("attack unit=05 status=1080/1080/69/81/19/91 ailment=000000000000 target=10 effectA=161 panelAtt=I006 script=マキシマムオーガ/調子こかせてもらうぜッ！");

            tags.Add("defend unit=10 status=1000/1000/96/28/26/52 ailment=000000000000 damage=0 effectD=9 panelDef=J009");
            tags.Add("difference value=32.74/95.00");
            tags.Add("barrier powered=0 value=0/1892");
            tags.Add("walls powered=1 value=768/256");
            tags.Add("force powered=0 value=0/250");
            tags.Add("force powered=1 value=150/250");
            tags.Add("modal");
            if ( m_ViewBase.waitType ) {
                tags.Add("waitunlock pause");
            } else {
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            }

            tags.Add("delete");
            TagExec(tags);
        }

        public void OnCounterTagTest(coreButtonEventData b) {
            // Counter exchange: unit 10 strikes target 00 for 665 damage, with two attack panels,
            // one environment panel and four defence panels separated by slashes.
            List<string> tags = new List<string>();
            tags.Add("attack unit=10 status=1000/1000/69/81/19/91 ailment=000000000000 target=00 effectA=161 panelAtt=I004/I001 panelEnv=V007 script=マキシマムオーガ/調子こかせてもらうぜッ！");

            tags.Add("defend unit=00 status=1000/1000/90/36/59/30 ailment=000000000000 damage=665 effectD=9 panelDef=J011/J022/J023/J021");
            tags.Add("difference value=32.74/95.00");
            tags.Add("barrier powered=0 value=0/1892");
            tags.Add("walls powered=1 value=768/256");
            tags.Add("force powered=0 value=0/250");
            tags.Add("force powered=1 value=150/250");
            tags.Add("modal");
            if ( m_ViewBase.waitType ) {
                tags.Add("waitunlock pause");
            } else {
                tags.Add("waitunlock " + m_ViewBase.waitTime);
            }

            tags.Add("delete");
            TagExec(tags);
        }

        public void OnResultTagTest(coreButtonEventData b) {
            // Builds a result screen from an item list, a unit view with one line of dialogue and
            // the result summary, then waits on a pause before resultEnd.
            List<string> tags = new List<string>();
            tags.Add("makeGetItem gets=00短剣/01スピアーオブタケ/11銅鉱石;4/11鉄鉱石;2/11無;2/11力;4/11盾");
            tags.Add("makeViewUnit file=bf0000 name=ゴブリン/毛の生えた心臓の script=「ゴブリンノマッキワリハ、セカイイチチィィィ！！」");
            tags.Add("result battles=正規軍第一〇師団/反乱軍第九師団/ビョルビョル砦 view=-1 damages=45678/1234 exp=123 gold=456 score=789/123456 reward=245/1220/0/0");
            tags.Add("waitunlock pause");
            tags.Add("resultEnd");
            tags.Add("wait");
            TagExec(tags);
        }

        public void OnFinalTagTest(coreButtonEventData b) {
            // Final summary with four division entries whose icon lists vary in trailing * marks
            // and empty slots between slashes; finalResult carries the reward and totals, followed
            // by a pause and finalResultEnd.
            List<string> tags = new List<string>();
            tags.Add("makeGetItem gets=00短剣/01スピアーオブタケ/11銅鉱石;4/11鉄鉱石;2/11無;2/11力;4/11盾");
            tags.Add("makeDivisionResult number=1 enemysIcon=ic0000*/ic0001*/ic0002*/ic0003*/ic0004*/ic0005* playerIcon=ic0006/ic0007/ic0008/ic0009/ic0010/ic0011 hp=98765/99999 veteran=45678 damage=1234 resultText=完勝 resultLog=非正規軍第一〇〇師団/反乱部隊第９９９師団/ビョルビョール触手砦");
            tags.Add("makeDivisionResult number=2 enemysIcon=ic0000/ic0001/ic0002/ic0003/ic0004/ic0005 playerIcon=ic0006*/ic0007*/ic0008*/ic0009*/ic0010*/ic0011* hp=0/22100 veteran=50 damage=22100 resultText=全滅 resultLog=非正規軍第一〇〇師団/反乱部隊第９９９師団/ビョルビョール触手砦");
            tags.Add("makeDivisionResult number=7 enemysIcon=ic0000*/ic0001*/ic0002*/ic0003/ic0004/ic0005 playerIcon=ic0006*/ic0007*/ic0008/ic0009*/ic0010*/ic0011 hp=123/443 veteran=150 damage=320 resultText=敗北 resultLog=非正規軍第一〇〇師団/反乱部隊第９９９師団/ビョルビョール触手砦");
            tags.Add("makeDivisionResult number=3 enemysIcon=ic0000*//ic0002*//ic0004 playerIcon=/ic0007*//ic0009*/ic0010*/ic0011 hp=123/443 veteran=150 damage=320 resultText=敗北 resultLog=非正規軍第一〇〇師団/反乱部隊第９９９師団/ビョルビョール触手砦");
            tags.Add("finalResult reward=245/1220/0/0 totals=45678/1234");
            tags.Add("wait");
            tags.Add("modal");
            tags.Add("waitunlock pause");
            tags.Add("finalResultEnd");
            tags.Add("wait");
            TagExec(tags);
        }

        /// <summary>
        /// Replaces the view's cue with the given tags in order and starts playback. The callback
        /// passes bc.unLockFlag as it reads when playback finishes, not when TagExec was called.
        /// Tags are handed over one string at a time, so the caller can clear its list afterwards,
        /// as state 2 of MainLoop does. The timing log covers only queuing and the ExecCue call
        /// itself.
        /// </summary>
        public void TagExec(List<string> tags) {
            Debug.LogFormat("<color=red><b>　->TagExec() tags.Count={0}</b></color>", tags.Count);
            float startTime = Time.realtimeSinceStartup;
            m_ViewBase.ResetCue();
            foreach ( string tag in tags ) {
                m_ViewBase.AddCue(tag);
            }

            Debug.Log("---タグ実行開始---");
            m_ViewBase.ExecCue(delegate { OnCallback(bc.unLockFlag); });
            startTime = Time.realtimeSinceStartup - startTime;
            Debug.Log("<b>タグ実行処理時間 : " + startTime.ToString("0.00000") + "</b>");
        }

        //---------------------------------------------------------------------------
        public override void OnOpen() {
            // On the first show after creation or after OnClose, plays whatever tagCode holds and
            // reports through OnFirstCallback; on later shows it calls OnFirstCallback at once.
            // The 初期設定 and 最終結果表示 stages move straight to state 3 without calling TagExec, and
            // this playback is what lets their wait end.
            Debug.Log("<color=red><b>　->OnOpen(isShow:" + isShow + ") tagCode.Count=" + tagCode.Count + "</b></color>");
            if ( isShow ) {
                OnFirstCallback(bc.unLockFlag);
            } else {
                isShow = true;
                m_ViewBase.ResetCue();
                foreach ( string tag in tagCode ) {
                    m_ViewBase.AddCue(tag);
                }
                m_ViewBase.ExecCue(delegate { OnFirstCallback(bc.unLockFlag); });
            }
        }

        public void InputLock() { OnlockInput(); }

        //---------------------------------------------------------------------------
        public void OnCallback(bool b) {
            // Completion handler for TagExec playback: unlocks input only when b is true, ends the
            // modal event, and then sets waitEndFlag so that state 3 of MainLoop can move on.
            Debug.Log($"<color=magenta><b>タグ実行コールバック({b})</b></color>");
            if ( b ) {
                OnUnlockInput();
            }

            EndModelEvent();
            waitEndFlag = true;
        }

        //---------------------------------------------------------------------------
        public void OnFirstCallback(bool b) {
            // Handler for first-show playback. It sets waitEndFlag only while m_ViewBase.openEnd
            // is still false and then latches openEnd to true, so later calls never release a
            // state-3 wait.
            Debug.Log("<color=magenta><b>初回タグ実行コールバック(m_ViewBase.openEnd：" + m_ViewBase.openEnd + "/" + b + ") </b></color>");
            if ( b ) {
                OnUnlockInputFirst();
            }

            EndModelEvent();
            if ( !m_ViewBase.openEnd ) {
                m_ViewBase.openEnd = true;
                waitEndFlag        = true;
            }
        }

        //---------------------------------------------------------------------------
        private void CheckProcDelEquip(int equipIndex) {
            // Debug helper: logs the name and four stats of the item whose index is 0, whatever
            // equipIndex is, and needs that item in itemDatas because the result of Find is read
            // directly; then removes slot equipIndex from the first unit of division 0.
            DataSet.ItemDataSet is0 =
                GameDatas.Instance.userData.itemDatas.Find(a => a.index == 0);
            Debug.Log("DelEquip    "+is0.index+"    "+is0.name);
            Debug.Log("POW = "+is0.status[(int)HDDataSetDef.ENUMSTATUS.POW].power+"    DEF = "
                      +is0.status[(int)HDDataSetDef.ENUMSTATUS.DEF].power+"    SPD = "
                      +is0.status[(int)HDDataSetDef.ENUMSTATUS.SPD].power+"    WIS = "
                      +is0.status[(int)HDDataSetDef.ENUMSTATUS.WIS].power);
            bc.battleDivision[0].unit[0].RemoveEquip(equipIndex);
        }

        //---------------------------------------------------------------------------
        private void CheckProcSetEquip(int equipIndex, int itemIndex) {
            // Equips itemIndex into slot equipIndex on the first unit of division 0, then logs
            // that item's stats and each attached skill whose id is not NULL.
            bc.battleDivision[0].unit[0].SetEquip(equipIndex, itemIndex);
            DataSet.ItemDataSet is0 =
                GameDatas.Instance.userData.itemDatas.Find(a => a.index == itemIndex);
            Debug.Log("SetEquip    "+is0.index+"    "+is0.name);
            Debug.Log("POW = "+is0.status[(int)HDDataSetDef.ENUMSTATUS.POW].power+"    DEF = "
                      +is0.status[(int)HDDataSetDef.ENUMSTATUS.DEF].power+"    SPD = "
                      +is0.status[(int)HDDataSetDef.ENUMSTATUS.SPD].power+"    WIS = "
                      +is0.status[(int)HDDataSetDef.ENUMSTATUS.WIS].power);
            foreach ( DataSet.SkillData skd0 in is0.attach ) {
                if ( skd0.id != HDDataSetDef.NULL ) {
                    Debug.Log(skd0.id+"    "+skd0.name+"    power = "+skd0.power);
                }
            }
        }

        //---------------------------------------------------------------------------
        private void checkProc2() {
            // Logs, for both divisions and every slot up to DIVISIONDATA_DIVS, whether a unit
            // exists and whether it is dead or alive, with experience as a truncated percentage:
            // an EXPLEVE of 0.456 prints 45%.
            List<DataSet.DivisionData> divisions = bc.battleDivision;
            for ( int i0 = 0; i0 < 2; i0++ ) {
                for ( int i1 = 0; i1 < HDDataSetDef.DIVISIONDATA_DIVS; i1++ ) {
                    if ( divisions[i0].CheckUnit(i1) ) {
                        Debug.Log(
                                  i0+"-"+i1+(divisions[i0].CheckDeath(i1)?"死亡":"生存")+"    exp% = "+(int)(divisions[i0].
                                  unit[i1].
                                  EXPLEVE*100f)+"%"
                                 );
                    } else {
                        Debug.Log(i0+"-"+i1+"なし");
                    }
                }
            }

            SkillListControl sk0 = GameDatas.Instance.userData.skillList;
            Debug.Log(sk0);
        }

        //---------------------------------------------------------------------------
        private void checkProc() {
            // Debug sequence on the first unit of division 0: logs its status refreshed against
            // the division's dominions, then equips item 0 into slot 0, item 1 into slot 1 and
            // removes slot 0, logging GetStatus after each change so the steps can be compared.
            List<int> sts0 = bc.battleDivision[0].unit[0].GetStatusRefresh(bc.battleDivision[0].dominions);
            Debug.Log("POW = "+sts0[(int)HDDataSetDef.ENUMSTATUS.POW]+"    DEF = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.DEF]+"    SPD = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.SPD]+"    WIS = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.WIS]+"    MAXHP = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.MAXHP]+"    HP = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.HP]
                     );
            CheckProcSetEquip(0, 0);
            sts0 = bc.battleDivision[0].unit[0].GetStatus();
            Debug.Log("POW = "+sts0[(int)HDDataSetDef.ENUMSTATUS.POW]+"    DEF = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.DEF]+"    SPD = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.SPD]+"    WIS = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.WIS]+"    MAXHP = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.MAXHP]+"    HP = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.HP]
                     );
            CheckProcSetEquip(1, 1);
            sts0 = bc.battleDivision[0].unit[0].GetStatus();
            Debug.Log("POW = "+sts0[(int)HDDataSetDef.ENUMSTATUS.POW]+"    DEF = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.DEF]+"    SPD = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.SPD]+"    WIS = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.WIS]+"    MAXHP = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.MAXHP]+"    HP = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.HP]
                     );
            CheckProcDelEquip(0);
            sts0 = bc.battleDivision[0].unit[0].GetStatus();
            Debug.Log("POW = "+sts0[(int)HDDataSetDef.ENUMSTATUS.POW]+"    DEF = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.DEF]+"    SPD = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.SPD]+"    WIS = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.WIS]+"    MAXHP = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.MAXHP]+"    HP = "
                      +sts0[(int)HDDataSetDef.ENUMSTATUS.HP]
                     );
            Debug.Log("");
        }

        //---------------------------------------------------------------------------
        private void checkProc3() {
        }

        private void OnResultTag() {
            // Settles one finished battle from gamedata.result[0]. It collects drops, sets the
            // opposing division's standby value, updates win and loss counters and rankings, pays
            // ingots, works out experience and score, adds totals to the final-view lists and
            // appends the result-screen tags to tagCode.
            DataSet.ItemDrop itemDrop = new DataSet.ItemDrop();
            List<string>     itemList = new List<string>();
            // Reset before the drop handling so that a value from an earlier battle cannot reach
            // winings below.
            bc.saleIngot = 0;
            // Only GO_SCOUT collects drops: the regular drop between the two divisions, key drops,
            // medallions and crush money, all passed through AutoSale together; it also counts one
            // defeated division.
            if ( gamedata.result[0] == (int)HDDataSetDef.ENUMRESULT0.GO_SCOUT ) {
                itemList.Add(itemDrop.GetDrop(bc.battleDivision[0], bc.battleDivision[1]));
                itemList.AddRange(itemDrop.GetKeyDrop());
                itemList.AddRange(bc.CheckMedallion());
                itemList.AddRange(bc.CheckCrushMoney());
                bc.AutoSale(itemList);
                bc.battleDivision[1].SetRelocationCounter();
                bc.battleDivision[1].SetStandby(2);
                GameDatas.Instance.userData.forceData.killing++;
                Debug.Log("敵師団撃破数:"+GameDatas.Instance.userData.forceData.killing);
            }

            if ( gamedata.result[0] == (int)HDDataSetDef.ENUMRESULT0.LOSE ) {
                bc.battleDivision[1].SetRelocationCounter();
                bc.battleDivision[1].SetStandby(2);
            }

            // On LOSE_ESCAPE the standby value depends on the dominion at the opposing division's
            // map position: above 1 gives 0, otherwise 1.
            if ( gamedata.result[0] == (int)HDDataSetDef.ENUMRESULT0.LOSE_ESCAPE ) {
                if ( GameDatas.Instance.userData.fieldMap.mapBase[bc.battleDivision[1].position].dominion > 1 ) {
                    bc.battleDivision[1].SetStandby(0);
                } else {
                    bc.battleDivision[1].SetStandby(1);
                }
            }

            // Runs after the specific result checks, so for any positive result code SetStandby(0)
            // is the value that is left in place.
            if ( gamedata.result[0] > 0 ) {
                bc.battleDivision[1].SetStandby(0);
            }

            // A negative result code counts as a win in resultNow[0] and in the ranking; zero or
            // positive counts in resultNow[1]. Each battle adds to IncRankingBattles either way.
            if ( gamedata.result[0] < 0 ) {
                GameDatas.Instance.userData.forceData.resultNow[0]++;
                bc.battleDivision[0].IncRankingWinner();
            } else {
                GameDatas.Instance.userData.forceData.resultNow[1]++;
            }

            bc.battleDivision[0].IncRankingBattles();
            List<int> reward = bc.TotalPayment();
            // Caps reward[4] at 1: 3 becomes 1, while 0 and negative values pass through
            // unchanged.
            reward[4] = reward[4]>1?1:reward[4];
            // The division's own result uses false, and the assist units in the loop below use
            // true, both against the same opposing maximum cost.
            List<int> result = bc.battleDivision[0]
                                 .GetResultStatus(bc.battleDivision[1].GetMaxCost(), false);
            // サポートユニットのリセット
            for ( int i = 0; i < bc.battleDivision[0].battle.trick.assist.Count; i++ ) {
                bc.battleDivision[0].battle.trick.assist[i].GetResultStatus(bc.battleDivision[1].GetMaxCost(),true);
            }
            int score = 0;
            List<int> itemAlive = new List<int>();
            // Ingots paid are the opposing division's winnings plus this battle's sale proceeds,
            // for example 300 + 40 = 340. LOSE and WIN_ESCAPE zero the whole amount, while
            // saleIngot keeps its value for the result tag.
            int winings = bc.battleDivision[1].GetWinings() + bc.saleIngot;
            int saleIngot = bc.saleIngot;
            if ( gamedata.result[0] == (int)HDDataSetDef.ENUMRESULT0.LOSE
                 || gamedata.result[0] == (int)HDDataSetDef.ENUMRESULT0.WIN_ESCAPE ) {
                // 自動交換によるイイヤツ値を合算しているのを解除
                winings = 0;
            }

            _userData.forceData.resource[(int)DataSet.RESOURCE.INGOT].now += winings;
            // GetEXP also fills score and itemAlive through its ref parameters, so both are only
            // meaningful after this call.
            int exp = bc.battleDivision[0].GetEXP(bc.battleDivision[1], gamedata.result[0], ref score, ref itemAlive);
			
            Debug.Log($"結　果：{gamedata.result[0]}");
            Debug.Log($"戦　果：{bc.battleDivision[1].HPMAXALL-bc.battleDivision[1].HPALL}");
            Debug.Log($"損　害：{bc.battleDivision[0].HPMAXALL-bc.battleDivision[0].HPALL}");
            Debug.Log($"経　験：{exp}");
            Debug.Log($"資　金：{winings}{$"({saleIngot})"}");
            Debug.Log($"スコア：{score}");

            // Applies Flags[129] as a percentage bonus and truncates: a score of 200 with a flag
            // of 25 gives 200 × 1.25 = 250.
            bc.score = (int)( score*( 1f+GameDatas.Instance.userData.Flags[129]/100f ) );
            for ( int i = 0; i < itemList.Count; i++ ) {
                Debug.Log(i+" "+itemList[i]+"取得.");
            }
            // Totals build up across battles: chapter score, experience, the item list and the
            // reward slots. Slot 4 adds damage dealt as opposing max HP minus current HP, for
            // example 1000 − 250 = 750, and slot 5 adds damage taken.
            GameDatas.Instance.userData.forceData.result[gamedata.chapter].score	+= bc.score;
            GameDatas.Instance.userData.forceData.resultNow[4]						+= exp;
            gamedata.finalItemList.AddRange(itemList);
            gamedata.finalRewardList[0]				+= reward[0]; // junk
            gamedata.finalRewardList[1]				+= reward[1]; // ingot
            gamedata.finalRewardList[2]				+= reward[2]; // oil
            gamedata.finalRewardList[3]				+= reward[3]; // nuke
            gamedata.finalRewardList[4]				+= bc.battleDivision[1].HPMAXALL-bc.battleDivision[1].HPALL;
            gamedata.finalRewardList[5]				+= bc.battleDivision[0].HPMAXALL-bc.battleDivision[0].HPALL;
            // Appended rather than assigned, so these play after anything already in tagCode; the
            // sequence ends with a pause, resultEnd, blackout and wait.
            tagCode.Add(bc.TagGetItem(itemList));
            tagCode.Add(bc.TagViewUnit());
            tagCode.Add(bc.TagResult(exp, winings, saleIngot, reward, result));
            tagCode.Add("waitunlock pause");
            tagCode.Add("resultEnd");
            tagCode.Add("blackout");
            tagCode.Add("wait");
        }

        public List<string> TagTactics(DataSet.TacticsDataSet tds) {
            // Encodes the player's chosen tactic as a single MYSIDE tag; level is cost divided by
            // 100 with integer truncation, so a cost of 250 gives 2 and a cost of 99 gives 0.
            List<string> tags = new List<string>();
            TacticsCode tac = new TacticsCode();
            tac.powered	= (int)HDDataSetDef.ENUMPOWEREDTACTICS.MYSIDE;
            tac.level	= tds.cost/100;
            tac.id		= tds.id;
            tac.skill	= tds.name;
            tags.Add(tac.Encode());

            return tags;
        }

        //---------------------------------------------------------------------------
        private IEnumerator MainLoop() {
            // Coroutine that yields once per frame and runs the stages until a result or
            // final-view stage ends the loop, then cleans up and leaves or reloads the scene. The
            // first branch, taken for a final view or when result[1] is 0, plays stage tags and
            // waits for player commands. The second resolves stages with no command input and,
            // apart from the opening tags, plays only the trick, enemy-tactic, result and
            // final-view tags.
            Debug.Log("<color=green><b>+++メインループ開始+++</b></color>");
            Debug.Log("曜日＝"+GameDatas.Instance.userData.gameData.weekTime.week);
            Debug.Log("ラウンド＝"+GameDatas.Instance.userData.gameData.battleRound);
            Debug.Log("battleSettingData.Count＝"+gamedata.battleSettingData.Count);
            // No queued battle also means final view, and finalView is set so that the cleanup
            // after the loop skips removing a setting.
            if ( gamedata.finalView || gamedata.battleSettingData.Count == 0 ) {
                battleProc				= BattleProc.最終結果表示;
                gamedata.finalView		= true;
            }

            bool loopEndFlg = false;
            // Each run starts with the round setting at 5 and the counter at 0; ラウンド開始スキル効果
            // increments roundCount in the interactive branch.
            GameDatas.Instance.userData.gameData.battleRound = 5;
            GameDatas.Instance.userData.gameData.roundCount	 = 0;
            // result[1] chooses the branch: 0, or a final view, takes the interactive loop, and
            // any other value takes the automatic one.
            if ( gamedata.finalView || gamedata.result[1] == 0 ) { // ゲーム開始
                Debug.Log("　⇨procWaitSwitch="+procWaitSwitch+"  battleProc="+battleProc+" waitEndFlag="+waitEndFlag);
                while ( true ) {
                    // Idles one frame at a time until bc reports that the battle has started,
                    // touching no state meanwhile.
                    if ( !bc.battleStartFlg ) {
                        yield return 0;
                        continue;
                    }

                    if ( procWaitSwitch == 0 ) { // ゲーム開始時
                        switch ( battleProc ) {
                        // FinalViews extends gamedata.finalViewList and returns that same list.
                        // State 3 then waits for waitEndFlag without calling TagExec; the list is
                        // played when OnOpen queues tagCode.
                        case BattleProc.最終結果表示:
                            Debug.Log("最終戦果表示");
                            tagCode        = FinalViews();
                            procWaitSwitch = 3;
                            break;

                        // Closing tags go through state 2, and loopEndFlg makes the following
                        // state 4 leave the loop once they have played.
                        case BattleProc.最終結果終了待ち:
                            Debug.Log("最終戦果終了待ち");
                            tagCode        = FinalViewsEnd();
                            procWaitSwitch = 2;
                            loopEndFlg     = true;
                            break;

                        // bc.tags is taken by reference; like the final view, this stage goes
                        // straight to state 3 and waits for the playback that OnOpen starts.
                        case BattleProc.初期設定:
                            Debug.Log("初期設定");
                            bc.InitBattleCalc(false);
                            tagCode = bc.tags;
                            procWaitSwitch = 3;
                            break;

                        case BattleProc.工作演出:
                            Debug.Log("工作演出");
                            // Stages of this shape send their tags through state 2 when there are
                            // any, and otherwise jump to state 4 to advance.
                            tagCode = bc.SetTrickTag();
                            Debug.Log("　タグ数"+tagCode.Count);
                            if ( tagCode.Count > 0 ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.開幕スキル効果発動:
                            Debug.Log("開幕スキル効果発動");
                            tagCode = bc.SkillBattleStart();
                            Debug.Log("　タグ数"+tagCode.Count);
                            if ( tagCode.Count > 0 ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.戦闘前会話:
                            // Pre-battle talk plays only when no view script event is active, the
                            // enemy division's script index is above NONINDEX and that script's
                            // scriptEvents entry is still false; procScript then routes the stage
                            // through state 2.
                            Debug.Log("戦闘前会話");
                            if ( m_ViewBase.scriptEvent == 0
                                 && GameDatas.Instance.userData.Divisions.enemy[gamedata.battling[1]]
                                                              .enemyDivision.script > HDDataSetDef.NONINDEX
                                 && m_ViewBase.scriptEvent == 0
                                 && !gamedata.scriptEvents[GameDatas.Instance.userData.Divisions.enemy[gamedata
                                                              .battling[1]]
                                                               .enemyDivision.script] ) {
                                tagCode   = bc.PreScriptEvent(GameDatas.Instance.userData.Divisions.enemy[gamedata.
                                                                          battling[1]].
                                                                          enemyDivision.script);
                                procScript = true;
                            }

                            Debug.Log("　タグ数"+tagCode.Count);
                            if ( procScript ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.コマンド入力:
                            // Command input sets targets, shows them and enters state 1. An enemy
                            // whose tactic user is dead loses that tactic. If it then has none,
                            // SetSelectTactics picks one and commandMode becomes ENE_TSET on
                            // success or ENE_TFAIL on failure, so the first command handled in
                            // state 1 announces the enemy's choice.
                            bc.DBtext.SetActive(false);
                            Debug.Log("コマンド入力");
                            bc.SetTarget();
                            m_battleUiHandler.ViewTarget(bc.Player2EnemyTarget, bc.Enemy2PlayerTarget);
                            m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.WAITE;
                            procWaitSwitch                = 1;
                            if ( !bc.battleDivision[1].CheckAlive(bc.battleDivision[1].tactics.user) ) {
                                bc.battleDivision[1].ClearTacticsData();
                            }

                            if ( bc.battleDivision[1].tactics.id == HDDataSetDef.NULL ) {
                                if ( enemyTacticsSet = bc.battleDivision[1].SetSelectTactics(bc.battleDivision[0]) ) {
                                    m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.ENE_TSET;
                                } else {
                                    m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.ENE_TFAIL; // 特殊処理(敵戦術設定不可能)
                                }
                            }

                            // With the atheist flag the enemy's tactic is cleared even after it
                            // was selected, and ENE_TSET then builds no tag.
                            if ( gamedata.atheist ) {
                                bc.battleDivision[1].ClearTacticsData();
                            }

                            bc.InitTactics();
                            CoreSystem.SoundManager5.Instance.StopAtoms();
                            Debug.Log("コマンド入力待ち："+procWaitSwitch);
                            Debug.Log("コマンドモード："+m_battleUiHandler.commandMode);
                            m_battleUiHandler.ButtonInteractive(true);
                            inputMode = true;
                            break;

                        case BattleProc.ラウンド開始スキル効果:
                            // Round start: locks the buttons, counts the round, copies the UI's
                            // chosen target into division 0, clears per-round tactics flags, H104
                            // values and GJ state on both sides, backs up current HP and settles
                            // initiative before advancing.
                            Debug.Log("ラウンド開始スキル効果");
                            m_battleUiHandler.ButtonInteractive(false);
                            GameDatas.Instance.userData.gameData.roundCount++;
                            m_ViewBase.HideNextRound();
                            //VOICE 
                            if(m_ViewBase.voice){
                                Debug.Log("+喊声再生+");
                                CoreSystem.SoundManager5.Instance.PlayAtoms("se/SE0223_battlefield");
                            }
                            m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.WAITE;
                            bc.battleDivision[0].battle.selectTarget = m_battleUiHandler.target;
                            bc.battleDivision[0].battle.ClearTacticsFlg();
                            bc.battleDivision[1].battle.ClearTacticsFlg();
                            bc.battleDivision[0].ClearH104All();
                            bc.battleDivision[1].ClearH104All();
                            bc.battleDivision[0].battle.InitGJ();
                            bc.battleDivision[1].battle.InitGJ();
                            bc.BackUpHpNow();
                            bc.GetInitiative();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.開始戦術スキル:
                            // SkillBattleTactics3 runs first, and SkillBattleTactics2 is tried
                            // only when it produced no tags.
                            Debug.Log("ラウンド開始戦術スキル");
                            bc.battleDivision[0].BattleDamagesInit();
                            bc.battleDivision[1].BattleDamagesInit();
                            tagCode = bc.SkillBattleTactics3();
                            if ( tagCode.Count == 0 ) {
                                tagCode = bc.SkillBattleTactics2();
                            }

                            if ( tagCode.Count > 0 ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            Debug.Log("procWaitSwitch="+procWaitSwitch);
                            break;

                        case BattleProc.ユニット戦闘:
                            // Unit battle and ラウンド戦術スキル alternate through NextProc until
                            // bc.unitBattleEndFlg is set; damages on both sides are reset before
                            // each pass.
                            Debug.Log("ユニット戦闘");
                            bc.battleDivision[0].BattleDamagesInit();
                            bc.battleDivision[1].BattleDamagesInit();
                            tagCode = bc.SkillBattleUnit();
                            Debug.Log("　タグ数"+tagCode.Count);
                            if ( tagCode.Count > 0 ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.ラウンド戦術スキル:
                            Debug.Log("ラウンド戦術スキル");
                            bc.battleDivision[0].BattleDamagesInit();
                            bc.battleDivision[1].BattleDamagesInit();
                            tagCode = bc.SkillBattleTactics2();

                            Debug.Log("　タグ数"+tagCode.Count);
                            if ( tagCode.Count > 0 ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.ラウンド終了スキル効果:
                            // Nothing is computed here; the stage only passes through to 終了戦術スキル.
                            Debug.Log("ラウンド終了スキル効果");
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.終了戦術スキル:
                            Debug.Log("ラウンド終了戦術スキル");
                            bc.battleDivision[0].BattleDamagesInit();
                            bc.battleDivision[1].BattleDamagesInit();
                            tagCode = bc.SkillBattleTactics4();
                            if ( tagCode.Count > 0 ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.継続スキル効果:
                            Debug.Log("継続スキル効果");
                            bc.battleDivision[0].BattleDamagesInit();
                            bc.battleDivision[1].BattleDamagesInit();
                            tagCode = bc.SkillBattleContinuation();
                            Debug.Log("　タグ数"+tagCode.Count);
                            if ( tagCode.Count > 0 ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.ラウンド継続判定:
                            // Another round follows only while battleRound is above 1. That path
                            // gathers round-up, update and field tags plus nextRound, and both
                            // paths set unLockFlag and still pass through states 2 and 3, so the
                            // decision waits for a playback callback.
                            Debug.LogFormat("ラウンド継続判定 R:{0}", gamedata.battleRound);
                            CoreSystem.SoundManager5.Instance.StopAtoms();
                            if ( gamedata.battleRound > 1 ) {
                                Debug.LogFormat("ラウンド継続");
                                tagCode = bc.SetRoundUp();
                                bc.battleDivision[0].RoundEnd();
                                bc.battleDivision[1].RoundEnd();
                                tagCode.AddRange(bc.SetUpDate(false));

                                tagCode.AddRange(bc.SetField());
                                tagCode.Add("nextRound");
                                procNextRound = true;
                            } else {
                                Debug.LogFormat("ラウンド終了");
                                procNextRound = false;
                            }

                            procWaitSwitch = 2;
                            bc.unLockFlag  = true;
                            break;

                        case BattleProc.報酬スキル効果:
                            // Reward skills run without tags and the stage advances at once; a
                            // VICTORY command enters here directly.
                            bc.DBtext.SetActive(false);
                            Debug.Log("報酬スキル効果");
                            CoreSystem.SoundManager5.Instance.StopAtoms();
                            bc.SkillBattlePay();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.勝敗報酬判定:
                            // The current commandMode integer is passed as the result code, so the
                            // command that ended the battle, such as GO_SCOUT set by VICTORY or
                            // ESCAPE set by the retreat dialog, reaches CheckResult; procResult
                            // keeps the answer for the talk stage.
                            Debug.Log("勝敗報酬判定");
                            procResult     = bc.CheckResult((HDDataSetDef.ENUMRESULT0)m_battleUiHandler.commandMode);
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.戦闘後会話:
                            // Post-battle talk is requested only when no view script event is
                            // active; otherwise procScript keeps its earlier value and still
                            // chooses between state 2 and state 4.
                            Debug.LogFormat("戦闘後会話：{0}", procScript);
                            if ( m_ViewBase.scriptEvent == 0 ) {
                                tagCode = bc.PostScriptEvent(GameDatas.Instance.userData.Divisions.enemy[gamedata.
                                                                 battling[1]].
                                                                 enemyDivision.script, procResult);
                                if ( tagCode.Count > 0 ) {
                                    procScript = true;
                                } else {
                                    procScript = false;
                                }
                            }

                            Debug.Log("　タグ数"+tagCode.Count);
                            if ( procScript ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.戦闘結果表示:

                            Debug.Log("戦闘結果表示");
                            OnResultTag();
                            gamedata.finalViewList.Add(bc.TagDivisionResult());             // 各師団ごとの武勲
                            Debug.Log("　タグ数"+tagCode.Count);
                            loopEndFlg     = true;
                            procWaitSwitch = 2;

                            break;
                        }
                    } else if ( procWaitSwitch == 1 ) { // コマンド入力
                        // A negative command mode means there is nothing to handle yet, so the
                        // loop stays in state 1.
                        if ( m_battleUiHandler.commandMode > -1 ) {
                            switch ( (HDDataSetDef.ENUMMODE1)m_battleUiHandler.commandMode ) {
                            case HDDataSetDef.ENUMMODE1.VICTORY:
                                // Victory
                                Debug.Log("勝利スキップ："+m_battleUiHandler.commandMode);
                                procWaitSwitch                = 0;
                                battleProc                    = BattleProc.報酬スキル効果;
                                m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.GO_SCOUT;
                                break;

                            case HDDataSetDef.ENUMMODE1.ESCAPE: // escape 
                                // Retreat: commandMode becomes ESCAPE_Q and a yes/no dialog is
                                // queued in the current text mode; any mode other than jp, us or
                                // cn queues nothing. State 0 with battleProc still at コマンド入力
                                // rebuilds the command phase next frame, and the answer arrives
                                // through OnEscapeCallback.
                                Debug.Log("撤退："+m_battleUiHandler.commandMode);
                                procWaitSwitch = 0; // 停止

                                m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.ESCAPE_Q;
                                switch ( TextResource.mode ) {
                                case "jp":
                                    dialogcontrol.QueueDialog("戦場から撤退しますか？", OnEscapeCallback,
                                                              DialogControl.Mode.YesNo);

                                    break;

                                case "us":
                                    dialogcontrol.QueueDialog("Retreat from battle?", OnEscapeCallback,
                                                              DialogControl.Mode.YesNo);

                                    break;

                                case "cn":
                                    dialogcontrol.QueueDialog("是否从战场上撤退？", OnEscapeCallback, DialogControl.Mode.YesNo);

                                    break;
                                }

                                break;

                            case HDDataSetDef.ENUMMODE1.CONFIRM: // 師団・ステータス確認
                                // Division info tags are appended and played; CONFIRM is on state
                                // 4's exclusion list, so afterwards the loop returns to command
                                // input instead of advancing.
                                Debug.Log("師団確認："+m_battleUiHandler.commandMode);
                                tagCode.AddRange(bc.TagDivisionInfo());

                                procWaitSwitch = 2;
                                bc.unLockFlag  = true; // 入力OK
                                break;

                            case HDDataSetDef.ENUMMODE1.T_SET:
                                // Switches to T_WAIT so the following frames handle the choice in
                                // that case.
                                Debug.Log("戦術設定："+m_battleUiHandler.commandMode);
                                m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.T_WAIT;
                                break;

                            case HDDataSetDef.ENUMMODE1.BATTLE_START: // 戦闘開始
                                // Moving to state 4 with BATTLE_START, which is not on the
                                // exclusion list, advances the stage to ラウンド開始スキル効果.
                                Debug.Log("戦闘開始:"+m_battleUiHandler.commandMode);
                                procWaitSwitch                = 4; // 戦闘処理OKに移行
                                m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.BATTLE_START;
                                CoreSystem.SoundManager5.Instance.PlaySound(string.Empty,
                                                                            "se/SE0850_systemse.06", 0f);
                                break;

                            case HDDataSetDef.ENUMMODE1.T_CANCEL:
                                // Cancels the player's tactic: the delete tags play, the tactic is
                                // cleared and, since T_CANCEL is excluded in state 4, the loop
                                // returns to input.
                                Debug.Log("戦術取り消し："+m_battleUiHandler.commandMode);
                                tagCode.AddRange(bc.TagTacticsDelete());
                                bc.battleDivision[0].ClearTacticsData();
                                procWaitSwitch = 2;
                                bc.unLockFlag  = true; // 入力OK
                                break;

                            case HDDataSetDef.ENUMMODE1.ENE_TSET:
                                // Encodes the enemy's tactic as a YOURSIDE tag at level cost /
                                // 100, truncated, and plays it; the enemy's tactic id has to be in
                                // the data set, because the result of Find is read directly.
                                Debug.Log("敵戦術設定："+m_battleUiHandler.commandMode);
                                if ( !gamedata.atheist ) {
                                    List<DataSet.TacticsDataSet> tds = BinaryLoad.ReadDataSet<DataSet.TacticsDataSet>();
                                    DataSet.TacticsDataSet tds0 =
                                        tds.Find(a => a.id == bc.battleDivision[1].tactics.id);
                                    TacticsCode tac = new TacticsCode();
                                    tac.powered		= (int)HDDataSetDef.ENUMPOWEREDTACTICS.YOURSIDE;
                                    tac.level		= tds0.cost/100;
                                    tac.id			= tds0.id;
                                    tac.skill		= tds0.name;
                                    tagCode.Add(tac.Encode());
                                    enemyTacticsSet = false;
                                }

                                procWaitSwitch = 2;
                                bc.unLockFlag  = true; // 入力OK
                                break;

                            case HDDataSetDef.ENUMMODE1.ENE_TWAIT: // 敵戦術確認
                                // While endTacticsShow is true, the loop stays in state 1 and this
                                // case repeats each frame. Once it is false the loop goes to state
                                // 4, which returns it to input because ENE_TWAIT is excluded
                                // there.
                                Debug.Log("敵戦術確認："+m_battleUiHandler.commandMode);
                                if ( !endTacticsShow ) {
                                    procWaitSwitch = 4; // 戦闘処理OK
                                }

                                bc.unLockFlag = true; // 入力OK
                                break;

                            case HDDataSetDef.ENUMMODE1.T_RESET: // 戦術再設定
                                // Resets tactic selection through bc.InitTactics without leaving
                                // state 1.
                                Debug.Log("戦術再設定："+m_battleUiHandler.commandMode);
                                bc.InitTactics();
                                bc.unLockFlag = true; // 入力OK
                                break;

                            case HDDataSetDef.ENUMMODE1.T_WAIT: // 戦術設定待機
                                // Acts only while this object is the active modal. A chosen tactic
                                // (non-empty id and atheist off) is looked up in tacticsDatas,
                                // applied to division 0 with its user, timing and permanency, and
                                // announced through TagTactics; otherwise the delete tags play and
                                // the tactic is cleared. Either way state 2 plays the tags and
                                // state 4 returns the loop to input.
                                Debug.Log("戦術設定待機："+m_battleUiHandler.commandMode);
                                if ( CoreModalControl.Instance.avtiveGameObject == gameObject ) {
                                    DataSet.TacticalData td = bc.battleDivision[0].tactics;
                                    if ( !string.IsNullOrEmpty(td.id) && !gamedata.atheist ) {
                                        // FindIndex gives -1 when the id is absent, and the next
                                        // lookup indexes with it, so the chosen id has to be
                                        // present in tacticsDatas.
                                        td.index = GameDatas.Instance.userData.tacticsDatas.
                                                             FindIndex(a => a.id == td.id);
                                        DataSet.TacticsDataSet tds =
                                            GameDatas.Instance.userData.tacticsDatas[td.index];

                                        bc.battleDivision[0].SetTacticsData(td.user, td.index,
                                                                            (HDDataSetDef.ENUMTACTICSDATASETTIMING)
                                                                            td.timing, td.permanency,
                                                                            bc.battleDivision[1]);
                                        bc.InitTactics();
                                        // Assigned rather than appended, so any tags already
                                        // pending in tagCode are replaced here.
                                        tagCode        = TagTactics(tds);
                                        procWaitSwitch = 2;
                                    } else {
                                        tagCode.AddRange(bc.TagTacticsDelete());
                                        bc.battleDivision[0].ClearTacticsData();
                                        procWaitSwitch = 2;
                                    }
                                }

                                bc.unLockFlag = true; // 入力OK
                                break;

                            case HDDataSetDef.ENUMMODE1.ENE_TFAIL:	// 特殊処理(敵戦術設定不可能)
                                // Enemy could not set a tactic: tagCode goes through state 2, and
                                // since ENE_TFAIL is excluded in state 4, the loop then returns to
                                // input.
                                Debug.Log("特殊処理（敵戦術設定不可能時）："+m_battleUiHandler.commandMode);
                                procWaitSwitch	= 2;
                                bc.unLockFlag	= true; // 入力OK
                                break;

                            default:
                                // Any other non-negative mode locks the buttons and leaves the
                                // loop in state 1.
                                Debug.Log("default："+m_battleUiHandler.commandMode);
                                m_battleUiHandler.ButtonInteractive(false);
                                bc.unLockFlag = true; // 入力OK
                                break;
                            }
                        }
                    } else if ( procWaitSwitch == 2 ) { // タグ実行
                        Debug.Log("タグ実行:"+battleProc);
                        TagExec(tagCode);
                        procWaitSwitch = 3;
                        // The strings have already been handed to the view one by one, so clearing
                        // here does not affect playback; it also empties any list tagCode was
                        // assigned from.
                        tagCode.Clear();
                    } else if ( procWaitSwitch == 3 ) { // タグ実行チェック
                        // Advances only after a playback callback has set waitEndFlag, and resets
                        // it so that the next wait starts from false.
                        if ( waitEndFlag ) {
                            procWaitSwitch = 4;
                            waitEndFlag    = false;
                            Debug.Log("タグ実行待機終了:"+battleProc);
                        }
                    } else if ( procWaitSwitch == 4 ) { // 処理進行
                        // loopEndFlg is checked only here, after the stage's tags have been played
                        // and awaited.
                        if ( loopEndFlg ) {
                            // Leaves the while loop; the end-of-battle cleanup after both branches
                            // runs next.
                            break;
                        }
                        Debug.Log("処理進行:"+battleProc);
                        Debug.Log("m_battleUiHandler.commandMode:"+m_battleUiHandler.commandMode);
                        // The final view advances without checking commandMode, and continue skips
                        // both the calc resets and the frame yield.
                        if ( battleProc == BattleProc.最終結果表示 ) {
                            NextProc();
                            procWaitSwitch = 0;
                            continue;
                        }

                        // Modes in this list send the loop back to command input with WAITE and
                        // the buttons enabled; any other mode, such as BATTLE_START or WAITE set
                        // by the computing stages, moves on to the next stage.
                        if ( m_battleUiHandler.commandMode != (int)HDDataSetDef.ENUMMODE1.LOSE
                             && m_battleUiHandler.commandMode != (int)HDDataSetDef.ENUMMODE1.CONFIRM
                             && m_battleUiHandler.commandMode != (int)HDDataSetDef.ENUMMODE1.T_CANCEL
                             && m_battleUiHandler.commandMode != (int)HDDataSetDef.ENUMMODE1.ENE_TSET
                             && m_battleUiHandler.commandMode != (int)HDDataSetDef.ENUMMODE1.ENE_TWAIT
                             && m_battleUiHandler.commandMode != (int)HDDataSetDef.ENUMMODE1.ESCAPE_Q
                             && m_battleUiHandler.commandMode != (int)HDDataSetDef.ENUMMODE1.T_WAIT
                             && m_battleUiHandler.commandMode != (int)HDDataSetDef.ENUMMODE1.ENE_TFAIL ) {
                            //	Cancel以外の行動だったなら battleProc を次に進める
                            Debug.Log("次の行動");
                            NextProc();
                            procWaitSwitch = 0;
                        } else {
                            Debug.Log("コマンドモード");
                            procWaitSwitch                = 1;
                            m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.WAITE;
                            m_battleUiHandler.ButtonInteractive(true);
                        }

                        bc.BTL_InitCalcL1M1N1(); // HDDataSetDef.BattleStatus[]の情報を初期化
                        // Both calc resets run after every advance and after every return to
                        // input.
                        bc.BTL_InitCalcCE();
                    }

                    // One step per frame: a stage normally needs at least two frames, one to
                    // prepare and one to advance.
                    yield return 0;
                }

                Debug.Log("<color=magenta><b>---メインループ終了---</b></color>");
                yield return 0;
            } else {
                // Automatic branch: the same stages resolve without command input, and most stages
                // run only for their side effects, their tags being left unplayed.
                while ( true ) {
                    if ( !bc.battleStartFlg ) {
                        yield return 0;
                        continue;
                    }

                    if ( procWaitSwitch == 0 ) { // ゲーム開始時
                        // Cleared at the start of each state-0 step, which also empties any list
                        // tagCode was assigned from, such as bc.tags or finalViewList.
                        tagCode.Clear();
                        switch ( battleProc ) {
                        case BattleProc.最終結果表示:
                            Debug.Log("最終戦果表示");
                            tagCode        = FinalViews();
                            procWaitSwitch = 3;
                            break;

                        case BattleProc.最終結果終了待ち:
                            Debug.Log("最終戦果終了待ち");
                            tagCode        = FinalViewsEnd();
                            procWaitSwitch = 2;
                            loopEndFlg     = true;
                            break;

                        case BattleProc.初期設定:
                            Debug.Log("初期設定");
                            bc.InitBattleCalc(true);
                            tagCode = bc.tags;
                            procWaitSwitch = 3;
                            break;

                        case BattleProc.工作演出:
                            Debug.Log("工作演出");
                            tagCode = bc.SetTrickTag();
                            Debug.Log("　タグ数"+tagCode.Count);
                            if ( tagCode.Count > 0 ) {
                                procWaitSwitch = 2;
                            } else {
                                procWaitSwitch = 4;
                            }

                            break;

                        case BattleProc.開幕スキル効果発動:
                            Debug.Log("開幕スキル効果発動");
                            // The opening skills' tags are not kept, so nothing is played for this
                            // stage.
                            bc.SkillBattleStart();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.戦闘前会話:
                            Debug.Log("戦闘前会話");
                            // The pre-battle talk tags are built and procScript is set, but the
                            // stage advances through state 4 and the next state-0 step clears
                            // tagCode, so procScript here only decides whether the post-battle
                            // talk is built.
                            if ( GameDatas.Instance.userData.Divisions.enemy[gamedata.battling[1]].enemyDivision.script
                                 > HDDataSetDef.NONINDEX ) {
                                tagCode   = bc.PreScriptEvent(GameDatas.Instance.userData.Divisions.enemy[gamedata.
                                                                          battling[1]].enemyDivision.script);
                                procScript = true;
                            }

                            procWaitSwitch = 4;
                            break;

                        case BattleProc.コマンド入力:
                            // No command phase: commandMode stays WAITE and the stage advances at
                            // once, unless the enemy picks a tactic; then its YOURSIDE tag, left
                            // out under the atheist flag, goes through state 2 first.
                            bc.DBtext.SetActive(false);
                            Debug.Log("コマンド入力");
                            bc.SetTarget();
                            m_battleUiHandler.ViewTarget(bc.Player2EnemyTarget, bc.Enemy2PlayerTarget);
                            m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.WAITE;
                            procWaitSwitch                = 4;
                            if ( bc.battleDivision[1].tactics.id == HDDataSetDef.NULL ) {
                                if ( enemyTacticsSet = bc.battleDivision[1].SetSelectTactics(bc.battleDivision[0]) ) {
                                    if ( !gamedata.atheist ) {
                                        List<DataSet.TacticsDataSet> tds = BinaryLoad.ReadDataSet<DataSet.TacticsDataSet>();
                                        DataSet.TacticsDataSet tds0 =
                                            tds.Find(a => a.id == bc.battleDivision[1].tactics.id);
                                        TacticsCode tac = new TacticsCode();
                                        tac.powered	= (int)HDDataSetDef.ENUMPOWEREDTACTICS.YOURSIDE;
                                        tac.level	= tds0.cost/100;
                                        tac.id		= tds0.id;
                                        tac.skill	= tds0.name;
                                        tagCode.Add(tac.Encode());
                                        enemyTacticsSet = false;
                                    }

                                    procWaitSwitch = 2;
                                }
                            }

                            if ( gamedata.atheist ) {
                                bc.battleDivision[1].ClearTacticsData();
                            }

                            bc.InitTactics();
                            break;

                        case BattleProc.ラウンド開始スキル効果:
                            // Same round-start preparation as the interactive branch, without
                            // counting the round or hiding the next-round display.
                            Debug.Log("ラウンド開始スキル効果");
                            //VOICE
                            if(m_ViewBase.voice){
                                CoreSystem.SoundManager5.Instance.PlayAtoms("se/SE0223_battlefield");
                            }
                            m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.WAITE;
                            m_battleUiHandler.ButtonInteractive(false);
                            bc.battleDivision[0].battle.selectTarget = m_battleUiHandler.target;
                            bc.battleDivision[0].battle.ClearTacticsFlg();
                            bc.battleDivision[1].battle.ClearTacticsFlg();
                            bc.battleDivision[0].ClearH104All();
                            bc.battleDivision[1].ClearH104All();
                            bc.battleDivision[0].battle.InitGJ();
                            bc.battleDivision[1].battle.InitGJ();
                            bc.BackUpHpNow();
                            bc.GetInitiative();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.開始戦術スキル:
                            Debug.Log("ラウンド開始戦術スキル");
                            bc.SkillBattleTactics3();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.ユニット戦闘:
                            Debug.Log("ユニット戦闘");
                            bc.SkillBattleUnit();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.ラウンド戦術スキル:
                            Debug.Log("ラウンド戦術スキル");
                            bc.SkillBattleTactics2();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.ラウンド終了スキル効果:
                            Debug.Log("ラウンド終了スキル効果");
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.終了戦術スキル:
                            Debug.Log("ラウンド終了戦術スキル");
                            bc.SkillBattleTactics4();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.継続スキル効果:
                            Debug.Log("継続スキル効果");
                            bc.SkillBattleContinuation();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.ラウンド継続判定:
                            // Round decision without round-up tags: while battleRound is above 1,
                            // both divisions end their round and NextProc loops back to コマンド入力.
                            Debug.Log("<color=red><b>ラウンド継続判定</b><color>");
                            CoreSystem.SoundManager5.Instance.StopAtoms();
                            Debug.Log("ラウンド数："+gamedata.battleRound);
                            if ( gamedata.battleRound > 1 ) {
                                bc.SetRoundUp();
                                bc.battleDivision[0].RoundEnd();
                                bc.battleDivision[1].RoundEnd();
                                procNextRound = true;
                            } else {
                                procNextRound = false;
                            }

                            procWaitSwitch = 4;
                            break;

                        case BattleProc.報酬スキル効果:
                            bc.DBtext.SetActive(false);
                            Debug.Log("報酬スキル効果");
                            CoreSystem.SoundManager5.Instance.StopAtoms();
                            bc.SkillBattlePay();
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.勝敗報酬判定:
                            Debug.Log("勝敗報酬判定");
                            // CheckResult's value is not stored here, so procResult keeps its
                            // prior value for the post-battle talk.
                            bc.CheckResult((HDDataSetDef.ENUMRESULT0)m_battleUiHandler.commandMode);
                            procWaitSwitch = 4;
                            break;

                        case BattleProc.戦闘後会話:
                            Debug.Log("戦闘後会話");
                            if ( procScript ) {
                                tagCode = bc.PostScriptEvent(GameDatas.Instance.userData.Divisions.enemy[gamedata.
                                                                 battling[1]].
                                                                 enemyDivision.script, procResult);
                            }

                            procWaitSwitch = 4;
                            break;

                        case BattleProc.戦闘結果表示:
                            // Result tags start from the encounter summary, and OnResultTag then
                            // appends the settlement tags before state 2 plays them all.
                            tagCode.Clear();
                            Debug.Log("戦闘結果集計(予定)");
                            tagCode = bc.TagEncountResult();
                            OnResultTag();
                            gamedata.finalViewList.Add(bc.TagDivisionResult());             // 各師団ごとの武勲
                            loopEndFlg     = true;
                            procWaitSwitch = 2;
                            break;
                        }
                    } else if ( procWaitSwitch == 2 ) { // タグ実行
                        Debug.Log("タグ実行");
                        TagExec(tagCode);
                        procWaitSwitch = 3;
                        tagCode.Clear();
                    } else if ( procWaitSwitch == 3 ) {
                        if ( waitEndFlag ) {
                            procWaitSwitch = 4;
                            waitEndFlag    = false;
                        }
                    } else if ( procWaitSwitch == 4 ) { // 処理進行
                        if ( loopEndFlg ) {
                            break;
                        }

                        Debug.Log("<color=blue><b>処理進行:"+battleProc+"</b></color>");
                        if ( battleProc == BattleProc.最終結果表示 ) {
                            NextProc();
                            procWaitSwitch = 0;
                            continue;
                        }

                        // This branch has no command modes to check, so every state-4 step
                        // advances the stage.
                        NextProc();
                        procWaitSwitch = 0;
                        bc.BTL_InitCalcL1M1N1();
                        bc.BTL_InitCalcCE();
                    }

                    yield return 0;
                }

                Debug.Log("<color=magenta><b>---メインループ終了---</b></color>");
                yield return 0;
            }

            Debug.Log("戦闘終了処理  gamedata.finalView="+gamedata.finalView);
			// After a battle (not a final view) both divisions are restored and their unit
			// locations reset, and the finished setting is dropped from the front of the queue; if
			// any remain, the scene reloads for the next fight.
			if ( !gamedata.finalView ) { // ゲーム終了
                bc.battleDivision[0].RestoreDivs();
                bc.battleDivision[0].SetUnitLocation();
                bc.battleDivision[1].RestoreDivs();
                bc.battleDivision[1].SetUnitLocation();
                gamedata.battleSettingData.RemoveAt(0);
                Debug.Log("戦闘セットデータ数："+gamedata.battleSettingData.Count);
                if ( gamedata.battleSettingData.Count > 0 ) {
                    Debug.Log("次の戦闘へ");
                    SceneManager.LoadScene("BattleScene");
                    yield break;
                }
            }

            Debug.Log($"戦闘終了処理  Data.Count={gamedata.battleSettingData.Count}");
            // With the queue empty, finalView is cleared. A debug battle returns to the selection
            // scene; otherwise a modal restore callback puts back the queue saved in OnAddModal
            // and goes to the root node.
            if ( gamedata.battleSettingData.Count == 0 ) {
                gamedata.finalView = false;
                Debug.Log("BattleScene End."+gamedata.debugBattle);
                if ( gamedata.debugBattle ) {
                    ReturnSelect(null);
                } else {
                    CoreModalControl.Instance.restorModalEvent(delegate {
                                                                   BattleSettingRelease();
                                                                   Debug.Log(
                                                                             "<color=red>ルートノードに戻る</color>");
                                                                   RootManager.GoRootNode();
                                                               });
                }
            }
        }

        //---------------------------------------------------------------------------
        private void OnEscapeCallback(bool b) {
            // On yes, sets the reward stage and state 4 directly, so state 4 calls NextProc from
            // 報酬スキル効果 and the loop carries on at 勝敗報酬判定 with ESCAPE as the result code, without
            // running the 報酬スキル効果 case itself. On no, nothing changes here.
            if ( b ) {
                Debug.Log("撤退<color=red>開始</color>");
                battleProc                    = BattleProc.報酬スキル効果;
                m_battleUiHandler.commandMode = (int)HDDataSetDef.ENUMMODE1.ESCAPE; // 逃げる
                procWaitSwitch                = 4;
                Debug.Log("procWaitSwitch="+procWaitSwitch);
            }
        }

        private void NextProc() {
            // Chooses the stage after battleProc. After any of the five combat stages, a wiped-out
            // division (CheckAllDeath) jumps to 報酬スキル効果; the final view moves to its end wait;
            // otherwise the chain below applies.
            Debug.Log("現在の処理から次の処理へ移行する："+battleProc);
            if ( ( battleProc == BattleProc.ユニット戦闘
                   || battleProc == BattleProc.継続スキル効果
                   || battleProc == BattleProc.開始戦術スキル
                   || battleProc == BattleProc.ラウンド戦術スキル
                   || battleProc == BattleProc.終了戦術スキル )
                 && bc.CheckAllDeath() ) {                 // いずれかの師団が全滅したら戦闘終了
                battleProc = BattleProc.報酬スキル効果;
            } else if ( battleProc == BattleProc.最終結果表示 ) {
                battleProc = BattleProc.最終結果終了待ち;
            } else {
                // 初期設定 → 工作演出 → 開幕スキル効果発動 → 戦闘前会話 → コマンド入力 → ラウンド開始スキル効果 → 開始戦術スキル → ユニット戦闘, which
                // alternates with ラウンド戦術スキル until unitBattleEndFlg is set, then ラウンド終了 → 終了戦術 → 継続
                // → ラウンド継続判定, which returns to コマンド入力 while procNextRound holds and otherwise goes
                // on to 報酬 → 勝敗報酬判定 → 戦闘後会話. Every other value, 戦闘結果表示 included, maps to 戦闘結果表示.
                battleProc =
                    battleProc == BattleProc.初期設定
                        ? BattleProc.工作演出
                        : battleProc == BattleProc.工作演出
                            ? BattleProc.開幕スキル効果発動
                            : battleProc == BattleProc.開幕スキル効果発動
                                ? BattleProc.戦闘前会話
                                : battleProc == BattleProc.戦闘前会話
                                    ? BattleProc.コマンド入力
                                    : battleProc == BattleProc.コマンド入力
                                        ? BattleProc.ラウンド開始スキル効果
                                        : battleProc == BattleProc.ラウンド開始スキル効果
                                            ? BattleProc.開始戦術スキル
                                            : battleProc == BattleProc.開始戦術スキル
                                                ? BattleProc.ユニット戦闘
                                                : battleProc == BattleProc.ユニット戦闘
                                                    ? !bc.unitBattleEndFlg
                                                        ? BattleProc.ラウンド戦術スキル
                                                        : BattleProc.ラウンド終了スキル効果
                                                    : battleProc == BattleProc.ラウンド戦術スキル
                                                        ? BattleProc.ユニット戦闘
                                                        : battleProc == BattleProc.ラウンド終了スキル効果
                                                            ? BattleProc.終了戦術スキル
                                                            : battleProc == BattleProc.終了戦術スキル
                                                                ? BattleProc.継続スキル効果
                                                                : battleProc == BattleProc.継続スキル効果
                                                                    ? BattleProc.ラウンド継続判定
                                                                    : battleProc == BattleProc.ラウンド継続判定
                                                                        ? procNextRound ? BattleProc.コマンド入力
                                                                            : BattleProc.報酬スキル効果
                                                                        : battleProc == BattleProc.報酬スキル効果
                                                                            ? BattleProc.勝敗報酬判定
                                                                            : battleProc
                                                                              == BattleProc.勝敗報酬判定
                                                                                ? BattleProc.戦闘後会話
                                                                                : BattleProc.戦闘結果表示;
            }

            Debug.Log("　　次の処理："+battleProc);
        }

        public void SetInputTarget(int n) {
            // Stores the player's chosen target index in bc, the value that command input passes
            // to ViewTarget.
            bc.Player2EnemyTarget = n;
        }

        private void Update() {}

        public override void OnClose() {
            // Clearing isShow makes the next OnOpen replay tagCode and report through
            // OnFirstCallback.
            isShow = false;
            EndModelEvent();
        }

        //---------------------------------------------------------------------------
        public override void OnKeyUpdate() {}

        //---------------------------------------------------------------------------
        public override void OnRightClick() {}

        //---------------------------------------------------------------------------
        public override void OnClick() {}

        //---------------------------------------------------------------------------
        private List<string> FinalViews() {
            // Completes the stored final-view list in place: the item summary goes first, then
            // blackin, the final result built from finalRewardList, and a wait. The list returned
            // is gamedata.finalViewList itself, so changes made through tagCode reach it.
            gamedata.finalViewList.Insert(0, bc.TagGetItem(gamedata.finalItemList));
            gamedata.finalViewList.Add("blackin");
            gamedata.finalViewList.Add(bc.SetFinalResult(gamedata.finalRewardList));
            gamedata.finalViewList.Add("wait");
            return gamedata.finalViewList;
        }

        //---------------------------------------------------------------------------
        private List<string> FinalViewsEnd() {
            // Closing sequence for the final view: modal, a pause, finalResultEnd, blackout and a
            // wait.
            List<string> tag = new List<string>();
            tag.Add("modal");
            tag.Add("waitunlock pause");
            tag.Add("finalResultEnd");
            tag.Add("blackout");
            tag.Add("wait");
            return tag;
        }

        private void BattleSettingRelease() {
            // Puts back the battle queue saved when the modal was added, undoing the RemoveAt
            // calls made as battles finished.
            gamedata.battleSettingData = battleSettingBackup;
        }

        public override void OnAddModal() {
            Debug.Log("<color=red><b>OnAddModal("+mainLoop+") メインループ起動</b></color>");
            // Saves a new list holding the same setting objects, starts MainLoop once, and makes
            // this object the active modal, which the T_WAIT command checks before acting.
            battleSettingBackup = new List<GameData.BattleSettingData>(gamedata.battleSettingData);
            if ( mainLoop == null ) {
                mainLoop = StartCoroutine(MainLoop());
            }

            CoreModalControl.Instance.activeModal(gameObject);
        }

        //---------------------------------------------------------------------------
        public void OnNext() {
            // Lets a button release the view's current wait through WaitReleaser.
            m_ViewBase.WaitReleaser();
        }
    }
}
