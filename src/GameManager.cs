/*
 * Reads feature flags from a config text resource, sets up payment and storage paths when payments
 * are on, loads the static data tables and the player save, and then picks the first screen. The
 * single instance is stored in a static field during Awake, and all other game code reaches it
 * through GetInstance. Each frame it regenerates power from elapsed time. CheckGuide reads the
 * guide progress array in the save and opens the matching guide panel or unlock animation; the
 * unlock callbacks chain through UI transitions, advance guide[0] and persist it with SetGuide.
 * The remaining methods derive hero and monster stats from per-level and per-step growth plus
 * equipment, and apply reward lists to the save while optionally building RewardProcess steps for
 * display.
 */
using UnityEngine;
using GSDKUnityLib;
using System.Collections.Generic;
using LitJson;

public class GameManager : MonoBehaviour
{
	//是否是计费点
	public bool itempay;
    //是否走单机
    public bool monthtotal;
    //是否新档
    [Header("新记录")]
    public bool newGame;
	[Header("不要引导")]
	public bool skipguide;
	[Header("新手剧情，名字引导，战斗引导，召唤引导，训练引导,解锁图鉴，解锁商店，按游戏正常引导")]
	public GuideType guideIndex;
	[Header("正式流程(走登录界面）")]
	public bool openstartpanel;
	[Header("不要loading")]
	public bool skiploading;
	[Header("自动继续对话")]
	public bool continueTalking;
    //第一次领取豪礼的时候为True
    public bool needPushHeroGift;

	/// <summary>
	/// Assigned in Awake after config parsing and SDK setup, so GetInstance returns null for any
	/// caller that runs before this Awake.
	/// </summary>
	private static GameManager _instance;

    public int HeroMaxLevel=100;
	public int MaxPower=150;
	[HideInInspector]
	private int recoverPowerSpace=4;
	[HideInInspector]
	private int recoverPowerCount=1;
	[HideInInspector]
	public int MaxLevelChallengeTimes=5;
	[HideInInspector]
	public int powerOnce=5;

	/// <summary>
	/// Static game tables (heroes, monsters, skills, map scenes) looked up by id; initialized in
	/// Awake.
	/// </summary>
	public LocalData localdata=new LocalData();
	/// <summary>
	/// Player progress: account, heroes, equipment, guide state. Initialized and logged in during
	/// Awake, after localdata.
	/// </summary>
	public SaveData savedata=new SaveData();
	public static GameManager GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
        //锁屏时间
		Screen.sleepTimeout=-1;

        // The resource is expected to hold comma-separated key=value pairs such as
        // itempay=1,monthtotal=0; a value counts as true only when it parses to exactly 1.
        TextAsset text = Resources.Load("config")as TextAsset;
		var strs = text.text.Split(',');
		foreach (var item in strs)
		{
			var kv = item.Split('=');
			// Entries without '=' are skipped, so trailing commas or blank pieces do nothing.
			if (kv.Length>1)
			{
				// int.Parse throws on a non-integer value, which aborts the rest of Awake,
				// including the save setup.
				bool value = int.Parse(kv[1])==1;

				// Unknown keys are ignored; only these three flags are read from the file.
				switch(kv[0])
				{
				case "itempay":
                    itempay = value;
					break;
                
                case "monthtotal":
                    monthtotal = value;
                    break;
				case "cyber":
                    ControlUITVG.iscyber = value;
					break;
				}
			}
		}

        #region Global_Init
        // The payment SDK and the Android path lookup run only when payments are enabled in the
        // config.
        if (itempay)
        {
            //初始化SDK
            GSDK.Instance.Initialize(null);
            //初始化支付SDK
            GSDKpay.GetInstance().Init();
            // The Java calls only work on an Android device; any exception is logged and
            // persistendatapath keeps whatever value SaveData gave it.
            try
            {
                // 获取主activity
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                // 实例化自己写的类（Java对象）
                AndroidJavaClass jcObject = new AndroidJavaClass("com.daldemex.hylm.Storage");
                string outerpath = jcObject.CallStatic<string>("GetExternalStoragePath", jo);
                string innerpath = jcObject.CallStatic<string>("GetInternalStoragePath", jo);

                string exl = System.IO.Path.Combine(outerpath, "savedata.db");
                string inl = System.IO.Path.Combine(innerpath, "savedata.db"); ;
                Debug.Log("通过安卓获取外部路径:" + exl);
                Debug.Log("通过安卓获取内部路径:" + inl);
                // Only the internal storage directory is handed to the save; the external path is
                // logged and not used further here.
                savedata.persistendatapath = innerpath;

            }
            catch (System.Exception e)
            {

                Debug.Log("路径获取错误" + e.Message);
            }
        }
        #endregion

        // Clearing PlayerPrefs happens before the save is initialized and logged in, so those
        // calls start from an empty preference store.
        if (newGame)
        {
				PlayerPrefs.DeleteAll();
        }

        // The instance is published before the data and save initialize, so code reached from
        // those calls can already use GetInstance.
        _instance = this;
        localdata.Init("hylmdata.db");

        // newGame is passed on so the save can start fresh instead of loading existing progress.
        savedata.Init(newGame);

        savedata.Login();

		// When the payment library reports an internal network, rendering is capped at 30 frames
		// per second.
		if(GSDKpay.IsInternalNetwork)
        {
            UnityEngine.Application.targetFrameRate = 30;
        }
    }

	// Use this for initialization
	void Start ()
	{
		// Outside Android, or when the login flow is forced, the start panel is shown. Otherwise
		// CheckGuide decides, and the main menu appears here only when no guide step has taken
		// over the screen.
		if (Application.platform!=RuntimePlatform.Android||openstartpanel)
		{
            StartPanel.GetInstance().Show(true);
		}else
		{
			if(!CheckGuide())
			{
				MainMenu.GetInstance().Show(true);
			}
		}
	}

	/// <summary>
	/// Runs every frame from Update. Recovery stops while power is at or above MaxPower; below it,
	/// a missing start time is created first and whole ticks are granted later.
	/// </summary>
	void doPowerRecoverUpdate()
	{
		// Power at or above MaxPower does nothing, so no recovery time builds up while the player
		// is full.
		if (savedata.account.power<MaxPower)
		{
			// DateTime.MinValue marks that no recovery period has begun; the else branch asks the
			// save to stamp a new begin time.
			if (savedata.account.powerRecoverBeginTime!=System.DateTime.MinValue)
			{
				System.DateTime dtStart;
				System.TimeSpan stSpace;
				// The later of the begin time and the last recovery time becomes the counting
				// origin, so minutes already paid out are not counted twice.
				stSpace=savedata.account.powerRecoverBeginTime-savedata.account.powerRecoverTime;
				if (stSpace.TotalMinutes>0)
				{
					dtStart=savedata.account.powerRecoverBeginTime;
				}else
				{
					dtStart=savedata.account.powerRecoverTime;
				}
				System.TimeSpan ts=System.DateTime.Now-dtStart;

				// With recoverPowerSpace 4 and recoverPowerCount 1, 13 elapsed minutes gives
				// 13/4*1 = 3 points. The new recover time passed on is dtStart plus the 12 minutes
				// those points took.
				if (ts.TotalMinutes>0&&ts.TotalMinutes>=recoverPowerSpace)
				{

                    Debug.Log("tsnow:"+ts.TotalMinutes);
					// The cast truncates fractional minutes and the division is integer. For
					// example, 13.9 minutes counts as 13, giving 3 ticks. The leftover 1.9 minutes
					// is kept because the time passed on is dtStart plus only the whole ticks, so
					// it counts toward the next tick.
					int recoverCount =(int)ts.TotalMinutes/recoverPowerSpace*recoverPowerCount;
					savedata.RecoverPower(recoverCount,dtStart.AddMinutes((int)ts.TotalMinutes/recoverPowerSpace*recoverPowerSpace));
				}
			}else
			{
				// Starts a recovery period the first time power is found below the maximum.
				savedata.RefreshPowerRecoverBegin();
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Power recovery is checked every frame; doPowerRecoverUpdate returns early unless a full
		// tick has passed.
		doPowerRecoverUpdate();
	}

	/// <summary>
	/// 确认要不要走引导
	/// </summary>
	public bool CheckGuide()
	{
		// 直接从引导最后一步
		if (skipguide||savedata.account.nickname.Equals("测试玩家")){
			// When guides are skipped or the account has the fixed nickname, the array is forced
			// to finished values. guide[0] becomes 9, past the explicit 7 and 8 steps, and
			// guide[2] and guide[3] become 2, so the equip and stage branches below, which need 1,
			// do not fire.
			savedata.account.guide[0]=9;
			savedata.account.guide[1]=1;
			savedata.account.guide[2]=2;
			savedata.account.guide[3]=2;
			savedata.account.guide[4]=2;
			// A menu with no transform has not been created yet, so it is shown; an existing menu
			// instead has its c1 controller switched to state 8.
			if (MainMenu.GetInstance().transform==null) {
				MainMenu.GetInstance().Show(true);
            }else {
				MainMenu.GetInstance().SetControllerState("c1",8);
            }
		}
		//通过最高关卡值确认怎么样从头引导，名字引导，战斗引导，召唤引导，训练引导
		else if(guideIndex!=GuideType.NormalGuide)
        {
			// A guideIndex set in the Inspector overrides the saved step once. It is then reset to
			// NormalGuide so later calls follow the saved progress.
			savedata.account.guide[0]=(int)guideIndex;
			guideIndex=GuideType.NormalGuide;
		}


		//start
		if (savedata.account.guide[0]==(int)GuideType.Story) {
			// Branches are tested in order and the first match opens its screen and returns true.
			// guide[0] is checked before guide[2] and guide[3], so an equip or stage guide waits
			// until the main chain has moved past every listed step.
			GuideAction.GetInstance ().StartGuide ();
			return true;
		}
		// 名字引导
		else if(savedata.account.guide[0]==(int)GuideType.Name) {
            //Start界面第一次出来
            if (MainMenu.GetInstance().transform==null) {
			    // The transform checks create each panel only if it does not exist yet, so calling
			    // CheckGuide again does not show a panel twice.
			    MainMenu.GetInstance().Show(true);
            }
            if (Guide01.GetInstance().transform==null) {
			    Guide01.GetInstance().Show(true);
            }
			return true;
		}
		//战斗引导
		else if(savedata.account.guide[0]==(int)GuideType.Battle) {
            if (MainMenu.GetInstance().transform==null) {
			    MainMenu.GetInstance().Show(true);
			    // The mask child is scaled up twelvefold only when the menu is first created for
			    // the battle guide.
			    MainMenu.GetInstance().gcom.GetChild("mask").scale=Vector2.one*12;
            }
            if (Guide02.GetInstance().transform==null) {
			    Guide02.GetInstance().Show(true);
            }
			return true;
		}
		//召唤引导
		else if(savedata.account.guide[0]==(int)GuideType.Summon) {
			// Removes the hero with ID 2 from the save every time this branch runs, before Guide03
			// opens.
			savedata.DeleteHeroByID(2);
            if (MainMenu.GetInstance().transform==null) {
			    MainMenu.GetInstance().Show(true);
            }
            if (Guide03.GetInstance().transform==null) {
			    Guide03.GetInstance().Show(true);
            }
			return true;
		}
		//强化引导
		else if(savedata.account.guide[0]==(int)GuideType.Train) {
            if (MainMenu.GetInstance().transform==null) {
			    MainMenu.GetInstance().Show(true);
            }
            if (Guide04.GetInstance().transform==null) {
			    Guide04.GetInstance().Show(true);
            }
			return true;
		}
		else if(savedata.account.guide[0]==(int)GuideType.UnlockDic) {
            if (MainMenu.GetInstance().transform==null) {
			    MainMenu.GetInstance().Show(true);
            }
			// Selects the dictionary button and opens the unlock panel. UnlockDic then runs the
			// menu transition, and UnlockDicOver advances the guide.
			MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().dicbtn.displayObject.gameObject.GetComponent<TVBtnG>());
			UnlockPanel.GetInstance().Unlock(UnlockType.Dic,UnlockDic);
			return true;
		}
		else if(savedata.account.guide[0]==(int)GuideType.UnlockShop) {
            if (MainMenu.GetInstance().transform==null) {
			    MainMenu.GetInstance().Show(true);
            }
			MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().shopbtn.displayObject.gameObject.GetComponent<TVBtnG>());
			UnlockPanel.GetInstance().Unlock(UnlockType.Shop,UnlockShop);
			return true;
		}
		//新手礼包解锁
		else if(savedata.account.guide[0]==7) {
            // Step 7 shows the gift unlock only with payments on and outside the internal network.
            // Otherwise it goes straight to the arena.
            if (itempay && !GSDKpay.IsInternalNetwork)
            {
                if (MainMenu.GetInstance().transform == null)
                {
                    MainMenu.GetInstance().Show(true);
                }
                MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().giftbtn.displayObject.gameObject.GetComponent<TVBtnG>());
                UnlockPanel.GetInstance().Unlock(UnlockType.Gift, UnlockGift);
            }
            else
            {
                // Trace without payments: guide[0] goes 7 to 8 in memory, then UnlockArenaOver
                // raises it to 9 and saves. With payments, unlockGiftOver saves 8 and chains to
                // the arena, which also ends at 9.
                savedata.account.guide[0]++;
                if (MainMenu.GetInstance().transform == null)
                {
                    MainMenu.GetInstance().Show(true);
                }
                MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().arenabtn.displayObject.gameObject.GetComponent<TVBtnG>());
                UnlockPanel.GetInstance().Unlock(UnlockType.Arena, UnlockArena);
            }
			return true;
		}
		else if(savedata.account.guide[0]==8) {
            if (MainMenu.GetInstance().transform==null) {
			    MainMenu.GetInstance().Show(true);
            }
			MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().arenabtn.displayObject.gameObject.GetComponent<TVBtnG>());
			UnlockPanel.GetInstance().Unlock(UnlockType.Arena,UnlockArena);
			return true;
		}
		else if(savedata.account.guide[2]==1) {
            if (MainMenu.GetInstance().transform==null) {
			    MainMenu.GetInstance().Show(true);
            }
			UnlockPanel.GetInstance().Unlock(UnlockType.Equip,UnlockEquip);
			return true;
		}
		else if(savedata.account.guide[3]==1) {
            if (MainMenu.GetInstance().transform==null) {
			    MainMenu.GetInstance().Show(true);
            }
            if (GuideStage.GetInstance().transform==null){
			    GuideStage.GetInstance().Show(true);
            }
			return true;
		}

		// False tells Start that no guide claimed the screen, so it shows the main menu itself.
		return false;
	}
	/// <summary>
	/// Touch input is blocked while the unlockEquip transition plays. GuideEquipAct runs when the
	/// transition finishes.
	/// </summary>
	void UnlockEquip()
	{
		MainMenu.GetInstance().SetControllerState("c1",7);
		MainMenu.GetInstance().control.StopReceivingTouch=true;
		MainMenu.GetInstance().gcom.GetTransition("unlockEquip").Play(GuideEquipAct);
		MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().equipbtn.displayObject.gameObject.GetComponent<TVBtnG>());

	}
	/// <summary>
	/// Restores touch, moves c1 to state 8 and opens the equip guide panel if it is not already
	/// open.
	/// </summary>
	void GuideEquipAct()
	{
		MainMenu.GetInstance().control.StopReceivingTouch=false;
		MainMenu.GetInstance().SetControllerState("c1",8);
		if (GuideEquip.GetInstance().transform==null){
			    GuideEquip.GetInstance().Show(true);
        }
	}
	/// <summary>
	/// Touch stays blocked until UnlockArenaOver runs at the end of the unlockArena transition.
	/// </summary>
	void UnlockArena()
	{
		MainMenu.GetInstance().gcom.GetTransition("unlockArena").Play(UnlockArenaOver);
		MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().arenabtn.displayObject.gameObject.GetComponent<TVBtnG>());
		MainMenu.GetInstance().control.StopReceivingTouch=true;
	}
	void UnlockArenaOver()
	{
		MainMenu.GetInstance().SetControllerState("c1",6);
		// This increment is what saves progress past the arena step; SetGuide persists the first
		// four guide entries.
		savedata.account.guide[0]++;
		MainMenu.GetInstance().control.StopReceivingTouch=false;
		savedata.SetGuide(savedata.account.guide[0],savedata.account.guide[1],savedata.account.guide[2],savedata.account.guide[3]);

	}
    /// <summary>
    /// Deselects the battle button and selects the gift button before the unlockGift transition.
    /// Touch remains blocked until unlockGiftOver.
    /// </summary>
    void UnlockGift()
    {
        MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().giftbtn.displayObject.gameObject.GetComponent<TVBtnG>());
        MainMenu.GetInstance().control.StopReceivingTouch=true;
        MainMenu.GetInstance().gcom.GetTransition("unlockGift").Play(unlockGiftOver);
        MainMenu.GetInstance().battlebtn.displayObject.gameObject.GetComponent<TVBtnG>().Choose(false);
    }
    /// <summary>
    /// Saves the step after the gift and immediately starts the arena unlock, so touch is blocked
    /// again by UnlockArena.
    /// </summary>
    void unlockGiftOver()
    {
        MainMenu.GetInstance().control.StopReceivingTouch=false;
        MainMenu.GetInstance().SetControllerState("c1",5);
        savedata.account.guide[0]++;
        savedata.SetGuide(savedata.account.guide[0],savedata.account.guide[1],savedata.account.guide[2],savedata.account.guide[3]);
        UnlockPanel.GetInstance().Unlock(UnlockType.Arena,UnlockArena);
    }
    /// <summary>
    /// Same pattern as UnlockGift: block touch, play the transition, and move the selection from
    /// battle to shop.
    /// </summary>
    void UnlockShop()
    {
        MainMenu.GetInstance().control.StopReceivingTouch=true;
		MainMenu.GetInstance().gcom.GetTransition("unlockShop").Play(UnlockShopOver);
		MainMenu.GetInstance().battlebtn.displayObject.gameObject.GetComponent<TVBtnG>().Choose(false);
        MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().shopbtn.displayObject.gameObject.GetComponent<TVBtnG>());
    }
    /// <summary>
    /// Re-enables touch, moves c1 to state 4 and saves guide[0] advanced by one.
    /// </summary>
    void UnlockShopOver()
	{
		MainMenu.GetInstance().control.StopReceivingTouch=false;
        MainMenu.GetInstance().SetControllerState("c1",4);
        savedata.account.guide[0]++;
        savedata.SetGuide(savedata.account.guide[0],savedata.account.guide[1],savedata.account.guide[2],savedata.account.guide[3]);

	}

	/// <summary>
	/// Blocks touch and plays unlockDic; UnlockDicOver decides whether the shop step follows.
	/// </summary>
	void UnlockDic()
	{
        MainMenu.GetInstance().control.StopReceivingTouch=true;
		MainMenu.GetInstance().gcom.GetTransition("unlockDic").Play(UnlockDicOver);
		MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().dicbtn.displayObject.gameObject.GetComponent<TVBtnG>());

	}

	void UnlockDicOver()
	{
		// With payments, touch stays blocked because the shop unlock starts straight away, and
		// guide[0] moves on by one. Without payments, guide[0] moves on by two so the shop step is
		// skipped, and touch is released here.
		if (itempay)
		{
			MainMenu.GetInstance().SetControllerState("c1",3);
			UnlockPanel.GetInstance().Unlock(UnlockType.Shop,UnlockShop);
            savedata.account.guide[0]++;
		}else
		{
			MainMenu.GetInstance().SetControllerState("c1",4);
			savedata.account.guide[0]=savedata.account.guide[0]+2;
			MainMenu.GetInstance().control.StopReceivingTouch=false;
		}
        savedata.SetGuide(savedata.account.guide[0],savedata.account.guide[1],savedata.account.guide[2],savedata.account.guide[3]);
		
	}

	/// <summary>
	/// Only reached from CheckSend. It finds the strongest monster in the current level and, if a
	/// weak deployed hero qualifies, opens StrongPanel with a suggested target level.
	/// </summary>
	void toStrongPanel()
	{
		// Only normal battles with a positive level id are considered.
		if (BattleManager.GetInstance().battletype==BattleType.NORMAL
		    && BattleManager.GetInstance().currentlevel.id>0)
		{
			int levelid=BattleManager.GetInstance().currentlevel.id;
			MapSceneInfo mapinfo=GetInstance().localdata.GetMapSceneInfo(2);
			// The level must be at or after the first level of chapter index 2 in map scene 2.
			if (levelid>=mapinfo.ChapterList[2].LevelList[0].id)
			{
				//得到战力
				int lastfightpower=0;
				// maxmonster holds the monster entry with the highest fightpower found across all
				// rounds. Round and monster ids of 0 or less are empty slots.
				MonsterIdLv maxmonster=null;
				for (int i = 0; i < BattleManager.GetInstance().currentlevel.roundlist.Count; i++)
				{
					if (BattleManager.GetInstance().currentlevel.roundlist[i]>0)
					{
						MonsterTeamInfo tempmonsterteam=GetInstance().localdata.GetMonsterTeam(BattleManager.GetInstance().currentlevel.roundlist[i]);
						for (int j = 0; j < tempmonsterteam.monsterIdLvList.Count; j++)
						{
							if (tempmonsterteam.monsterIdLvList[j].id>0)
							{
								MonsterInfo tempMonsterInfo=GetInstance().localdata.GetMonsterInfo(tempmonsterteam.monsterIdLvList[j].id);
								Attribute tempmonsterAttr=GetInstance().GetMonsterAttribute(tempMonsterInfo,tempmonsterteam.monsterIdLvList[j].lv,tempmonsterteam.monsterIdLvList[j].step);
								// The null test takes the first valid monster whatever its power.
								// After that, only a strictly higher power replaces it, so the
								// first monster wins a tie.
								if (maxmonster==null||tempmonsterAttr.fightpower>lastfightpower)
								{
									lastfightpower=tempmonsterAttr.fightpower;
									maxmonster=tempmonsterteam.monsterIdLvList[j];
								}
							}
						}
					}
				}
				if (maxmonster==null) {
				    return;
                }
				//筛选最适合的角色
				List<HeroSave> herolist=GetInstance().savedata.herolist;
				List<HeroSave> caulist=new List<HeroSave>();
				// maxquality starts at B, so any candidate raises it, because candidates must be
				// at least quality A.
				Quality maxquality=Quality.B;
				int minlv=-1;
				for (int i = 0; i < herolist.Count; i++)
				{
					// A candidate must be deployed, quality A or better, not training, and below
					// half the strongest monster's level, using integer division.
					if (GetInstance().savedata.IsOnBattle(herolist[i].id)>0
					    &&herolist[i].GetInfo().quality>=Quality.A
					    &&(!GetInstance().savedata.IsOnTrain(herolist[i].id))
					    &&herolist[i].lv<maxmonster.lv/2)
					{
						if (herolist[i].GetInfo().quality>maxquality)
						{
							maxquality=herolist[i].GetInfo().quality;
						}
						if (minlv==-1)
						{
							minlv=herolist[i].lv;
						}
						if (herolist[i].lv<minlv)
						{
							minlv=herolist[i].lv;
						}
						caulist.Add(herolist[i]);
					}
				}

				// minlv and maxquality are found independently, so only heroes that have both the
				// lowest level and the best quality remain. If no hero has both, nothing is shown.
				List<HeroSave> caulist2=new List<HeroSave>();
				for (int i = 0; i <caulist.Count; i++)
				{
					if (caulist[i].lv==minlv&&caulist[i].GetInfo().quality==maxquality)
					{
						caulist2.Add(caulist[i]);
					}
				}
				if (caulist2.Count>0)
				{
					int randINdex=UnityEngine.Random.Range(0,caulist2.Count);
					HeroSave showhero=caulist2[randINdex];
					// The suggested level is at least 10 above the hero's current level. Monster
					// level 50 and hero level 12 give 25-12=13, suggesting 25; hero level 20 gives
					// 5, raised to 10, suggesting 30.
					int minuslv=maxmonster.lv/2-showhero.lv;
					if (minuslv<10)
						minuslv=10;
					StrongPanel.GetInstance().Refresh(showhero.GetInfo(),showhero.lv+minuslv);
				}
			}
		}
	}
#region CheckPanel

    /// <summary>
    /// 检查是否可以上阵
    /// </summary>
    /// <returns></returns>
    public bool CheckCanUpHero()
    {
        // True when the team has fewer than 9 members and at least one owned hero is not yet in
        // it.
        int count = savedata.GetTeamCount();
        if (count < 9 && savedata.herolist.Count > count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only when SendPanel or SendHeroPanel was opened. The toStrongPanel path returns
    /// false even when it opens StrongPanel.
    /// </summary>
    public bool CheckSend(bool isonbattle)
    {
        // In battle, levels below 24 always get SendPanel; later levels try the StrongPanel
        // suggestion instead.
        if (isonbattle)
        {
            if (savedata.NewLevelID < 24)
            {
                SendPanel.GetInstance().Show(true);
                return true;
            }
            toStrongPanel();
        }
        else
        {
            // Outside battle, a panel appears on a 50% roll, or always before level 24.
            // Random.Range with integers excludes 100, so values 0 to 49 pass.
            if (UnityEngine.Random.Range(0, 100) < 50 || savedata.NewLevelID < 24)
            {
                // account.action is a JSON string of counters. SendPanel is chosen while the send
                // button has been clicked fewer than 3 times or the send-hero button more than
                // once; otherwise SendHeroPanel is shown.
                JsonData jd = JsonMapper.ToObject(savedata.account.action);
                if (int.Parse(jd["clicksendbtn"].ToString()) < 3 || int.Parse(jd["clicksendherobtn"].ToString()) > 1)
                {
                    SendPanel.GetInstance().Show(true);
                }
                else
                {
                    SendHeroPanel.GetInstance().Show(true);
                }
                return true;
            }
        }
        return false;
    }
    #endregion
	/// <summary>
	/// 胜利台词
	/// </summary>
	public string RandomWinTalk(RoleType type)
	{
		// HERO and AI share the first line pool; every other role type draws from the second.
		List<string> talklist=new List<string>();
		if (type==RoleType.HERO||type==RoleType.AI)
		{
			talklist.Add("不堪一击");
			talklist.Add("知道我的厉害了吧");
			talklist.Add("想挑战我还早了100年");
			talklist.Add("连个能打的都没有");
			talklist.Add("还有谁,我要打一百个");
			talklist.Add("赶紧起来再与我大战三百回合");
            talklist.Add("正义终将取得胜利");
            talklist.Add("怎么都倒了,简直轻而易举");
            talklist.Add("嘿嘿,谨遵召唤而来");
		}else
		{
			talklist.Add("一群战五渣，也想打败我们");
            talklist.Add("嘿嘿,此路不通");
            talklist.Add("好弱的冒险者哦");
            talklist.Add("感受到我们的恐怖了嘛");
            talklist.Add("哈哈哈，回去练下等级再来吧");
		}
		// The integer Random.Range excludes its upper bound, so each line in the chosen pool is
		// equally likely.
		return talklist[UnityEngine.Random.Range(0,talklist.Count)];
	}

	/// <summary>
	/// 得到可召雇的数量
	/// </summary>
	public int GetHeroCanGet(Quality qua)
	{
		// Counts heroes of this quality that can still be gained: unowned heroes count, and owned
		// ones count until they reach step 5.
		List<HeroInfo> herolist = localdata.GetHeroInfoByQuality (qua);
		// Iterating backward lets RemoveAt run without skipping the next entry.
		for (int i=herolist.Count-1;i>=0;i--)
		{
			HeroSave tempHero=savedata.GetHeroSave(herolist[i].id);
			if (tempHero!=null
			    &&tempHero.step>=5)
			{
				herolist.RemoveAt(i);
			}
		}

		return herolist.Count;
	}

	/// <summary>
	/// 获取品质k图
	/// </summary>
	public string GetQualityKUrl(Quality qua)
	{
		switch(qua){
		case Quality.B:return "ui://Lib/UI_HDDJ_k_b1";
		case Quality.A:return "ui://Lib/UI_HDDJ_k_a1";
		case Quality.S:return "ui://Lib/UI_HDDJ_k_s1";
		}
		// Any quality other than B, A or S gets an empty URL.
		return string.Empty;
	}
	/// <summary>
	/// 获取品质颜色
	/// </summary>
	public Color GetQualityColor(Quality qua)
	{
		// Each component is a 0–255 value divided by 255; for example, B maps to RGB 61, 254, 124.
		switch(qua){
		case Quality.B:return new Color(61f/255f,254f/255f,124f/255f);
		case Quality.A:return new Color(34f/255f,211f/255f,1);
		case Quality.S:return new Color(1,224f/255f,80f/255f);
		}
		return Color.white;
	}

	/// <summary>
	/// 获取星星的路径
	/// </summary>
	public string GetStarUrl()
	{
		// A rich-text image tag for inline use in text fields, drawn at 31 by 31.
		return "<img src='ui://Lib/UI_SL_xx2' width='31' height='31' />";
	}

	/// <summary>
	/// 队伍的总战力
	/// </summary>
	public int GetFightPower()
	{
		// Sums the fightpower of every hero id in the team list; entries of 0 or less are empty
		// slots and are skipped.
		int power=0;
		for (int i = 0; i < savedata.account.teamlist.Count; i++)
		{
			if (savedata.account.teamlist[i]>0)
			{
				HeroSave herosave=savedata.GetHeroSave(savedata.account.teamlist[i]);
				power+=GetHeroAttribute(herosave).fightpower;
			}
		}
		return power;
	}

	/// <summary>
	/// 队伍是否为空
	/// </summary>
	public bool TeamIsEmpty()
	{
		for (int i = 0; i < savedata.account.teamlist.Count; i++)
		{
			if (savedata.account.teamlist[i]>0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 获得最大prefix的图标
	/// </summary>
	public string GetTeamLeader()
	{
		// Returns the icon of the first occupied team slot, or the fixed default icon when the
		// team is empty.
		for (int i = 0; i < savedata.account.teamlist.Count; i++)
		{
			if (savedata.account.teamlist[i]>0)
			{
				return "ui://Lib/"+ localdata.GetHeroInfo(savedata.account.teamlist[i]).icon;
			}
		}
		return "ui://Lib/c1010001_icon";
	}
	/// <summary>
	/// 获得最大prefix的图标
	/// </summary>
	public string GetTeamLeader(List<HeroSave> teamlist)
	{
		// Same lookup for an explicit HeroSave list, using each entry's id to find the first
		// occupied slot.
		for (int i = 0; i < teamlist.Count; i++)
		{
			if (teamlist[i].id>0)
			{
				return "ui://Lib/"+ localdata.GetHeroInfo(teamlist[i].id).icon;
			}
		}
		return "ui://Lib/c1010001_icon";
	}
	/// <summary>
	/// 获得剧情完成进度
	/// </summary>
	public int GetStoryPercent()
	{
		// Each hero in the table is worth 3 points. An owned hero scores 3 at step 5 or more, 2 at
		// steps 2 to 4, and 1 below that; unowned heroes score 0.
		int storymaxcount=localdata.herolist.Count*3;
		int currentstorycount=0;
		for (int i = 0; i < localdata.herolist.Count; i++)
		{
			HeroSave temphero=savedata.GetHeroSave(localdata.herolist[i].id);
			if (temphero!=null)
			{
				if (temphero.step>=5)
				{
					currentstorycount+=3;
				}else if (temphero.step>=2)
				{
					currentstorycount+=2;
				}else
				{
					currentstorycount+=1;
				}
			}
		}
		// Example: 10 table heroes give a maximum of 30. Owning two at step 5, one at step 3 and
		// one at step 1 scores 6+2+1=9, and 9/30*100 floors to 30.
		return Mathf.FloorToInt((float)currentstorycount/storymaxcount*100);
	}

	/// <summary>
	/// 金币是否足够
	/// </summary>
	public bool IsMoneyEnough(int pricetype,int price,bool act)
	{
		// This both checks and spends: a sufficient balance is deducted immediately. Price type 1
		// means coin; any other value means diamond.
		if (pricetype==1)
		{
			if (savedata.account.coin>=price)
			{
				savedata.AddCoin(-price);
				return true;
			}else
			if (act)
			{
				// When act is true, the shortfall is passed to the shop notice, e.g. 80 coins
				// against a price of 100 reports 20 missing. Nothing is deducted in that case.
				int lack=price-savedata.account.coin;
				NoticePanel.GetInstance().Refresh(ShopPanel.GetInstance().GetNoticeWord(1,lack),
				                                  true,ShopPanel.GetInstance().GetTargetAct(1,lack),
				                                  false,true);
			}
		}else
		{
			if (savedata.account.diamond>=price)
			{
				savedata.AddDiamond(-price);
				return true;
			}else
			if (act)
			{
				int lack=price-savedata.account.diamond;
				NoticePanel.GetInstance().Refresh(ShopPanel.GetInstance().GetNoticeWord(2,lack),
				                                  true,ShopPanel.GetInstance().GetTargetAct(2,lack),
				                                  false,true);
			}
		}
		return false;
	}

	/// <summary>
	/// 获得英雄属性
	/// </summary>
	public Attribute GetHeroAttribute(int id)
	{
		// Looks up the saved hero by id and uses its level and step.
		return GetHeroAttribute(savedata.GetHeroSave(id));
	}
	public Attribute GetHeroAttribute(HeroSave _herosave)
	{
		Attribute attribute=new Attribute();
		attribute=GetHeroAttribute(_herosave.id,_herosave.lv,_herosave.step);
		return attribute;
	}
	#region GetAttribute
	/// <summary>
	/// 根据等级和阶级获取英雄属性
	/// </summary>
	public Attribute GetHeroAttribute(int id,int lv,int step)
	{
		// Each stat is base + lv*per-level + (step-1)*per-step, so step 1 adds no step bonus.
		// Example: att 10, lvatt 2, stepatt 5 at lv 3, step 2 gives 10+6+5=21.
		Attribute attribute=new Attribute();
		HeroInfo _heroInfo=localdata.GetHeroInfo(id);
		// An id missing from the table logs an error and returns null instead of an Attribute.
		if (_heroInfo==null)
		{
			Debug.LogError("GetHeroAttribute no heroid:"+id);
			return null;
		}
		attribute.lv=lv;
		attribute.step=step;
		attribute.att=_heroInfo.att+lv*_heroInfo.lvatt+(step-1)*_heroInfo.stepatt;
        attribute.def = _heroInfo.def + lv * _heroInfo.lvdef + (step - 1) * _heroInfo.stepdef;
		attribute.maxhp=_heroInfo.hp+lv*_heroInfo.lvhp+(step-1)*_heroInfo.stephp;
		attribute.speed=_heroInfo.speed+lv*_heroInfo.lvspeed+(step-1)*_heroInfo.stepspeed;
		//加上所装备的装备属性
		List<EquipSave> equiplist=savedata.GetEquipSaveListByHero(id);
		// Null entries are skipped. Each equipment piece adds its value to the one stat named by
		// its type; any other type adds nothing.
		for (int i = 0; i < equiplist.Count; i++)
		{
			if (equiplist[i]!=null)
			{
				EquipAddition addition=equiplist[i].GetAddition();
				if (addition.type==AdditionType.Att)
				{
					attribute.att+=addition.value;
				}else if (addition.type==AdditionType.Def)
				{
					attribute.def+=addition.value;
				}else if (addition.type==AdditionType.Life)
				{
					attribute.maxhp+=addition.value;
				}
				else if (addition.type==AdditionType.Speed)
				{
					attribute.speed+=addition.value;
				}
			}
		}
		// Fight power is the plain sum of the four stats, with speed truncated to an int.
		attribute.fightpower=attribute.att+attribute.def+attribute.maxhp+(int)attribute.speed;
		return attribute;
	}
	/// <summary>
	/// 根据等级和阶级获取装备属性加成
	/// </summary>
	public EquipAddition GetEquipAddition(EquipInfo info,int step)
	{
		EquipAddition addition=new EquipAddition();
		EquipAdditionInfo addInfo=info.GetAdditionInfo();
		addition.type=addInfo.addtype;
		// Step 1 gives the base value; each further step adds stepvalue once.
		addition.value=addInfo.addvalue+addInfo.stepvalue*(step-1);
		addition.info=addInfo;
		return addition;
	}

	/// <summary>
	/// 根据怪物得到属性
	/// </summary>
	public Attribute GetMonsterAttribute(MonsterInfo monsterinfo,int lv,int step)
	{
		// Uses the same growth formula as heroes but with no equipment.
		Attribute attribute=new Attribute();
		attribute.lv=lv;
		attribute.step=step;
		attribute.att=monsterinfo.att+lv*monsterinfo.lvatt+(step-1)*monsterinfo.stepatt;
        attribute.def = monsterinfo.def + lv * monsterinfo.lvdef + (step - 1) * monsterinfo.stepdef;
		attribute.maxhp=monsterinfo.hp+lv*monsterinfo.lvhp+(step-1)*monsterinfo.stephp;
		attribute.speed=monsterinfo.speed+lv*monsterinfo.lvspeed+(step-1)*monsterinfo.stepspeed;
        // Unlike the hero version, speed is not part of the monster's fightpower.
        attribute.fightpower=attribute.att+attribute.def+attribute.maxhp;
		return attribute;
	}
	#endregion

	/// <summary>
	/// 得到我的英雄
	/// </summary>
	public List<HeroSave> GetMyHeroList(ChooseHeroType type=ChooseHeroType.TEAM)
	{
		List<HeroSave> templist=new List<HeroSave>();
		// Sorting a new list leaves the order of savedata.herolist untouched. Types other than
		// TRAIN and TEAM come back in save order.
		templist=new List<HeroSave>(savedata.herolist);
		switch (type){
		case ChooseHeroType.TRAIN:templist.Sort(new HeroComparerTrain());break;
		case ChooseHeroType.TEAM:templist.Sort(new HeroComparerTeam());break;
		}
		return templist;
	}

	/// <summary>
	/// 解析奖励
	/// </summary>
	public List<RewardProcess> ToGetReward(List<Reward> rewardlist,bool GetProcess=false)
	{
		// Every reward is applied to the save. When GetProcess is true, display steps are also
		// recorded, in reward order, from the state before each reward is applied.
		List<RewardProcess> ProcessList=new List<RewardProcess>();
        for (int i = 0; i < rewardlist.Count; i++)
        {

            // Rewards with a count of 0 or less are skipped entirely.
            if (rewardlist[i].count > 0)
            {
                if (rewardlist[i].type == RewardType.Coin)
                {
                    savedata.AddCoin(rewardlist[i].count);
                    if (GetProcess)
                    {
                        RewardProcess process = new RewardProcess(rewardlist[i], RewardActionType.Get);
                        ProcessList.Add(process);
                    }
                }
                else if (rewardlist[i].type == RewardType.Diamond)
                {
                    savedata.AddDiamond(rewardlist[i].count);
                    if (GetProcess)
                    {
                        RewardProcess process = new RewardProcess(rewardlist[i], RewardActionType.Get);
                        ProcessList.Add(process);
                    }
                }
                else if (rewardlist[i].type == RewardType.Power)
                {
                    // Power rewards go through BuyPower, not the timed recovery path.
                    savedata.BuyPower(rewardlist[i].count);
                    if (GetProcess)
                    {
                        RewardProcess process = new RewardProcess(rewardlist[i], RewardActionType.Get);
                        ProcessList.Add(process);
                    }
                }
                else if (rewardlist[i].type == RewardType.Hero)
                {
                    // The display steps are built before GetHeroByID applies the reward, so
                    // savehero still shows the pre-reward level and step.
                    if (GetProcess)
                    {
                        HeroSave savehero = savedata.GetHeroSave(rewardlist[i].id);
                        if (savehero == null)
                        {
                            RewardProcess process = new RewardProcess(rewardlist[i], RewardActionType.GetNew);
                            ProcessList.Add(process);
                            savehero = new HeroSave();
                            savehero.id = rewardlist[i].id;
                            savehero.lv = 1;
                            savehero.step = 1;
                            //如果角色数量大于1重复
                            if (rewardlist[i].count > 1)
                            {
                                // The reward object's own count is capped at 5, and that capped
                                // count is also what GetHeroByID receives. Example: count 7
                                // becomes 5, giving a new hero at step 1 with UpCount 4, up to
                                // step 5.
                                if (rewardlist[i].count > 5)
                                {
                                    rewardlist[i].count = 5;
                                }
                                RewardProcess process2 = new RewardProcess(rewardlist[i], RewardActionType.HeroUpStep);
                                process2.SetHeroSave(savehero);
                                // The first copy of a new hero creates it, so only the extra
                                // copies count as step-ups.
                                process2.UpCount = rewardlist[i].count - 1;
                                ProcessList.Add(process2);
                            }
                        }
                        else
                        {
                            RewardProcess process1 = new RewardProcess(rewardlist[i], RewardActionType.Get);
                            ProcessList.Add(process1);
                            RewardProcess process2 = new RewardProcess(rewardlist[i], RewardActionType.HeroUpStep);
                            process2.SetHeroSave(savehero);
                            process2.UpCount = rewardlist[i].count;
                            // For an owned hero, the step-ups are clamped so the step never
                            // exceeds 5; step 3 with count 4 gives UpCount 2.
                            if (process2.UpCount + savehero.step > 5)
                            {
                                process2.UpCount = 5 - savehero.step;
                            }
                            ProcessList.Add(process2);
                            // Compares skill unlock flags before and after the step gain, adding
                            // one NewHeroSkill step for each index that turns from locked to
                            // unlocked.
                            List<bool> befstatus = GetHeroSkillOpenStat(savehero.id, savehero.lv, savehero.step);
                            List<bool> aftstatus = GetHeroSkillOpenStat(savehero.id, savehero.lv, savehero.step + process2.UpCount);
                            for (int j = 0; j < befstatus.Count; j++)
                            {
                                if (befstatus[j] == false && aftstatus[j] == true)
                                {
                                    RewardProcess process3 = new RewardProcess(rewardlist[i], RewardActionType.NewHeroSkill);
                                    process3.heroskillid = savehero.GetInfo().skilllist[j];
                                    process3.SetHeroSave(savehero);
                                    ProcessList.Add(process3);
                                    Debug.Log(" 新技能開啟：herosave：" + savehero.id + " skill:" + process3.heroskillid);
                                }
                            }
                        }
                    }
                    // Applied whether or not display steps were requested.
                    savedata.GetHeroByID(rewardlist[i].id, rewardlist[i].count);

                }
                else if (rewardlist[i].type == RewardType.EquipPiece)
                {
                    // Until the equip guide has finished (guide[2] below 2), receiving pieces sets
                    // the main menu's back type. A guide[2] of 0 is raised to 1 and saved, which
                    // makes CheckGuide open the equip unlock.
                    if (savedata.account.guide[2] < 2)
                    {
                        MainMenu.GetInstance().backtype = BackMainType.EquipNotIn;
                        if (savedata.account.guide[2] == 0)
                        {
                            savedata.account.guide[2] = 1;
                        }
                        savedata.SetGuide(savedata.account.guide[0], savedata.account.guide[1], savedata.account.guide[2], savedata.account.guide[3]);
                    }


                    // The pieces are added before composing; EquipPieceCompose returns how many
                    // compositions happened.
                    if (GetProcess)
                    {
                        RewardProcess process = new RewardProcess(rewardlist[i], RewardActionType.Get);
                        ProcessList.Add(process);
                        EquipPieceSave piecesave = savedata.AddEquipPiece(rewardlist[i].id, rewardlist[i].count);
                        EquipSave equipsave = savedata.GetEquipSave(rewardlist[i].id);
                        // A copy is taken before composing so the display starts from the
                        // equipment's state before this reward.
                        if (equipsave != null)
                        {
                            equipsave = new EquipSave(savedata.GetEquipSave(rewardlist[i].id));
                        }

                        //合成会修改carry
                        int composecount = savedata.EquipPieceCompose(rewardlist[i].id);
                        // If composing created the equipment, the copy is made afterwards and its
                        // step is lowered by the compose count. For example, a new item at step 2
                        // after two compositions starts the display at step 0.
                        if (equipsave == null && composecount > 0)
                        {
                            equipsave = new EquipSave(savedata.GetEquipSave(rewardlist[i].id));
                            equipsave.step = equipsave.step - composecount;
                        }
                        // Each composition adds a compose step. An up-step is added only while the
                        // copy's step is above 0, so the composition that creates the item shows
                        // no up-step. The copy's step then rises by one per composition.
                        for (int j = 0; j < composecount; j++)
                        {
                            RewardProcess process1 = new RewardProcess(rewardlist[i], RewardActionType.EquipPieceCompose);
                            ProcessList.Add(process1);
                            if (equipsave.step > 0)
                            {
                                RewardProcess process2 = new RewardProcess(rewardlist[i], RewardActionType.EquipUpStep);
                                process2.SetEquipSave(equipsave);
                                process2.UpCount = 1;
                                ProcessList.Add(process2);
                            }
                            equipsave.step = equipsave.step + 1;
                        }

                    }
                    else
                    {
                        // Without display steps, the pieces are simply added and composed.
                        EquipPieceSave piecesave = savedata.AddEquipPiece(rewardlist[i].id, rewardlist[i].count);
                        int composecount = savedata.EquipPieceCompose(rewardlist[i].id);
                    }
                }
                else if (rewardlist[i].type == RewardType.Equip)
                {
                    if (GetProcess)
                    {
                        // As with heroes, the display is built before AddEquipById changes the
                        // save, and without a step cap.
                        EquipSave equip = savedata.GetEquipSave(rewardlist[i].id);
                        if (equip == null)
                        {
                            RewardProcess process = new RewardProcess(rewardlist[i], RewardActionType.GetNew);
                            ProcessList.Add(process);
                            equip = new EquipSave();
                            equip.id = rewardlist[i].id;
                            equip.lv = 1;
                            equip.step = 1;
                            //如果重复
                            if (rewardlist[i].count > 1)
                            {
                                RewardProcess process2 = new RewardProcess(rewardlist[i], RewardActionType.EquipUpStep);
                                process2.SetEquipSave(equip);
                                // A new item counts its first copy as creation, so only count-1
                                // are step-ups.
                                process2.UpCount = rewardlist[i].count - 1;
                                ProcessList.Add(process2);
                            }
                        }
                        else
                        {
                            RewardProcess process = new RewardProcess(rewardlist[i], RewardActionType.Get);
                            ProcessList.Add(process);
                            // An owned item is copied so the display object does not alias the
                            // saved equipment.
                            equip = new EquipSave(equip);
                            RewardProcess process2 = new RewardProcess(rewardlist[i], RewardActionType.EquipUpStep);
                            process2.SetEquipSave(equip);
                            process2.UpCount = rewardlist[i].count;
                            ProcessList.Add(process2);
                        }
                    }

                    // Applied whether or not display steps were requested.
                    savedata.AddEquipById(rewardlist[i].id, rewardlist[i].count);
                }
                else
                {
                    Debug.Log("未解析的奖励类型：" + rewardlist[i].type);
                }
            }
        }
		return ProcessList;
	}

	/// <summary>
	/// 解析列表奖励
	/// </summary>
	public List<List<RewardProcess>> ToGetReward(List<List<Reward>> rewardlist,bool GetProcess=false)
	{
		// Each inner list is applied in order through the single-list overload, and the results
		// keep the same nesting.
		List<List<RewardProcess>> ProcessList=new List<List<RewardProcess>>();
		for (int i = 0; i < rewardlist.Count; i++)
		{
			ProcessList.Add(ToGetReward(rewardlist[i],GetProcess));
		}
		return ProcessList;
	}

	/// <summary>
	/// 获得英雄技能开启状态
	/// </summary>
	public List<bool> GetHeroSkillOpenStat(int heroid,int herolv,int herostep)
	{
		// Returns one flag per skill in the hero's skilllist order. A skill counts as open only
		// when both the level and step thresholds are met; ToGetReward relies on the matching
		// indexes to detect new skills.
		List<bool> skillopenstat=new List<bool>();
		HeroInfo heroinfo=localdata.GetHeroInfo(heroid);
		for (int i = 0; i < heroinfo.skilllist.Count; i++)
		{
			SkillInfo info=localdata.GetSkillInfo(heroinfo.skilllist[i]);
			if (herolv>=info.unlocklv&&herostep>=info.unlockstep)
			{
				skillopenstat.Add(true);
			}else{
				skillopenstat.Add(false);
			}
		}
		return skillopenstat;
	}
}
