using System;
using FairyGUI;

/// <summary>
/// Plays the box opening before a bought hero is shown.
/// </summary>
public class SendBoxPanel : GPanelBase
{
	private static SendBoxPanel _instance;

	public static SendBoxPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new SendBoxPanel();
		}
		return _instance;
	}

	/// <summary>
	/// Opens the box (the view's "open" transition), closes, then runs onDone. The remote does
	/// nothing meanwhile.
	/// </summary>
	public void ShowHeroSendBox(Action onDone)
	{
		if (gcom == null || transform == null)
		{
			UIPackage.AddPackage("ui/send");
			GComponent ui = UIPackage.CreateObject("send", "SendBoxPanel").asCom;
			GRoot.inst.AddChild(ui);
			Init(ui);
			ui.displayObject.gameObject.AddComponent<ControlUITVG>();
			gcom.MakeFullScreen();
		}
		openAct = () =>
		{
			Show(false);
			if (onDone != null)
			{
				onDone();
			}
		};
		Show(true);
		UIControlG.GetInstance().addUI(transform.gameObject);
	}

	public override void Show(bool b)
	{
		base.Show(b);
		if (!b && transform != null)
		{
			UIControlG.GetInstance().closeUI(transform.gameObject);
			UIPackage.RemovePackage("ui/send");
			Dispose();
		}
	}
}
