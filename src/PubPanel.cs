using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The summon screen: heroes and equipment drawn for coins or diamonds. Its remote buttons, in
/// order: 1 the coin hero summon (B heroes), 2 the supreme hero summon (A and S heroes, diamonds),
/// 3 the supreme ten-draw of equipment (diamonds), 4 the coin equipment summon; the last two only
/// once the equipment is unlocked.
/// </summary>
public class PubPanel : GPanelBase
{
	private static PubPanel _instance;
	public ControlUITVG control;
	//金币召唤价格
	public int coinPrice = 1000;
	//至尊召唤价格（钻石）
	public int diamondPrice = 100;
	//装备金币召唤价格
	public int equipCoinPrice = 500;
	//装备至尊十连价格（钻石）
	public int tenPrice = 200;

	public static PubPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new PubPanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		GObject closeBtn = c.GetChild("CloseBtn");
		closeBtn.onClick.Add(Close);
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);

		List<TVBtnG> buttons = new List<TVBtnG>();
		buttons.Add(AddButton("coinBtn", coinPrice, () => coinBuyAction(false)));
		buttons.Add(AddButton("diamondBtn", diamondPrice, DiamondBuyAction));
		buttons.Add(AddButton("tenBtn", tenPrice, TenBuyAction));
		buttons.Add(AddButton("equipCoinBtn", equipCoinPrice, () => equipCoinBuyAction(false)));
		// The equipment summons come with the main menu's equipment button (MainMenu.SetUnlockProcess).
		gcom.GetChild("equipTitle").visible = gcom.GetChild("tenBtn").visible = gcom.GetChild("equipCoinBtn").visible = MainMenu.GetInstance().equipbtn.visible;
		control.refreshButtonsTable(buttons, buttons.Count, 2, 0, 0, 0);

		AccountUI account = new AccountUI();
		account.Init(gcom.GetChild("account").asCom);
		account.Refresh();
		UIManager.GetInstance().accountlist.Add(account);
	}

	TVBtnG AddButton(string name, int price, Action onClick)
	{
		GObject btn = gcom.GetChild(name);
		btn.asCom.GetChild("price").text = price.ToString();
		btn.onClick.Add(() => onClick());
		return UIManager.GetInstance().AddTvBtnG(btn);
	}

	public override void Show(bool b)
	{
		if (gcom == null || transform == null)
		{
			if (!b)
				return;
			UIPackage.AddPackage("ui/pub");
			GComponent c = UIPackage.CreateObject("pub", "PubPanel").asCom;
			GRoot.inst.AddChild(c);
			Init(c);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
		}
		// A summon guide waiting on this panel goes on once it has opened.
		if (b)
			openAct = GuideStage.GetInstance().transform != null && !GuideStage.GetInstance().guideOver ? (Action)GuideStage.GetInstance().GoOnGuide : null;
		base.Show(b);
		if (b)
		{
			UIControlG.GetInstance().addUI(transform.gameObject);
		}
		else
		{
			UIControlG.GetInstance().closeUI(transform.gameObject);
			Dispose();
		}
	}

	/// <summary>
	/// The main menu's summon button shows its red point while the coin covers a coin summon.
	/// </summary>
	public void RefreshRedPoint()
	{
		bool can = GameManager.GetInstance().savedata.account.coin >= coinPrice;
		MainMenu.GetInstance().pubbtn.asCom.GetController("redpoint").selectedIndex = can ? 1 : 0;
	}

	/// <summary>
	/// One B hero for coinPrice coins. In the star-up guide it is free and gives another copy of an
	/// owned hero, so that the star-up shows.
	/// </summary>
	public void coinBuyAction(bool isGuide)
	{
		SaveData savedata = GameManager.GetInstance().savedata;
		Reward reward = null;
		if (isGuide)
		{
			HeroSave owned = savedata.herolist.Find(h => h.step < 5);
			if (owned != null)
				reward = new Reward(RewardType.Hero, owned.id, 1);
		}
		if (reward == null)
			reward = savedata.PubHeroByQuality(Quality.B);
		SummonHero(reward, isGuide ? 0 : coinPrice, 1);
	}

	/// <summary>One A or S hero (S one time in five) for diamondPrice diamonds.</summary>
	void DiamondBuyAction()
	{
		SaveData savedata = GameManager.GetInstance().savedata;
		bool s = UnityEngine.Random.Range(0, 100) < 20;
		Reward reward = savedata.PubHeroByQuality(s ? Quality.S : Quality.A) ?? savedata.PubHeroByQuality(s ? Quality.A : Quality.S);
		SummonHero(reward, diamondPrice, 2);
	}

	/// <summary>
	/// Pays and grants the hero: a new one shows its new-hero pop-up, a copy goes straight to its
	/// star-up (and any skill it opens). Nothing is paid when every hero of the pool has five stars.
	/// </summary>
	void SummonHero(Reward reward, int price, int pricetype)
	{
		if (reward == null)
		{
			NoticePanel.GetInstance().Refresh("可召唤的战娘都已满星");
			return;
		}
		if (price > 0 && !GameManager.GetInstance().IsMoneyEnough(pricetype, price, true))
			return;
		List<Reward> rewardlist = new List<Reward>();
		rewardlist.Add(reward);
		List<RewardProcess> processlist = GameManager.GetInstance().ToGetReward(rewardlist, true);
		ShowAllRewardManager.GetInstance().BeginShow(processlist, false, (process, index) =>
		{
			if (process.actiontype == RewardActionType.GetNew)
			{
				NewHeroPanel.GetInstance().Refresh(GameManager.GetInstance().savedata.GetHeroSave(process.rewarddata.id), () =>
				{
					NewHeroPanel.GetInstance().Close();
					ShowAllRewardManager.GetInstance().doNextShow();
				});
			}
			else
			{
				ShowAllRewardManager.GetInstance().doNextShow();
			}
		});
		RefreshRedPoint();
	}

	/// <summary>
	/// One normal equipment draw for equipCoinPrice coins. In the equipment guide it is free and gives
	/// a B weapon and pieces of a B armour and a B ornament.
	/// </summary>
	public void equipCoinBuyAction(bool isGuide)
	{
		SaveData savedata = GameManager.GetInstance().savedata;
		List<Reward> rewardlist = new List<Reward>();
		if (isGuide)
		{
			rewardlist.Add(savedata.PubEquipByTypeAndQuality(EquipType.Arms, Quality.B));
			rewardlist.Add(ToPieces(savedata.PubEquipByTypeAndQuality(EquipType.Armor, Quality.B), 5));
			rewardlist.Add(ToPieces(savedata.PubEquipByTypeAndQuality(EquipType.Ornaments, Quality.B), 5));
		}
		else
		{
			if (!GameManager.GetInstance().IsMoneyEnough(1, equipCoinPrice, true))
				return;
			rewardlist.Add(DrawEquip(false));
		}
		ShowAllRewardManager.GetInstance().BeginShow(rewardlist);
		RefreshRedPoint();
	}

	/// <summary>Ten supreme equipment draws for tenPrice diamonds, shown together.</summary>
	void TenBuyAction()
	{
		if (!GameManager.GetInstance().IsMoneyEnough(2, tenPrice, true))
			return;
		List<Reward> rewardlist = new List<Reward>();
		for (int i = 0; i < 10; i++)
			rewardlist.Add(DrawEquip(true));
		TenEquipPanel.GetInstance().Refresh(rewardlist);
	}

	/// <summary>
	/// One draw: a quality by chance (normal: S 2%, A 18%; supreme: S 10%, A 30%; else B), an item
	/// of it (normal: of a random type too), whole one time in five (supreme: three in ten), else
	/// 2 to 5 of its pieces.
	/// </summary>
	static Reward DrawEquip(bool supreme)
	{
		SaveData savedata = GameManager.GetInstance().savedata;
		int r = UnityEngine.Random.Range(0, 100);
		Quality q = r < (supreme ? 10 : 2) ? Quality.S : r < (supreme ? 40 : 20) ? Quality.A : Quality.B;
		Reward reward = supreme ? savedata.PubEquipByQuality(q)
			: savedata.PubEquipByTypeAndQuality((EquipType)UnityEngine.Random.Range(1, 4), q);
		if (UnityEngine.Random.Range(0, 100) >= (supreme ? 30 : 20))
			ToPieces(reward, UnityEngine.Random.Range(2, 6));
		return reward;
	}

	static Reward ToPieces(Reward reward, int count)
	{
		reward.type = RewardType.EquipPiece;
		reward.count = count;
		return reward;
	}
}
