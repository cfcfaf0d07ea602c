using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The shape of the guides (Guide02, Guide03; Guide04 and the others are written out the same way):
/// a view of package guide whose controller "c1" has one page per step, the pages being its first
/// children. Pages named "说…" type their "title" with Typer beside the speaker named by "leaderID";
/// other pages put their ContinueBtn over the button they lead to (OnPage). The step a page sets in
/// action runs when the player moves on from it; a step that hides the guide (Wait) leaves it until
/// the screen it opened calls GoOnGuide; one that closes it (Leave, e.g. across a battle's scene)
/// leaves it until GoOnGuide or a Show(true) (CheckGuide's) brings it back at the page it waits on.
/// After the last page the guide closes, guide[0] moves on and GuideOver joins the next stage. The
/// back keys ask to quit.
/// </summary>
public abstract class GuidePages : GPanelBase
{
	public bool guideOver = true;
	/// <summary>One past the page shown.</summary>
	protected int guideIndex;
	/// <summary>The shown page's step, run when the player moves on.</summary>
	protected Action action;
	Typer typer;
	MonoComponent mono;
	List<ControlUITVG> controls = new List<ControlUITVG>();
	/// <summary>The page a guide closed by Leave goes on at (0: none).</summary>
	int leftAt;

	/// <summary>The component in package guide.</summary>
	protected abstract string ViewName { get; }

	/// <summary>Sets up the page just shown (ContinueBtn's place and action).</summary>
	protected abstract void OnPage(string name, GComponent page);

	/// <summary>Runs after the last page, once the guide is closed and guide[0] saved.</summary>
	protected abstract void GuideOver();

	/// <summary>The page the guide goes on at, given the one it waits on (that one, unless it must go elsewhere).</summary>
	protected virtual int ResumePage(int page)
	{
		return page;
	}

	protected string PageName(int page)
	{
		return GetController("c1").GetPageName(page);
	}

	/// <summary>The first page whose name starts so.</summary>
	protected int PageOf(string prefix)
	{
		for (int i = 0; i < GetControllerPageCount("c1"); i++)
			if (PageName(i).StartsWith(prefix))
				return i;
		return guideIndex;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		controls.Clear();
		for (int i = 0; i < GetControllerPageCount("c1"); i++)
		{
			controls.Add(c.displayObject.gameObject.AddComponent<ControlUITVG>());
			GObject continueBtn = c.GetChildAt(i).asCom.GetChild("ContinueBtn");
			c.GetChildAt(i).asCom.MakeFullScreen();
			continueBtn.onClick.Add(ContinueButton);
			List<TVBtnG> list = new List<TVBtnG>();
			list.Add(UIManager.GetInstance().AddTvBtnG(continueBtn));
			controls[i].refreshButtonsTable(list, 1, 1, 1, 0, 0);
		}
		typer = gcom.displayObject.gameObject.AddComponent<Typer>();
		mono = gcom.displayObject.gameObject.AddComponent<MonoComponent>();
		mono.OnUpdate = Update;
	}

	void Update()
	{
		if (ControlUITVG.GetKeyDownForChannel(KeyCode.Escape) || ControlUITVG.GetKeyDownForChannel(KeyCode.Backspace))
		{
			if (NoticePanel.GetInstance().gcom == null || !NoticePanel.GetInstance().gcom.visible)
				MainMenu.GetInstance().Quit(false);
		}
	}

	void ContinueButton()
	{
		if (!typer.finish)
			return;
		if (guideIndex >= controls.Count)
		{
			Show(false);
			GuideOver();
			return;
		}
		UIControlG.GetInstance().closeUI(controls[guideIndex - 1].gameObject);
		SetControllerState("c1", guideIndex);
	}

	void OnChanged()
	{
		if (action != null)
		{
			Action act = action;
			action = null;
			act();
		}
		if (gcom == null || !gcom.visible)
			return;
		if (controls[guideIndex] != UIControlG.NowShowControlUITV)
			UIControlG.GetInstance().addUI(controls[guideIndex].gameObject);
		GComponent page = gcom.GetChildAt(guideIndex).asCom;
		string name = GetControllerNowName("c1");
		if (name.StartsWith("说"))
			Talk(page);
		OnPage(name, page);
		guideIndex++;
	}

	/// <summary>Types the page's words beside its speaker (a still pose of the speaker's skeleton).</summary>
	void Talk(GComponent page)
	{
		typer.SetComponent(page.GetChild("title").asTextField, page.GetChild("ContinueBtn").asCom, true);
		typer.StartType(page.GetChild("title").text, null);
		string speaker = page.GetChild("leaderID").text;
		GameObject go = Instantiate(Resources.Load("hylm/" + speaker)) as GameObject;
		SkeletonAnimation skeleton = go.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
		skeleton.transform.localScale = new Vector3(120, 120, 120);
		if (!speaker.Equals("leader"))
		{
			skeleton.state.SetAnimation(0, "idle", true);
			page.GetController("c2").selectedIndex = 1;
		}
		skeleton.timeScale = 0;
		page.GetChild("leader").asGraph.SetNativeObject(new GoWrapper(skeleton.gameObject));
		Destroy(go);
	}

	/// <summary>Puts the page's ContinueBtn over target.</summary>
	protected static void Point(GComponent page, GObject target)
	{
		page.GetChild("ContinueBtn").position = target.LocalToRoot(Vector2.zero, GRoot.inst);
	}

	/// <summary>Hides the guide until GoOnGuide.</summary>
	protected void Wait()
	{
		gcom.visible = false;
	}

	/// <summary>Closes the guide until GoOnGuide or Show(true) brings it back at the page it waits on.</summary>
	protected void Leave()
	{
		leftAt = guideIndex;
		Dispose();
	}

	/// <summary>Shows the guide again at the page it waits on; does nothing unless it waits.</summary>
	public void GoOnGuide()
	{
		if (gcom == null || transform == null)
		{
			if (leftAt > 0 && !guideOver)
				Show(true);
			return;
		}
		if (gcom.visible)
			return;
		gcom.visible = true;
		GoTo(ResumePage(guideIndex));
	}

	void GoTo(int page)
	{
		guideIndex = page;
		if (GetControllerIndex("c1") == page)
			OnChanged();
		else
			SetControllerState("c1", page);
	}

	public override void Show(bool b)
	{
		if (gcom == null || transform == null)
		{
			if (!b)
				return;
			UIPackage.AddPackage("ui/guide");
			GComponent c = UIPackage.CreateObject("guide", ViewName).asCom;
			GRoot.inst.AddChild(c);
			c.sortingOrder = 450;
			Init(c);
			gcom.fairyBatching = true;
		}
		base.Show(b);
		if (b)
		{
			guideOver = false;
			MainMenu.GetInstance().HideHero(true);
			action = null;
			openAct = null;
			GetController("c1").onChanged.Add(OnChanged);
			if (leftAt > 0)
			{
				// Back after Leave: once open (a frame on, above what opened with it), at the waiting page.
				int page = leftAt;
				leftAt = 0;
				openAct = () => GoTo(ResumePage(page));
			}
			else
				GoTo(0);
		}
		else
		{
			guideOver = true;
			action = null;
			leftAt = 0;
			MainMenu.GetInstance().HideHero(false);
			UIControlG.GetInstance().closeUI(controls[guideIndex - 1].gameObject);
			UIPackage.RemovePackage("ui/guide");
			SaveData save = GameManager.GetInstance().savedata;
			save.account.guide[0]++;
			save.SetGuide(save.account.guide[0], save.account.guide[1], save.account.guide[2], save.account.guide[3]);
			Dispose();
		}
	}
}
