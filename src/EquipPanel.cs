/*
 * Shows the player's equipment in two panels, each building its view on the first Show(true) and
 * destroying it on Show(false). EquipPanel rebuilds its item list and remote grid on every tab
 * switch, with the five tabs as the grid's first row and the items flowing below them.
 * ChangeEquipPanel lists the items that fit one hero's slot, with the one worn there first. A
 * click on an item changes the save, closes the panel and hands the stats from before and after
 * the change to HeroPanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;

/// <summary>
/// The equipment bag, by tabs: 0 all, 1 weapons, 2 armour, 3 ornaments (the EquipType numbers),
/// 4 pieces. The remote grid is five wide: the tabs, then the items, newest first.
/// </summary>
public class EquipPanel : GPanelBase
{
	private static EquipPanel _instance;
	public GObject pieceBtn;
	public GList itemlistObj;
	ControlUITVG control;
	List<TVBtnG> tabs = new List<TVBtnG>();
	List<EquipItem> items = new List<EquipItem>();

	public static EquipPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new EquipPanel();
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
		tabs.Clear();
		// The order matches the tab numbers 0 to 4. Copying i into tab gives each click handler
		// its own number; capturing i itself would leave every handler with 5.
		string[] names = { "allBtn", "armsBtn", "armorBtn", "ornamentsBtn", "pieceBtn" };
		for (int i = 0; i < names.Length; i++)
		{
			int tab = i;
			GObject btn = c.GetChild(names[i]);
			btn.onClick.Add(() => pagonclick(tab));
			tabs.Add(UIManager.GetInstance().AddTvBtnG(btn));
		}
		pieceBtn = c.GetChild("pieceBtn");
		itemlistObj = c.GetChild("itemlist").asList;
	}

	public override void Show(bool b)
	{
		if (gcom == null || transform == null)
		{
			// Hiding a panel that was never built, or was already disposed, does nothing rather
			// than building a view only to destroy it.
			if (!b)
				return;
			UIPackage.AddPackage("ui/equip");
			GComponent c = UIPackage.CreateObject("equip", "EquipPanel").asCom;
			GRoot.inst.AddChild(c);
			Init(c);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
		}
		base.Show(b);
		if (b)
		{
			UIControlG.GetInstance().addUI(transform.gameObject);
			pagonclick(0);
		}
		else
		{
			UIControlG.GetInstance().closeUI(transform.gameObject);
			Dispose();
		}
	}

	/// <summary>Shows one tab's items; the focus stays on its tab.</summary>
	public void pagonclick(int tab)
	{
		SetControllerState("c1", tab);
		// The old items are disposed and cleared first, so items holds only this tab's entries and
		// AddItem's numbering restarts at 1.
		itemlistObj.RemoveChildren();
		foreach (EquipItem item in items)
			item.Dispose();
		items.Clear();
		SaveData savedata = GameManager.GetInstance().savedata;
		if (tab == 4)
		{
			// Enumerable.Reverse walks the saved list from its end without reordering the list
			// itself.
			foreach (EquipPieceSave piece in Enumerable.Reverse(savedata.equippiecesaves))
				AddItem().Refresh(piece);
		}
		else
		{
			foreach (EquipSave equip in Enumerable.Reverse(savedata.equiplist))
			{
				// Tabs 1 to 3 are compared with the EquipType number. For example, tab 2 keeps
				// only Armor (2), and tab 0 keeps everything.
				if (tab != 0 && (int)equip.GetInfo().equiptype != tab)
					continue;
				EquipItem item = AddItem();
				item.Refresh(equip);
				item.onclick = () => EquipDetailPanel.GetInstance().Refresh(equip);
			}
		}
		gcom.GetChild("empty").text = tab == 4 ? "暂无碎片" : "暂无装备";
		gcom.GetChild("empty").visible = items.Count == 0;
		// The tabs come first so they fill row 0 of the grid.
		List<TVBtnG> buttons = new List<TVBtnG>(tabs);
		buttons.AddRange(items.Select(item => item.tvbtnG));
		// With five columns and rows 0, the items wrap five to a row below the tabs. Seven items
		// give 12 buttons in 3 rows. Starting at (tab, 0) keeps the focus on the tab that was just
		// clicked.
		control.refreshButtonsTable(buttons, buttons.Count, tabs.Count, 0, tab, 0);
	}

	EquipItem AddItem()
	{
		EquipItem item = new EquipItem();
		item.Index = items.Count + 1;
		item.Init(itemlistObj.AddChild(UIPackage.CreateObject("equip", "EquipItem")).asCom);
		items.Add(item);
		return item;
	}
}

/// <summary>
/// Picks the equipment that one hero wears in one slot (1 weapon, 2 armour, 3 and 4 ornaments):
/// choosing an item wears it there, choosing the one worn there takes it off.
/// </summary>
public class ChangeEquipPanel : GPanelBase
{
	private static ChangeEquipPanel _instance;
	public List<EquipItem> equipitemlist = new List<EquipItem>();
	ControlUITVG control;
	GList itemlist;
	int heroid;
	int pos;

	public static ChangeEquipPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ChangeEquipPanel();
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
		itemlist = c.GetChild("itemlist").asList;
	}

	/// <summary>Lists what fits the slot, the item worn there first.</summary>
	public void open(int heroid, int pos)
	{
		this.heroid = heroid;
		this.pos = pos;
		Show(true);
		itemlist.RemoveChildren();
		foreach (EquipItem item in equipitemlist)
			item.Dispose();
		equipitemlist.Clear();
		List<TVBtnG> buttons = new List<TVBtnG>();
		// OrderBy is a stable sort, so the worn item (key 0) moves to the front and the rest keep
		// their saved order.
		foreach (EquipSave equip in GameManager.GetInstance().savedata.GetEquipSaveListByPos(pos).OrderBy(e => IsHere(e) ? 0 : 1))
		{
			EquipItem item = new EquipItem();
			item.Index = equipitemlist.Count + 1;
			item.Init(itemlist.AddChild(UIPackage.CreateObject("equip", "EquipItem")).asCom);
			item.Refresh(equip);
			item.onclick = () => changeClick(equip);
			equipitemlist.Add(item);
			buttons.Add(item.tvbtnG);
		}
		// A single column means up and down step through the list.
		control.refreshButtonsTable(buttons, buttons.Count, 1, 0, 0, 0);
	}

	bool IsHere(EquipSave equip)
	{
		// An item counts as here only in this hero's slot; the same hero's item in another slot
		// does not.
		return equip.host == heroid && equip.hostpos == pos;
	}

	/// <summary>Wears or takes off, closes, and shows the hero's new stats and their change.</summary>
	public void changeClick(EquipSave equipsave)
	{
		SaveData savedata = GameManager.GetInstance().savedata;
		// Reading the stats before the save changes gives ShowAttributeChange its baseline.
		Attribute before = GameManager.GetInstance().GetHeroAttribute(heroid);
		if (IsHere(equipsave))
			savedata.UnWearEquipHeroPos(heroid, pos);
		else
			savedata.WearEquipToHeroPos(heroid, pos, equipsave.id);
		Attribute after = GameManager.GetInstance().GetHeroAttribute(heroid);
		// Show(false) disposes the view, but heroid and pos stay set for the refresh that follows.
		Show(false);
		HeroPanel.GetInstance().heropaneldetail.Refresh(savedata.GetHeroSave(heroid));
		HeroPanel.GetInstance().ShowAttributeChange(before, after);
	}

	public override void Show(bool b)
	{
		if (gcom == null || transform == null)
		{
			if (!b)
				return;
			UIPackage.AddPackage("ui/equip");
			GComponent c = UIPackage.CreateObject("equip", "ChangeEquipPanel").asCom;
			GRoot.inst.AddChild(c);
			Init(c);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
		}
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
}
