/*
 * A slot that shows either an equipment save or a stack of equipment pieces, with itemtype
 * recording which Refresh ran last. Controller c2 picks the equip layout (0) or the piece layout
 * (1), and c3 picks the quality frame, using 3 for an empty slot. Remote choosing and clicking
 * only forward to the onchoose and onclick actions when they are set.
 */
using FairyGUI;

public class EquipItem : GPanelBase
{
	public int Index;
	public TVBtnG tvbtnG;
	public EquipSave equipsave;
	public EquipPieceSave piecesave;
	public ItemType itemtype;
	public System.Action onchoose;
	public System.Action onclick;

	public  GObject title;
	public  GObject des;
	public GObject counttext;
	public GObject ownertext;


	public enum ItemType
	{
		equip,
		piece
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		tvbtnG = UIManager.GetInstance().AddTvBtnG(gcom);
		gcom.onClick.Add(onClick);
		tvbtnG.tvonchoose = onChoose;

		title = c.GetChild("title");
		des = c.GetChild("des");
		ownertext = c.GetChild("owner");
		counttext = c.GetChild("count");





	}

	/// <summary>
	/// With simple set, the slot shows only frame and icon (c1 0), or the star step in c1 state 3
	/// when star is set and a save exists. The full layout (c1 1) also fills owner, step, name and
	/// bonus. A null save empties the slot: frame 3, no icon, and the texts left untouched.
	/// </summary>
	public void Refresh(EquipSave _equipsave,bool simple = false,bool star = false)
	{
		equipsave = _equipsave;
		itemtype = ItemType.equip;



		SetControllerState("c2", 0);


		EquipInfo info;
		if (equipsave!=null) {
			 info = equipsave.GetInfo ();
		}else{
			info = null;
		}
		if (info == null)
		{
			SetControllerState("c3", 3);

		}
		else
		{
			// The quality frame runs S 0, A 1, B 2, and any other quality leaves c3 unchanged.
			switch (info.quality)
			{
			case Quality.B:
				SetControllerState("c3", 2);
				break;
			case Quality.A:
				SetControllerState("c3", 1);
				break;
			case Quality.S:
				SetControllerState("c3", 0);
				break;
			default:
				break;
			}
		}

		if (simple)
		{
			SetControllerState("c1", 0);
			if (equipsave!=null) {
				if (star) {
					SetControllerState("c1", 3);
					gcom.GetChild("myStar").text = "<img src='ui://Lib/UI_SL_xx2' width='20' height='20' />" + equipsave.step;	
				}
			}

		}
		else
		{
			SetControllerState("c1", 1);

			if (equipsave!=null) {
			
				if (equipsave.host > 0){
					ownertext.text = GameManager.GetInstance().localdata.GetHeroInfo (equipsave.host).name ;
				}
				else{
					ownertext.text = string.Empty;
				}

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


				title.text = info.name;
				EquipAddition temp = equipsave.GetAddition();
				if (temp.type == AdditionType.Att)
				{
					des.text = "攻击+" + temp.value;
				}
				else if (temp.type == AdditionType.Def)
				{
					des.text = "防御+" + temp.value;
				}
				else if (temp.type == AdditionType.Life)
				{
					des.text = "生命+" + temp.value;
				}
				else if (temp.type == AdditionType.Speed)
				{
					des.text = "速度+" + temp.value;
				}

			}
		}

		if (equipsave != null)
		{
			gcom.icon = "ui://Lib/" + info.icon;
		}
		else
		{
			gcom.icon = string.Empty;
		}

	}

	public void Refresh(EquipPieceSave _piecesave)
	{
		piecesave = _piecesave;
		itemtype = ItemType.piece;

		SetControllerState("c1", 1);
		SetControllerState("c2", 1);
		EquipInfo info = piecesave.GetInfo();

		title.text = info.name + "碎片";
		// Shows owned pieces over needed pieces, so 3 of 10 prints 3/10.
		counttext.text =  piecesave.count + "/" + info.needpiece;

		gcom.icon = "ui://Lib/" + info.icon;
		switch (info.quality)
		{
		case Quality.B:
			SetControllerState("c3", 2);
			break;
		case Quality.A:
			SetControllerState("c3", 1);
			break;
		case Quality.S:
			SetControllerState("c3", 0);
			break;
		default:
			break;
		}
	}


	void onChoose(){
		if (null != onchoose) {
			onchoose ();
		}

	}
	/// <summary>
	/// This is virtual so a subclass can replace it; the base version only calls onclick when it is
	/// set.
	/// </summary>
	public virtual void onClick(){
		if (null != onclick) {
			onclick ();
		}

	}




}
