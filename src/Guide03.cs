using FairyGUI;

/// <summary>
/// The summon guide (guide[0] == 3, view guide's "guide03"): into the summon screen, a free summon
/// that brings hero 2 (CheckGuide takes her away at this stage, so that she comes new), her
/// new-hero pop-up (whose opening calls GoOnGuide) and her words; then home, where the training
/// guide follows.
/// </summary>
public class Guide03 : GuidePages
{
	private static Guide03 _instance;
	/// <summary>The hero the guided summon brings.</summary>
	const int heroID = 2;

	public static Guide03 GetInstance()
	{
		if (_instance == null)
		{
			_instance = new Guide03();
		}
		return _instance;
	}

	protected override string ViewName { get { return "guide03"; } }

	public override void Show(bool b)
	{
		base.Show(b);
		if (b)
			MainMenu.GetInstance().SetUnlockProcess();
	}

	protected override void OnPage(string name, GComponent page)
	{
		if (name.StartsWith("引导进入召唤"))
		{
			Point(page, MainMenu.GetInstance().pubbtn);
			action = EnterPub;
		}
		else if (name.StartsWith("免费召唤"))
		{
			Point(page, PubPanel.GetInstance().gcom.GetChild("coinBtn"));
			action = Summon;
		}
	}

	void EnterPub()
	{
		PubPanel.GetInstance().Show(true);
	}

	void Summon()
	{
		Wait();
		NewHeroPanel.GetInstance().Refresh(GameManager.GetInstance().savedata.PubHeroByID(heroID));
	}

	/// <summary>Closes the new hero and the summon screen, opens the train button and checks the next stage.</summary>
	protected override void GuideOver()
	{
		if (NewHeroPanel.GetInstance().transform != null)
			NewHeroPanel.GetInstance().Close();
		if (PubPanel.GetInstance().transform != null)
			PubPanel.GetInstance().Show(false);
		MainMenu.GetInstance().SetUnlockProcess();
		GameManager.GetInstance().CheckGuide();
	}
}
