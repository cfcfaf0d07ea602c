/*
 * Plays a scripted intro before a guided battle and then hands off to it. StartGuide loads the
 * battle05 scene, and loadover runs Init and then gotoBattle. Init spawns hero and monster models
 * from the ID tables, replaces their battle components with GuidePlayer, and offsets them off
 * screen. worldsAction shows narration that waits on the panel's OK button and then calls
 * TalkAction, which runs one DOTween sequence of heroes running in, talking, a camera shake and a
 * boss roar, ending in gotoBattle. guideindex is the shared state that stops either stage from
 * replaying, and CloseGuide and gotoBattle both tear everything down and clear the singleton.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//教学实现
public class GuideAction
{
	/// <summary>
	/// Helper object created once in Init, with its OnUpdate pointed at Update.
	/// </summary>
	private MonoComponent mono;
		
	/// <summary>
	/// CloseGuide and gotoBattle set this back to null, so the next GetInstance call builds a fresh
	/// object with empty lists.
	/// </summary>
	private static GuideAction _instance=null;

	/// <summary>
	/// Holds 1 while narration runs and 2 once TalkAction, CloseGuide or gotoBattle has taken over;
	/// narration callbacks and TalkAction read it to avoid replaying.
	/// </summary>
	private int guideindex;
	private float camerainitx;
	/// <summary>
	/// Heroes spawn this far left of their slots and monsters this far right; TalkAction also pans
	/// the camera to this x.
	/// </summary>
	private float initx = 10.0f;
	private float walkspeed = 1.0f;
	/// <summary>
	/// Hero run speed in units per second; with initx at 10, each run-in takes 10 / 5 = 2 seconds.
	/// </summary>
	private float runspeed = 5.0f;

	private float beginTalkX = 3.0f;
	private float beginMoveCameraX = 0;

	private List<Vector3> heroposlist = new List<Vector3>();
	private List<Vector3> monsterposlist = new List<Vector3>();

	private List<HeroSave> herolist = new List<HeroSave>();
	private List<MonsterIdLv> mteamlist = new List<MonsterIdLv>();

	private List<GuidePlayer> guideheros = new List<GuidePlayer>();
	private List<GuidePlayer> guidemonsters = new List<GuidePlayer>();

	private GameObject MainCamera;
	private GameObject blcakImage;
	private FairyGUI.Transition opentrans,closetrans;

	/// <summary>
	/// Row i feeds slot i+1: column 1 is the prefab id (0 leaves the slot empty), column 2 the
	/// level and column 3 the step; Init does not read column 0. Only slots 4 to 9 get heroes.
	/// </summary>
	int[][] guideHeroIDs = new int[][]{
		new int[]{1,0,1,1},
		new int[]{2,0,1,1},
		new int[]{3,0,1,1},

		new int[]{4,2,50,1},//米米昂 
		new int[]{5,1,50,1},//艾拉
		new int[]{6,3,50,1},//尤金
		new int[]{7,12,50,1},//薇姬
		new int[]{8,15,50,1},//露娜塔
		new int[]{9,17,50,1},//苏菲
		};

	/// <summary>
	/// Uses the same columns as guideHeroIDs but has eight rows; slots 1 to 7 are empty, so only
	/// slot 8 spawns, and that monster becomes guidemonsters[0].
	/// </summary>
	int[][] guideMonsterIDs = new int[][]{
		new int[]{1,0,1,1},
		new int[]{2,0,1,1},
		new int[]{3,0,1,1},
		new int[]{4,0,1,1},
		new int[]{5,0,1,1},
		new int[]{6,0,1,1},
		new int[]{7,0,1,1},

		new int[]{8,33,1,1},//魔王

	};

	/// <summary>
	/// Each row gives a speaker's slot number, the spoken line, and the seconds to wait before it,
	/// all parsed in TalkAction.
	/// </summary>
	string[][] talktable = new string[][]{

		new string[]{"7","就让魔王尝尝我的圣枪的厉害！","0"},
		new string[]{"8","我要把它冻成冰棒！","2"},
		new string[]{"9","你们都让开，魔王是我的猎物。","2"},
	};

	public static GuideAction GetInstance()
	{
		if (_instance == null) {
			_instance = new GuideAction ();
		}
		return _instance;
	}

	/// <summary>
	/// Must run after the scene loads, because it finds Main Camera, heropos and monsterpos by name
	/// and children named 1 to 9; GameObject.Find returns null when an object is absent. The lists
	/// are cleared first so a second call does not keep old entries.
	/// </summary>
	public void Init()
	{
		if (mono == null) {
			mono = new GameObject("GuideAction").AddComponent<MonoComponent>();
			mono.OnUpdate = Update;
		}
		beginMoveCameraX = initx - camerainitx;
		heroposlist.Clear ();
		monsterposlist.Clear ();
		guideheros.Clear ();
		guidemonsters.Clear ();
		herolist.Clear ();
		mteamlist.Clear ();


		MainCamera = 	GameObject.Find ("Main Camera").gameObject;
		MainCamera.transform.position -= new Vector3 (camerainitx, 0, 0);

		Transform heroroot = GameObject.Find ("heropos").transform;
		Transform monsterroot = GameObject.Find ("monsterpos").transform;

		// Nine slots per side; guideHeroIDs has nine rows, while the shorter monster table is
		// guarded by its length.
		for (int i = 0; i < 9; i++) {
			heroposlist.Add (heroroot.FindChild (""+(i+1)).position);
			monsterposlist.Add (monsterroot.FindChild (""+(i+1)).position);

			HeroSave hs = new HeroSave ();
			hs.id = guideHeroIDs [i] [1];
			hs.lv = guideHeroIDs [i] [2];
			hs.step = guideHeroIDs [i] [3];
			herolist.Add (hs);
		
			if (hs.id > 0) {
				//初始化英雄
				GameObject hero = GameObject.Instantiate (Resources.Load ("hylm/hero0" + hs.id)as GameObject);
				hero.transform.position = heroposlist [i];
				// Removes the prefab's Hero component so that only the added GuidePlayer acts on
				// this model.
				GameObject.Destroy (hero.GetComponent<Hero>());

				GuidePlayer gp = hero.AddComponent<GuidePlayer> ();
				gp.posindex = i+1;
				gp.Init (hero.transform, 0, 0);
				this.guideheros.Add (gp);

				// The hero is placed at its slot and then pushed initx left. For a slot at x 2 it
				// starts at -8, and TalkAction runs it back to 2.
				hero.transform.position -= new Vector3 (initx, 0, 0);


			}

			if (i < guideMonsterIDs.Length) {
				MonsterIdLv monsterlv = new MonsterIdLv();
				monsterlv.id = guideMonsterIDs [i] [1];
				monsterlv.lv = guideMonsterIDs [i] [2];
				monsterlv.step = guideMonsterIDs [i] [3];
				mteamlist.Add (monsterlv);
			}
		}
		for (int i = 0; i < mteamlist.Count; i++) {
			if (mteamlist [i].id != 0) {
				GameObject monster = GameObject.Instantiate (Resources.Load ("hylm/monster0" + mteamlist [i].id)as GameObject);
				GameObject.Destroy (monster.GetComponent<Monster>());
				monster.transform.position = monsterposlist [i];

				GuidePlayer gm = monster.AddComponent<GuidePlayer> ();
				gm.posindex = i+1;
				gm.Init (monster.transform, 1, 0);
				this.guidemonsters.Add (gm);

				// Monsters start initx to the right of their slots.
				monster.transform.position += new Vector3 (initx, 0, 0);


			}
		}

		// Hands OnTouchBack to the panel; that callback ends the guide through CloseGuide.
		GuideBattlePanel.GetInstance ().Refresh (0, OnTouchBack);
		GuideBattlePanel.GetInstance ().wordsText.text = "";
		GuideBattlePanel.GetInstance ().closebtn.visible = true;
	}

	/// <summary>
	/// Searches by slot number, not by list index. Slots 1 to 3 hold no hero and return null, and
	/// TalkAction uses the result without a null check.
	/// </summary>
	GuidePlayer getguideheros(int pos)
	{
		for (int i = 0; i < guideheros.Count; i++) {
			if (guideheros [i].posindex == pos) {
				return guideheros [i];
			}
		}
		return null;
	}

	public void StartGuide()
	{
		LoadingPanel.GetInstance ().LoadScene ("battle05", loadover);
	}

	/// <summary>
	/// Scene-load callback: spawns the cast, then goes straight to gotoBattle, which disposes it
	/// and starts the guide battle.
	/// </summary>
	void loadover()
	{
		Init ();
		gotoBattle ();
	}

	public DG.Tweening.Sequence wordsSequence;

	/// <summary>
	/// At each pause point the sequence pauses itself until the panel's OK button resumes it; the
	/// text swaps inside the close transition's completion, and the last close transition calls
	/// TalkAction.
	/// </summary>
	void worldsAction()
	{
		guideindex = 1;
		opentrans = GuideBattlePanel.GetInstance ().gcom.GetTransition ("t0");
		closetrans= GuideBattlePanel.GetInstance ().gcom.GetTransition ("t1");
		wordsSequence = DG.Tweening.DOTween.Sequence ();
		wordsSequence.PrependInterval (1.0f);
		AudioManager.GetInstance ().ChangeBGM ("12_dungeon_pvp_bgm_loop");
		AudioManager.GetInstance ().SetVolume (0.3f);
		wordsSequence.AppendCallback (() => 
			{
				GuideBattlePanel.GetInstance().wordsText.text = "在遥远的西方大陆上,有着一个充满魔法、神秘而富裕的王国-亚特兰蒂斯。一直以来,王国都受到来自魔界怪物的骚扰,不过由于各大猎人公会的存在,怪物们始终无法入侵王国。";
				GuideBattlePanel.GetInstance().wordsText.visible = true;
				opentrans.Stop();
				// Skips the opening transition once the guide has moved past narration.
				if (guideindex == 1) 	{
					opentrans.Play (()=>{});
				}
			});
		wordsSequence.AppendInterval (2.1f);
		wordsSequence.AppendCallback (() => 
			{
				wordsSequence.Pause();
				GuideBattlePanel.GetInstance().showOkBtn (()=>{
					wordsSequence.Play();
				});
			});
		wordsSequence.AppendInterval (0.1f);
		wordsSequence.AppendCallback (() => 
			{
				closetrans.Stop();
						closetrans.Play (()=>{
								GuideBattlePanel.GetInstance().wordsText.text = "直到有一天,魔界最强的统治者-魔王,带领着它的魔界大军,向王国发动了总攻。在紧要关头,公会决定派遣最强大的冒险者们与魔王一决生死......";
					opentrans.Stop();
																if (guideindex == 1) 	{
					opentrans.Play (()=>{});
				}
							});
			});	
		wordsSequence.AppendInterval (4.1f);
		wordsSequence.AppendCallback (() => 
			{
				wordsSequence.Pause();
				GuideBattlePanel.GetInstance().showOkBtn (()=>{
					wordsSequence.Play();
				});
			});
		wordsSequence.AppendInterval (0.1f);
		wordsSequence.AppendCallback (() => 
			{
				closetrans.Stop();
				closetrans.Play (()=>{
				TalkAction ();
			});
		});	
	}

	public DG.Tweening.Sequence mySequence;

	/// <summary>
	/// Returns early once guideindex is 2, so a late narration callback after closing, or a second
	/// call, does not rebuild the scene.
	/// </summary>
	void TalkAction()
	{
		if (guideindex == 2) {
			return;
		}
		AudioManager.GetInstance ().SetVolume (1);
		guideindex = 2;
		GuideBattlePanel.GetInstance ().closebtn.visible = true;
		if (wordsSequence != null) {
			wordsSequence.Pause ();
		}
			GuideBattlePanel.GetInstance().gcom.GetTransition("t0").Stop();
				GuideBattlePanel.GetInstance().gcom.GetTransition("t1").Stop();
				GuideBattlePanel.GetInstance().wordsText.visible = false;
		mySequence = DG.Tweening.DOTween.Sequence ();
		mySequence.PrependInterval (1.0f);
		mySequence.AppendCallback (() => {
			FairyGUI.Transition trans=GuideBattlePanel.GetInstance().gcom.GetTransition("t2");
			trans.Stop();
			trans.Play (()=>{
				GuideBattlePanel.GetInstance().dialogOver = true;
			});
		});
		mySequence.AppendInterval (2.0f);

		//艾拉跑过来
		float movettime1 = (Math.Abs (heroposlist [getguideheros (5).posindex-1].x - getguideheros (5).transform.position.x) / this.runspeed);
		mySequence.AppendCallback (() => {
			getguideheros(5).PlayRun();
			DG.Tweening.ShortcutExtensions.DOLocalMoveX(getguideheros (5).transform, heroposlist [getguideheros (5).posindex-1].x, movettime1).SetEase (DG.Tweening.Ease.Linear).OnComplete( () => {
				getguideheros(5).PlayIdle();
				getguideheros(5).Talk("终于到这了，魔王就在洞窟深处。");
			});
		});

		mySequence.AppendInterval (movettime1 + 1f);

		//尤金，艾文也跑过来
		mySequence.AppendCallback (() => {
			getguideheros(4).PlayRun();
			DG.Tweening.ShortcutExtensions.DOLocalMoveX(getguideheros (4).transform, heroposlist [getguideheros (4).posindex-1].x, movettime1).SetEase (DG.Tweening.Ease.Linear).OnComplete( () => {
				getguideheros(4).PlayIdle();
			});
			getguideheros(6).PlayRun();
			DG.Tweening.ShortcutExtensions.DOLocalMoveX(getguideheros (6).transform, heroposlist [getguideheros (6).posindex-1].x, movettime1).SetEase (DG.Tweening.Ease.Linear).OnComplete( () => {
				getguideheros(6).PlayIdle();
			});
		});

		mySequence.AppendInterval (movettime1 + 1f);

		mySequence.AppendCallback (() => {
			getguideheros(4).Talk("魔王就在里面嘛？");
		});
		mySequence.AppendInterval (2.0f);
		mySequence.AppendCallback (() => {
			getguideheros(6).Talk("从公会那获得的情报，应该不会错的!");
		});
		mySequence.AppendInterval (2.0f);

		//米姆阿蓉薇姬也跑过来
		mySequence.AppendCallback (() => {
			// Starts at list index 3, which is slots 7 to 9, because slots 4 to 6 have already run
			// in.
			for (int i = 3; i < guideheros.Count; i++) {
				guideheros [i].PlayRun ();
				// Copied to a local because OnComplete runs later, when the shared loop variable i
				// has already reached Count.
				GuidePlayer player = guideheros [i];
				 DG.Tweening.ShortcutExtensions.DOLocalMoveX(player.transform, heroposlist [guideheros [i].posindex-1].x, movettime1).SetEase (DG.Tweening.Ease.Linear).OnComplete( () => {
					player.PlayIdle ();
				});
			}
		});

		mySequence.AppendInterval (movettime1 + 0.2f);

		//女神对话
		for (int i = 0; i < talktable.Length; i++) {
			// These locals are declared inside the loop, so each callback keeps its own speaker
			// and line.
			string[] saythings = talktable [i];
			GuidePlayer player = getguideheros (Int32.Parse (saythings [0]));
			string talkstr = saythings [1];
			float waittimer = Single.Parse (saythings [2]);
			mySequence.AppendInterval (waittimer);
			mySequence.AppendCallback (() => {
				player.Talk (talkstr);
			});
		}

		mySequence.AppendInterval (2.5f);

		mySequence.AppendCallback (() => {
			DG.Tweening.ShortcutExtensions.DOShakePosition (MainCamera.transform, 5, new Vector3(0.4f,0.2f,0.1f), 10, 90, false, true).SetEase (DG.Tweening.Ease.Linear);
			for (int i = 0; i < guideheros.Count; i++) {
				guideheros [i].Surprise (7.0f);
			}

		});
		// Waits out the 5-second shake plus half a second before the camera pans.
		mySequence.AppendInterval (5f + 0.5f);

		mySequence.AppendCallback (() => {
			// Pans the camera to the absolute x of initx, with an OutBack overshoot.
			DG.Tweening.ShortcutExtensions.DOLocalMoveX(MainCamera.transform, initx, 1f).SetEase (DG.Tweening.Ease.OutBack);
		});

		Vector3 pos_monster = monsterposlist [guidemonsters [0].posindex - 1];

		float movettime6 = (Math.Abs (pos_monster.x - guidemonsters [0].transform.position.x) / this.runspeed);
		mySequence.AppendInterval (1.6f);
		mySequence.AppendCallback (() => {
			guidemonsters [0].Talk ("是谁这么吵影响我睡觉！");
		});
		mySequence.AppendInterval (2.0f);
		mySequence.AppendCallback (() => {
			guidemonsters [0].PlayAttack2 ();
			AudioManager.GetInstance ().PlaySound ("dragon_2-2");
		});
		mySequence.AppendInterval (1f);
		mySequence.AppendCallback (() => {
			DG.Tweening.ShortcutExtensions.DOShakePosition (MainCamera.transform, 3, new Vector3(0.5f,0.2f,0.1f), 15, 90, false, true).SetEase (DG.Tweening.Ease.Linear).OnComplete( () => {
			});
		});
		mySequence.AppendInterval (1f);
		mySequence.AppendCallback (() => {
			// Once transition t3 finishes, gotoBattle ends the intro.
			GuideBattlePanel.GetInstance ().gcom.GetTransition ("t3").Play (()=>{gotoBattle();});
		});
	}


	void OnTouchBack()
	{
		CloseGuide ();
	}

	/// <summary>
	/// Sets guideindex to 2 before anything else so that pending narration callbacks neither replay
	/// transitions nor start TalkAction.
	/// </summary>
	void CloseGuide()
	{
		guideindex = 2;
		Debug.Log ("结束剧情引导");
		GuideBattlePanel.GetInstance ().backaction = null;
		if (wordsSequence != null) {
			wordsSequence.Pause ();
		}
		if (mySequence != null) {
			mySequence.Pause ();
		}
		GuideBattlePanel.GetInstance ().wordsText.visible = false;
		// opentrans and closetrans are assigned together only in worldsAction, so checking one
		// covers both.
		if (opentrans != null) {
			opentrans.Stop ();
			closetrans.Stop ();
		}
		for (int i = 0; i < guideheros.Count; i++) {
			guideheros [i].Dispose ();
		}
		for (int i = 0; i < guidemonsters.Count; i++) {
			guidemonsters [i].Dispose ();
		}
		_instance = null;
	}

	/// <summary>
	/// Performs the same teardown as CloseGuide, then starts the guide battle and hides the panel's
	/// close button.
	/// </summary>
	void gotoBattle()
	{
		guideindex = 2;
		Debug.Log (" 去战斗");
		GuideBattlePanel.GetInstance ().backaction = null;
		if (wordsSequence != null) {
			wordsSequence.Pause ();
		}
		if (mySequence != null) {
			mySequence.Pause ();
		}
		GuideBattlePanel.GetInstance ().wordsText.visible = false;
		if (opentrans != null) {
			opentrans.Stop ();
			closetrans.Stop ();
		}
		for (int i = 0; i < guideheros.Count; i++) {
			guideheros [i].Dispose ();
		}
		for (int i = 0; i < guidemonsters.Count; i++) {
			guidemonsters [i].Dispose ();
		}
		BattleManager.GetInstance ().StartGuideBattle ();
		GuideBattlePanel.GetInstance ().HideCloseBtn ();
		_instance = null;
	}


	/// <summary>
	/// Assigned as the MonoComponent's OnUpdate in Init; its body is empty.
	/// </summary>
	void Update()
	{
	}

}
