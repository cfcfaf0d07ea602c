using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
#if UNITY_5
using Spine.Unity;
#else
using Spine;
#endif

using GSDKUnityLib;

public enum BackMainType
{
	ROOT = 0,
	LEVELWIN,
	LEVELLOSE,
	AIWIN,
	AILOSE,
	TRAIN,
	Hero,
	Equip,
	EquipNotIn,
	GUIDE
}

public class mainHero:GPanelBase
{
	public int heroid;

	public bool leader = false;

	private bool istraining;

	private Vector3 targetpos;

	public GComponent talkCom;

	public SkeletonAnimation skeleton;

	private int walkleft;

	private int walkright;

	private float timecountingWalk;

	private float timecountingTalk;

	public bool noTalk = true;

	public override void Init(GComponent c)
	{
		base.Init(c);
		if(c.displayObject.gameObject.GetComponent<MonoComponent>())
		{
			c.displayObject.gameObject.GetComponent<MonoComponent>().OnFixedUpdate = FixedUpdate;
		}
		else
		{
			MonoComponent mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
			
			mono.OnFixedUpdate = FixedUpdate;
		}
		targetpos = c.position;

		walkleft = (int)c.position.x - 50;
		walkright = (int)c.position.x + 50;

		timecountingWalk = Random.Range(10f, 15f);
		timecountingTalk = Random.Range(5f, 10f);
	}

	public void Refresh()
	{
		if(GameManager.GetInstance().savedata.IsOnTrain(heroid))
		{
			SetControllerState("c1", 1);
			istraining = true;
		}
		else
		{
			SetControllerState("c1", 0);
			istraining = false;
		}

		if(leader)
		{
			if(talkCom != null)
				talkCom.Dispose();

			timecountingTalk = 0;
		}

		Show(true);
	}

	private void FixedUpdate()
	{
		if(talkCom != null && talkCom.displayObject.gameObject)
		{
			talkCom.displayObject.gameObject.transform.position = skeleton.transform.Find("hp").position;
		}
		else
		{
			timecountingTalk -= Time.deltaTime;
			if(timecountingTalk <= 0)
			{
				TalkLogic();
				timecountingTalk = Random.Range(5f, 10f);
			}
		}

		timecountingWalk -= Time.deltaTime;
		if(timecountingWalk <= 0)
		{
			targetpos = new Vector3(Random.Range(walkleft, walkright), targetpos.y);
			timecountingWalk = Random.Range(10f, 15f);
		}

		if(!leader)
		{
			MoveToTarget();
		}
	}

	private void TalkLogic()
	{
		if(noTalk)
			return;
		int gailv = 30;
		int herono = MainMenu.GetInstance().herolist.Count >= 1 ? MainMenu.GetInstance().herolist.Count : 1;
		gailv = 30 / herono;

		List<string> slist = new List<string>();

		if(istraining)
		{
			if(Random.Range(0, 100) < gailv)
			{
				if(GameManager.GetInstance().savedata.IsTrainOver(heroid))
				{
					Talk("训练完成拉！快去训练场看看", 3);
				}
				else
				{
					Talk("可以使用<img src='ui://Lib/UI_ZJM_zs' width='40' height='40'/>快速完成训练", 3);
				}
			}
		}
		else if(leader)
		{
			if(GameManager.GetInstance().savedata.GetTeamCount() <= 0)
			{
				Talk("不上阵战娘的话是没法参加战斗的！", 15);
			}
			else if(Random.Range(0, 100) < 50)
			{
				if(GameManager.GetInstance().savedata.account.guide[0] < 4 && GameManager.GetInstance().savedata.account.guide[0] > 2)
				{
					slist.Add("我的法力已经耗尽，接下来就靠你了。");
				}

				if(GameManager.GetInstance().savedata.account.guide[0] > 4)
				{

					slist.Add("最多可以上阵9个战娘");
					slist.Add("解锁训练场，可以同时训练多个战娘。");
					slist.Add("想获得强力战娘，去试试至尊召唤吧。");
					slist.Add("战娘升星后，实力会大幅提升。");
					slist.Add("召唤到相同战娘，星数便会提升！");
					slist.Add("图鉴可以查看战娘传记哦");
				}
				
				if(GameManager.GetInstance().savedata.account.guide[2] > 1)
				{
					slist.Add("想获得极品装备，去试试至尊召唤吧。");
					slist.Add("扫荡可以快速获得装备碎片。");
					slist.Add("拿到最强王者称号的人才能拯救这个世界！");
				}
			}
			else
			{
				if(GameManager.GetInstance().savedata.account.guide[0] > 4)
				{
					switch (GameManager.GetInstance().savedata.NewMapSceneID)
					{
					case 1:
						slist.Add("森林里有些异常，怪物们都突然暴躁了起来。");
						slist.Add("果冻怪虽然很弱,但是它们擅长群体行动。");
						slist.Add("森林里还有可怕的熊战士,它们破坏力惊人。");
						slist.Add("公会首要任务就是通过精灵之森,快去吧。");
						slist.Add("魔王太厉害了,现在我们没有对抗它的力量。");
						slist.Add("只要消灭黄金剑齿虎,公会的名声就会起来。");
						break;
					case 2:
						slist.Add("公会粮食库存不多了,快去狩猎野猪吧。");
						slist.Add("我已经迫不及待的想烹饪可口的猪腿肉了。");
						slist.Add("狡猾鹦鹉十分卑鄙,别被它的外表欺骗了。");
						slist.Add("蝙蝠一家都是难缠的对手,要小心为妙。");
						slist.Add("铁甲野猪王有上好的火腿肉,快去狩猎吧。");
						slist.Add("快去帮我狩猎野猪吧,我的厨艺可是棒棒的。");
						break;
					case 3:
						slist.Add("哥布林突然变得暴躁,前去它们的要塞调查。");
						slist.Add("哥布林企图和鱼人联手,快去消灭它们。");
						slist.Add("消灭皇家鱼人首领就能瓦解它们的联盟军。");
						slist.Add("鱼人萨满有很强大的法术,要小心应对。");
						break;
					case 4:
						slist.Add("骷髅大军突然复活,快去调查其中的原因吧。");
						slist.Add("恶魔巫师擅长大范围伤害攻击,要小心对付。");
						slist.Add("要阻止骷髅们的复活,快去摧毁它们的基地。");
						slist.Add("想摧毁它们的基地,必须消灭恶魔骑士领主。");
						break;
					case 5:
						slist.Add("终于查到魔王行踪了,决战的时刻即将来临。");
						slist.Add("尽快把魔王的手下消灭掉,好让它孤立无援。");
						slist.Add("魔王的亲卫军有够难缠的,消灭它们。");
						slist.Add("决战的时刻就要到了,公会的荣誉靠你们了。");
						slist.Add("消灭魔王,拯救这个世界！");
						break;
					case 6:
						slist.Add("快去森林看看,果冻怪变得好奇怪。");
						slist.Add("弱小的果冻怪竟然变得如此强大,太可怕了。");
						slist.Add("森林里还有可怕的熊战士,它们破坏力惊人。");
						slist.Add("小心黄金剑齿虎,它变得更难对付了。");
						slist.Add("我现在担心的是,难道魔王又复活了？");
						break;
					case 7:
						slist.Add("野猪也变得狂暴起来了,要狩猎它们更难了。");
						slist.Add("铁甲野猪王也被魔王复活了,快去消灭它。");
						slist.Add("虽然很想烹饪猪肉,但目前有更重要的任务。");
						slist.Add("蝙蝠一家都是难缠的对手,要小心为妙。");
						slist.Add("魔王的势力已经波及到野兽哨塔了。");
						break;
					case 8:
						slist.Add("哥布林和鱼人又找到新的基地了,快去看看。");
						slist.Add("听说鱼人族又有了新的首领,太可怕了。");
						slist.Add("鱼人萨满有很强大的法术,要小心应对。");
						slist.Add("哥布林忘了上次的教训,给它们点颜色瞧瞧。");
						break;
					case 9:
						slist.Add("恶魔领主又带领骷髅大军来了,快去看看。");
						slist.Add("恶魔巫师擅长大范围伤害攻击,要小心对付。");
						slist.Add("恶魔领主是魔王最忠心的仆人,必须消灭它。");
						slist.Add("就快要和魔王再次见面了,好怕怕啊。");
						break;
					case 10:
						slist.Add("我感受到魔王的力量比上一次更强了。");
						slist.Add("这次一定要完全消灭魔王,不能再让它跑了。");
						slist.Add("决战的时刻来临了,公会的荣誉就靠你们了。");
						slist.Add("它们就快要失败了,胜利属于正义的一方。");
						break;
					default:
						slist.Add("你拯救了这个世界！");
						break;
					}
				}
			}

			if(slist.Count > 0)
				Talk(slist[Random.Range(0,slist.Count)], 6);
		}
		else
		{
			if(Random.Range(0, 100) < gailv)
			{
				slist.Add("好无聊...想战斗！");
				slist.Add("训练场提升自己的等级后，就能变强！");
				slist.Add("必须提升星数才行！");
				slist.Add("我想成为最强战娘！");

				if(slist.Count > 0)
					Talk(slist[Random.Range(0,slist.Count)], 6);
			}
		}
	}

	private void Talk(string s,float sec)
	{
		GComponent g = UIPackage.CreateObject("Lib","talk01").asCom;
		gcom.AddChild(g);
		g.text = s;
		g.displayObject.gameObject.AddComponent<WaitDispose>().StartDispose(g, sec);
		talkCom = g;
		talkCom.displayObject.gameObject.transform.position = skeleton.transform.Find("hp").position;
	}

	public void ClearTalk()
	{
		if(talkCom != null && talkCom.displayObject.gameObject)
		{
			talkCom.Dispose();
		}
	}

	private bool MoveToTarget()
	{
		if (Vector2.Distance(gcom.position, targetpos) < 1)
		{
			if(skeleton.state.GetCurrent(0).animation.name == "walk")
				SetAniamtion("idle", true, true);
			return true;
		}

		Vector3 direction = (targetpos - gcom.position).normalized ;

		if(direction.x > 0)
			skeleton.transform.localScale = new Vector3(Mathf.Abs(skeleton.transform.localScale.x), skeleton.transform.localScale.y, 1);
		else
			skeleton.transform.localScale = new Vector3(Mathf.Abs(skeleton.transform.localScale.x)*-1, skeleton.transform.localScale.y, 1);
		
		gcom.position += direction * 25 * Time.deltaTime;
		
		SetAniamtion("walk", false, true);
		
		return false;
	}

	public void SetAniamtion(string n, bool restart, bool loop)
	{
		if(skeleton.state.GetCurrent(0).animation.name != n)
		{
			skeleton.state.SetAnimation(0, n, loop);
		}
		else if(restart)
		{
			skeleton.state.SetAnimation(0, n, loop);
		}
	}
	
	public void AddAniamtion(string n, float time)
	{
		skeleton.state.AddAnimation(0, n, true, time);
	}
}

public class MainMenu : GPanelBase {
	
	public List<mainHero> herolist = new List<mainHero>();

	private mainHero leader;

	public ControlUITVG control;
	
	public BackMainType backtype;

	// Whether the last Show opened a guide or an unlock (CheckGuide), which then has the remote.
	public bool guiding;
	
	private MonoComponent mono;
	
	private float timer;

	private float checksecondtime = 60;

	private AccountUI accountui;

	public GObject pubbtn;
	public GObject battlebtn;
	public GObject trainbtn;
	public GObject equipbtn;
	public GObject herobtn;
	public GObject teambtn;
	public GObject dicbtn;
	public GObject arenabtn;
	public GObject shopbtn;
	public GObject giftbtn;

	private bool hiding = false;

	private static MainMenu _instance;
	
	public static MainMenu GetInstance ()
	{
		if (_instance == null) {
			_instance = new MainMenu();						
		}
		
		return _instance;
	}
	
	public override void Init (GComponent c)
	{
		base.Init (c);
		
		herolist.Clear();
		
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

		GObject closebtn = c.GetChild ("CloseBtn");
		closebtn.onClick.Add(QuitChooseYes);
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);

		battlebtn = c.GetChild ("BattleBtn");
		trainbtn = c.GetChild ("TrainBtn");
		teambtn = c.GetChild ("TeamBtn");
		pubbtn = c.GetChild("PubBtn");
		dicbtn = c.GetChild("DicBtn");
		equipbtn = c.GetChild ("EquipBtn");
		arenabtn = c.GetChild ("ArenaBtn");
		shopbtn = c.GetChild ("ShopBtn");
		giftbtn = c.GetChild ("GiftcodeBtn");
		herobtn = c.GetChild ("HeroBtn");

		GObject testbtn = c.GetChild ("TestBtn");
		
		battlebtn.onClick.Add(BattleBtn);
		trainbtn.onClick.Add(TrainBtn);
		teambtn.onClick.Add(TeamBtn);
		pubbtn.onClick.Add(PubBtn);
		dicbtn.onClick.Add(DicBtn);
		equipbtn.onClick.Add(EquipBtn);
		shopbtn.onClick.Add(ShopBtn);
		giftbtn.onClick.Add(GiftBtn);
		arenabtn.onClick.Add(ArenaBtn);
		herobtn.onClick.Add(HeroBtn);
		testbtn.onClick.Add(TestBtn);

		battlebtn.asButton.GetController("size").selectedIndex = 1;
		arenabtn.asButton.GetController("size").selectedIndex = 1;

		UIManager.GetInstance().AddBtnChooseFx(teambtn, "mainchoose");
		UIManager.GetInstance().AddBtnChooseFx(trainbtn, "mainchoose");
		UIManager.GetInstance().AddBtnChooseFx(pubbtn, "mainchoose");
		UIManager.GetInstance().AddBtnChooseFx(shopbtn, "mainchoose");
		UIManager.GetInstance().AddBtnChooseFx(herobtn, "mainchoose");
		UIManager.GetInstance().AddBtnChooseFx(equipbtn, "mainchoose");
		UIManager.GetInstance().AddBtnChooseFx(dicbtn, "mainchoose");
		UIManager.GetInstance().AddBtnChooseFx(giftbtn, "mainchoose");

		UIManager.GetInstance().AddBtnChooseFx(battlebtn, "mainchoose2");
		UIManager.GetInstance().AddBtnChooseFx(arenabtn, "mainchoose2");

		List<TVBtnG> blist = new List<TVBtnG>();
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (UIManager.GetInstance().AddTvBtnG(testbtn));
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add (null);
		blist.Add(UIManager.GetInstance().AddTvBtnG(arenabtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(giftbtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(shopbtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(dicbtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(equipbtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(trainbtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(pubbtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(herobtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(teambtn));
		blist.Add(UIManager.GetInstance().AddTvBtnG(battlebtn));
		control.refreshButtonsTable (blist, blist.Count, blist.Count / 3 , 3, 8, 2);

		accountui = new AccountUI();
		accountui.Init(gcom.GetChild("account").asCom);
		UIManager.GetInstance().accountlist.Add(accountui);
		accountui.Refresh();

		mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
		mono.OnUpdate = Update;
		
		SetUnlockProcess();

		RefreshRedPoint();

		control.onPanelBack = RefreshRedPoint;
	}
	
	public void RefreshRedPoint()
	{
		gcom.visible = true;

		PubPanel.GetInstance().RefreshRedPoint();

		ChooseLevelPanel.GetInstance().RefreshRedPoint();

		HeroPanel.GetInstance().RefreshRedPoint();

		accountui.Refresh();

		for(int i=0; i<herolist.Count; i++)
		{
			herolist[i].ClearTalk();
		}

		if(GameManager.GetInstance().savedata.account.teamRedPoint == 1 && GameManager.GetInstance().CheckCanUpHero() )
		{
			teambtn.asCom.GetController("redpoint").selectedIndex = 1;
		}
		else
		{
			teambtn.asCom.GetController("redpoint").selectedIndex = 0;
		}
	}
	
	void checkSecondDay()
	{

		GameManager.GetInstance().savedata.Login();
	}

	void Update()
	{
		checksecondtime -= Time.deltaTime;
		if(checksecondtime < 0)
		{
			checksecondtime = 60;
			checkSecondDay();
		}
		
		timer -= Time.deltaTime;
		
		if(timer < 0)
		{
			timer = 3;
			
			TrainPanel.GetInstance().RefreshRedPoint();
		}
	}
	
	public void SetUnlockProcess()
	{
		switch (GameManager.GetInstance().savedata.account.guide[0])
		{
		case 0:
		case 1:
		case 2:
			SetControllerState("c1", 0);
			break;
		case 3:
			SetControllerState("c1", 1);
			break;
		case 4:
		case 5:
			SetControllerState("c1", 2);
			break;
		case 6:
			SetControllerState("c1", 3);
			break;
		case 7:
			SetControllerState("c1", 4);
			break;
		case 8:
			SetControllerState("c1", 5);
			break;
		default:
			SetControllerState("c1", 6);

			if(GameManager.GetInstance().savedata.account.guide[2] == 1)
			{
				SetControllerState("c1", 7);
			}
			else if(GameManager.GetInstance().savedata.account.guide[2] == 2)
			{
				SetControllerState("c1", 8);
			}
			break;
		}
	}
	
	void QuitChooseYes()
	{
		Quit(true);
	}
	
	public void Quit(bool chooseYes = false)
	{
		if(GSDKUnityLib.GSDK.Instance.hasPlatformExitGame())
		{
			GSDKUnityLib.GSDK.Instance.platformExitGame((bool exit) => {
				if (exit)
					GSDKUnityLib.GSDK.Instance.OnAppExiting();
			});
		}else if(chooseYes)
		{
			NoticePanel.GetInstance().Refresh("是否退出游戏？", true,QuitYes);
		}
		else
		{
			NoticePanel.GetInstance().Refresh("是否退出游戏？", true, QuitYes, true);
		}
	}
	
	void QuitYes()
	{
		Application.Quit ();
	}
	
	// 开始战斗
	void BattleBtn()
	{
		if(GameManager.GetInstance().TeamIsEmpty())
		{
			NoticePanel.GetInstance().Refresh("至少上阵1个战娘才能\n参加战斗！");
		}
		else
			ChooseLevelPanel.GetInstance().RefreshWithLevelID( GameManager.GetInstance().savedata.NewLevelID, false);
	}
	
	void TeamBtn()
	{
		TeamPanel.GetInstance().Show(true);
	}
	
	void PubBtn()
	{
		PubPanel.GetInstance().Show(true);
	}
	
	void DicBtn()
	{
		DicPanel.GetInstance().Refresh();
	}
	
	void EquipBtn()
	{
		EquipPanel.GetInstance().Show(true);
	}
	
	void ShopBtn()
	{
		ShopPanel.GetInstance().Show(true);
	}

	void TrainBtn()
	{
		TrainPanel.GetInstance().Show(true);
	}
	
	void GiftBtn()
	{
		GiftPanel.GetInstance().Show(true);
	}
	
	void ArenaBtn()
	{
		ArenaPanel.GetInstance().Show(true);
	}

	void HeroBtn()
	{
		HeroPanel.GetInstance().open(0);
	}

	void TestBtn()
	{
		TestPanel.GetInstance().Show(true);
	}
	
	public void RefreshBoard()
	{
		List<MonsterInfo> llist = new List<MonsterInfo>();
		
		if(GameManager.GetInstance().savedata.NewMapSceneID < 5)
		{
			int mindex = 1;
			int manxdex = 1;
			
			switch (GameManager.GetInstance().savedata.NewMapSceneID) {
			case 1:
				mindex = 1;
				manxdex = 8;
				break;
			case 2:
				mindex = 9;
				manxdex = 16;
				break;
			case 3:
				mindex = 1;
				manxdex = 8;
				break;
			case 4:
				mindex = 1;
				manxdex = 8;
				break;
			default:
				break;
			}
			
			for(int i=mindex; i<=manxdex; i++)
			{
				MonsterInfo currentinfo = GameManager.GetInstance().localdata.GetMonsterInfo(i);
				llist.Add(currentinfo);
			}
		}
		else
		{
			llist = GameManager.GetInstance().localdata.monsterlist;
		}
		
		MonsterInfo info = llist[UnityEngine.Random.Range(0, llist.Count)];
		gcom.text = info.name;
		gcom.icon = "ui://Lib/"+info.icon;
		gcom.GetChild("des").asTextField.text = info.note;
	}

	public void RefreshHero()
	{
		if(leader == null || leader.transform == null)
		{
			leader = InitSkeletonObj("leader", gcom.GetChild("leader").asCom, true);
		}
		else
		{
			leader.Refresh();
		}

		List<GComponent> linit = new List<GComponent>();

		GGroup g = gcom.GetChild("TeamList").asGroup;

		int count = gcom.numChildren;

		for(int i=0; i<count; i++)
		{
			GObject goc = gcom.GetChildAt(i);
			if(goc.group == g)
			{
				linit.Add(goc.asCom);
			}
		}

		List<int> inited = new List<int>();

		for(int istart=herolist.Count-1; istart>=0; istart--)
		{
			if(GameManager.GetInstance().savedata.IsOnBattle(herolist[istart].heroid) == 0)
			{
				inited.Remove(herolist[istart].heroid);
				herolist[istart].Show(false);
				herolist[istart] = null;
				herolist.RemoveAt(istart);
			}
			else
			{
				inited.Add(herolist[istart].heroid);
				linit.Remove(herolist[istart].gcom);
				herolist[istart].Refresh();
			}
		}

		for(int i=0; i<GameManager.GetInstance().savedata.account.teamlist.Count; i++)
		{
			if(GameManager.GetInstance().savedata.account.teamlist[i] > 0 && !inited.Contains(GameManager.GetInstance().savedata.account.teamlist[i]))
			{
				if(linit.Count <= 0)
					break;

				int index = Random.Range(0, linit.Count);
				
				mainHero hero = InitSkeletonObj("hero0" + GameManager.GetInstance().savedata.account.teamlist[i], linit[index], false);

				linit.RemoveAt(index);

				hero.heroid = GameManager.GetInstance().savedata.account.teamlist[i];
				hero.Refresh();

				herolist.Add(hero);
			}
		}

		for(int i=0; i<linit.Count; i++)
		{
			linit[i].visible = false;
		}

		HideHero(hiding);
	}

	public void HideHero(bool b)
	{
		hiding = b;

		leader.noTalk = b;

		for(int i=0; i<herolist.Count; i++)
		{
			herolist[i].noTalk = b;
		}
	}

	private mainHero InitSkeletonObj(string n, GComponent slot, bool isleader)
	{
		mainHero hero = new mainHero();

		hero.Init(slot);

		GGraph head = slot.GetChild("icon").asGraph;
		
		GameObject go;
		go = GameObject.Instantiate(Resources.Load("hylm/" + n)) as GameObject;
		SkeletonAnimation skeleton = go.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
		go.transform.FindChild("hp").parent = skeleton.transform;
		
		skeleton.transform.localScale = new Vector3(100 * (Random.Range(0,100) >= 50 && !isleader ? -1 : 1), 100, 100);
		
		Material mat = new Material(skeleton.meshRenderer.material);
		mat.shader = Shader.Find("Spine/SkeletonGhostG");
		skeleton.customMat = mat;
		
		GoWrapper gw = new GoWrapper(skeleton.gameObject);
		
		gw.supportStencil = true;
		
		head.SetNativeObject(gw);
		
		GameObject.Destroy(go);
		
		head.visible = true;

		hero.skeleton = skeleton;

		hero.leader = isleader;

		return hero;
	}

	public override void Show (bool b)
	{
		if(gcom == null || this.transform == null)
		{
			
			UIPackage.AddPackage("ui/main");
			
			GComponent g = UIPackage.CreateObject("main","MainMenu").asCom;

			GRoot.inst.AddChild(g);
			
			Init(g);
			
			gcom.fairyBatching = true;
			
			gcom.MakeFullScreen();
			
			SetUnlockProcess();
		}
		
		base.Show (b);

		if(b == true)
		{
			RefreshRedPoint();
			
			UIControlG.GetInstance().changeUIImmediatly(transform.gameObject);
			
			RefreshBoard();

			RefreshHero();

			AudioManager.GetInstance().ChangeBGM("08_pub_bgm_loop");
			
			switch (backtype) {
			case BackMainType.ROOT:
				
				break;
			case BackMainType.LEVELWIN:
			case BackMainType.LEVELLOSE:
				if (backtype == BackMainType.LEVELLOSE) {

					if (!GameManager.GetInstance().CheckSend(false))
					{
						ChooseLevelPanel.GetInstance().RefreshWithLevelID( BattleManager.GetInstance().currentlevel.id, true);
					}
						
				} else {
					ChooseLevelPanel.GetInstance().RefreshWithLevelID( BattleManager.GetInstance().currentlevel.id, true);
				}
				break;
			case BackMainType.AIWIN:
			case BackMainType.AILOSE:
				control.ChangeChooseBtn(gcom.GetChild("ArenaBtn").displayObject.gameObject.GetComponent<TVBtnG>());
				ArenaPanel.GetInstance().Show(true);

				if(backtype == BackMainType.AILOSE)
				{
					GameManager.GetInstance().CheckSend(false);
				}
				break;
			case BackMainType.TRAIN:
				control.ChangeChooseBtn(trainbtn.displayObject.gameObject.GetComponent<TVBtnG>());
				TrainBtn();
				break;
			case BackMainType.Hero:
				control.ChangeChooseBtn(pubbtn.displayObject.gameObject.GetComponent<TVBtnG>());
				PubBtn();
				PubPanel.GetInstance().control.ChangeChooseBtn(2);
				break;
			case BackMainType.Equip:
				control.ChangeChooseBtn(pubbtn.displayObject.gameObject.GetComponent<TVBtnG>());
				PubBtn();
				PubPanel.GetInstance().control.ChangeChooseBtn(4);
				break;
			case BackMainType.EquipNotIn:
				control.ChangeChooseBtn(equipbtn.displayObject.gameObject.GetComponent<TVBtnG>());
				break;
			case BackMainType.GUIDE:
				Debug.Log("GUIDE");
				break;
			default:
				break;
			}
			
			guiding = GameManager.GetInstance().CheckGuide();
		}
		else
		{
			UIPackage.RemovePackage("ui/main");
			Dispose();
		}
	}
}
