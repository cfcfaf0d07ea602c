/*
 * Pops up a four-way direction chooser around one hero's portrait. Refresh stores one callback per
 * direction, shows the panel and draws the hero from its save. The on-screen arrows and the remote
 * directions share one handler per direction: if that direction's callback is set, the handler
 * hides the panel and then runs the callback. Hiding removes the dirchoose package and disposes
 * the panel.
 */
using System.Collections.Generic;
using FairyGUI;

public class DirChoosePanel : GPanelBase
{
	private System.Action upAct;
	private System.Action downAct;
	private System.Action leftAct;
	private System.Action rightAct;


	static DirChoosePanel _instance;
	/// <summary>
	/// This is created once with the singleton and initialised again on the new icon child at each
	/// rebuild.
	/// </summary>
	ChooseHeroBtn herobtn = new ChooseHeroBtn();
	public static DirChoosePanel GetInstance()
	{
		if (null == _instance)
		{
			_instance = new DirChoosePanel();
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

		GObject target = c.GetChild("icon");
		herobtn.Init(target.asCom);



		control.upAction = UpBtn ;
		control.downAction = DownBtn;
		control.leftAction = LeftBtn;
		control.rightAction = RightBtn;

		GComponent upbtn = c.GetChild ("Up").asCom;
		// Each arrow's c1 picks its look: up 0, down 1, left 2, right 3.
		upbtn.GetController ("c1").SetSelectedIndex (0);
		upbtn.onClick.Add (UpBtn);

		GComponent downbtn = c.GetChild ("Down").asCom;
		c.GetChild ("Down").asCom.GetController ("c1").SetSelectedIndex (1);
		downbtn.onClick.Add (DownBtn);

		GComponent leftbtn = c.GetChild ("Left").asCom;
		c.GetChild ("Left").asCom.GetController ("c1").SetSelectedIndex (2);
		leftbtn.onClick.Add (LeftBtn);

		GComponent rightbtn = c.GetChild ("Right").asCom;
		c.GetChild ("Right").asCom.GetController ("c1").SetSelectedIndex (3);
		rightbtn.onClick.Add (RightBtn);
		List<TVBtnG> tvbtnlist = new List<TVBtnG> ();
		control.refreshButtonsTable(tvbtnlist,tvbtnlist.Count,0,0,0,0);


	}

	private void UpBtn ()
	{
		// With a null callback the arrow does nothing and the panel stays open.
		if(null != upAct)
		{
			this.Show(false);
			upAct ();

		}
	}
	private void DownBtn ()
	{
		if(null != downAct)
		{
			this.Show(false);
			downAct ();

		}
	}
	private void LeftBtn ()
	{
		if(null != leftAct)
		{
			this.Show(false);
			leftAct ();

		}
	}
	private void RightBtn ()
	{
		if(null != rightAct)
		{
			this.Show(false);
			rightAct ();

		}
	}

	public void Refresh(System.Action up,System.Action down,System.Action left,System.Action right,int heroid)
	{
		upAct = up;
		downAct = down;
		leftAct = left;
		rightAct = right;

		this.Show(true);
		// c1 moves to state 1 when either side callback is given; otherwise Refresh does not set
		// it.
		if(null != left || null != right)
		{
			SetControllerState("c1", 1);
		}

		herobtn.Refresh(GameManager.GetInstance ().savedata.GetHeroSave (heroid),ChooseHeroType.DIRCHOOSE);


	}

	public override void Show(bool b)
	{
		if (null == gcom || null == transform )
		{
			UIPackage.AddPackage("ui/dirchoose");
			GComponent sysCom = UIPackage.CreateObject("dirchoose", "DirChoosePanel").asCom;
			GRoot.inst.AddChild(sysCom);
			Init(sysCom);

			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
		}
		base.Show(b);
		if (b)
		{
			UIControlG.GetInstance ().addUI (transform.gameObject);

		}
		else
		{
			UIControlG.GetInstance ().closeUI (transform.gameObject);
			UIPackage.RemovePackage("ui/dirchoose");
			Dispose ();
		}

	}

	/// <summary>
	/// Same teardown as Show(false), but without the UIControlG.closeUI call.
	/// </summary>
	public void DisposeByOtherPanel()
	{
		UIPackage.RemovePackage("ui/dirchoose");
		Dispose ();
	}

}
