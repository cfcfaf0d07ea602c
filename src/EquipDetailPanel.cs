/*
 * Shows one piece of equipment in a popup: its name, star step, bonus line, note, quality frame,
 * icon and the hero wearing it. Refresh shows the panel first, which builds it from the equip
 * package on first use, and then reads everything from the save and its EquipInfo. Hiding disposes
 * the panel.
 */
using FairyGUI;


public class EquipDetailPanel : GPanelBase {

	static EquipDetailPanel _instance;

	public static EquipDetailPanel GetInstance()
	{
		if (null == _instance)
		{
			_instance = new EquipDetailPanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);

		ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

		GObject closeBtn = c.GetChild("CloseBtn");
		closeBtn.onClick.Add(Close);
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);



	}


	public void Refresh(EquipSave equipsave)
	{
		Show(true);
		EquipInfo info = equipsave.GetInfo();


		gcom.text = info.name;

		// Steps above 5 show as a number (c3 state 1), so step 7 prints 7; steps up to 5 select
		// that index on the step controller's c1.
		if (equipsave.step > 5)
		{
			gcom.GetChild("step").asCom.GetController("c3").selectedIndex = 1;
			gcom.GetChild("step").asCom.GetChild("stepNum").text = equipsave.step + "";
		}
		else
		{
			gcom.GetChild("step").asCom.GetController("c3").selectedIndex = 0;
			gcom.GetChild("step").asCom.GetController("c1").selectedIndex = equipsave.step;
		}
		EquipAddition temp = equipsave.GetAddition();
		// Only the four addition types write des; any other type leaves the previous text.
		if (temp.type == AdditionType.Att)
		{
			gcom.GetChild("des").asTextField.text = "攻击+" + temp.value;
		}
		else if (temp.type == AdditionType.Def)
		{
			gcom.GetChild("des").asTextField.text = "防御+" + temp.value;
		}
		else if (temp.type == AdditionType.Life)
		{
			gcom.GetChild("des").asTextField.text = "生命+" + temp.value;
		}
		else if (temp.type == AdditionType.Speed)
		{
			gcom.GetChild("des").asTextField.text = "速度+" + temp.value;
		}

		gcom.GetChild("note").asTextField.text = info.note + "";



		// c1 takes the quality's enum value as it is, while the item frame maps quality in
		// reverse: B 3, A 2, S 1.
		SetControllerState("c1", (int)info.quality);
		switch (info.quality)
		{
		case Quality.B:
			gcom.GetChild("item").asCom.GetController("c1").selectedIndex = 3;
			break;
		case Quality.A:
			gcom.GetChild("item").asCom.GetController("c1").selectedIndex = 2;
			break;
		case Quality.S:
			gcom.GetChild("item").asCom.GetController("c1").selectedIndex = 1;
			break;
		default:
			break;
		}
		gcom.GetChild("item").icon = "ui://Lib/" + info.icon;

		// A host of 0 means unequipped; any other value is looked up as a hero id to get the name.
		if (equipsave.host != 0)
		{
			gcom.GetChild("whoEquip").asTextField.text = GameManager.GetInstance().localdata.GetHeroInfo(equipsave.host).name + "正在装备";
		}
		else
		{
			gcom.GetChild("whoEquip").asTextField.text = "未装备";
		}
	}

	public override void Show(bool b)
	{
		if (gcom == null || transform == null)
		{
			GComponent sysCom = UIPackage.CreateObject("equip", "EquipDetailPanel").asCom;
			GRoot.inst.AddChild(sysCom);
			Init(sysCom);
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
