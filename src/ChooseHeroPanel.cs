using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// Picks one of the player's heroes, for a team slot or for a training slot.
/// </summary>
public class ChooseHeroPanel : GPanelBase
{
	private static ChooseHeroPanel _instance;
	public List<ChooseHeroBtn> btnlist = new List<ChooseHeroBtn>();

	public static ChooseHeroPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ChooseHeroPanel();
		}
		return _instance;
	}

	public void ChooseHero(int btnIndex, bool b, int heroid)
	{
		throw new NotImplementedException("issue 6");
	}

	public void ClickHero(HeroSave herosave)
	{
		throw new NotImplementedException("issue 6");
	}

	public void RefreshByTeam(int posid, int heroid)
	{
		throw new NotImplementedException("issue 6");
	}
}
