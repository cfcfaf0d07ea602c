using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The equipment bag, by tabs, with the pieces tab.
/// </summary>
public class EquipPanel : GPanelBase
{
	private static EquipPanel _instance;
	public GObject pieceBtn;
	public GList itemlistObj;

	public static EquipPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new EquipPanel();
		}
		return _instance;
	}

	public override void Show(bool b)
	{
		throw new NotImplementedException("issue 7");
	}

	public void pagonclick(int tab)
	{
		throw new NotImplementedException("issue 7");
	}
}

/// <summary>
/// Picks the equipment that one hero wears in one slot.
/// </summary>
public class ChangeEquipPanel : GPanelBase
{
	private static ChangeEquipPanel _instance;
	public List<EquipItem> equipitemlist = new List<EquipItem>();

	public static ChangeEquipPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ChangeEquipPanel();
		}
		return _instance;
	}

	public void open(int heroid, int pos)
	{
		throw new NotImplementedException("issue 7");
	}

	public void changeClick(EquipSave equipsave)
	{
		throw new NotImplementedException("issue 7");
	}
}
