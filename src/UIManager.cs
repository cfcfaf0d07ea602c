using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The scene's UI root: loads the Lib package, puts up the shared focus marker, starts the panel
/// stack with an empty grid at its bottom, makes the remote buttons and their focus effects, and
/// refreshes every account header.
/// </summary>
public class UIManager : MonoBehaviour
{
	private static UIManager _instance;
	public List<AccountUI> accountlist = new List<AccountUI>();

	public static UIManager GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
		UIPackage.AddPackage("ui/Lib");
		if (GRoot.inst.GetChild("choose") == null)
		{
			GObject choose = UIPackage.CreateObject("Lib", "choose") ?? new GComponent();
			choose.name = "choose";
			choose.touchable = false;
			choose.visible = false;
			choose.sortingOrder = 10000;
			GRoot.inst.AddChild(choose);
		}
		UIControlG.GetInstance().Init(transform);

		// The bottom of the stack: the first panel opens over it and closes back to it.
		GameObject rootObj = new GameObject("RootControlUITVG");
		rootObj.transform.SetParent(transform, false);
		ControlUITVG root = rootObj.AddComponent<ControlUITVG>();
		UIControlG.controlList.Clear();
		UIControlG.controlList.Add(root);
		UIControlG.NowShowControlUITV = root;
		UIControlG.CanResponseKeyControlUITV = true;

		GRoot.isFocused = IsFocused;
	}

	/// <summary>The focused remote button: that of the top grid, unless it takes no keys.</summary>
	static bool IsFocused(GObject g)
	{
		ControlUITVG top = UIControlG.NowShowControlUITV;
		return top != null && !top.StopReceivingTouch && top.nowBtn != null && top.nowBtn.gobj == g;
	}

	/// <summary>The remote button of g (one per object; a second call returns the same one).</summary>
	public TVBtnG AddTvBtnG(GObject g, bool flag = true)
	{
		GameObject go = g.displayObject.gameObject;
		TVBtnG btn = go.GetComponent<TVBtnG>();
		if (btn == null)
			btn = go.AddComponent<TVBtnG>();
		btn.gobj = g;
		return btn;
	}

	/// <summary>Puts the focus effect hylm/fx/choose/fxName on the button, into its "fx" graph when it has one.</summary>
	public void AddBtnChooseFx(GObject btn, string fxName)
	{
		UnityEngine.Object res = Resources.Load("hylm/fx/choose/" + fxName);
		if (res == null)
			return;
		GameObject fx = Instantiate(res) as GameObject;
		GObject holder = btn.asCom != null ? btn.asCom.GetChild("fx") : null;
		if (holder != null && holder.asGraph != null)
			holder.asGraph.SetNativeObject(new GoWrapper(fx));
		else
			fx.transform.SetParent(btn.displayObject.gameObject.transform, false);
	}

	/// <summary>Refreshes every account header whose panel is still built, and forgets the others.</summary>
	public void RefershAccount()
	{
		accountlist.RemoveAll(a => a == null || a.gcom == null || a.gcom.isDisposed || a.transform == null);
		foreach (AccountUI a in accountlist.ToArray())
			a.Refresh();
	}
}
