using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The remote-control focus grid of one panel: its buttons by column and row, the focused one,
/// the back button, and where the focus goes past an edge.
/// </summary>
public class ControlUITVG : MonoBehaviour
{
	public static bool iscyber;

	public TVBtnG backBtn;
	public TVBtnG nowBtn;
	public List<TVBtnG> buttons = new List<TVBtnG>();
	public bool StopReceivingTouch;
	public bool isGetOldBut = true;
	public bool changtopuitv;
	public ControlUITVG upControl;
	public ControlUITVG downControl;
	public ControlUITVG leftControl;
	public ControlUITVG fromUI;
	public ControlUITVG WhereToMeControlUITVG;
	public Action onAddOtherUI;
	public Action onPanelBack;
	public Action backAction;
	public Action upAction;
	public Action downAction;
	public Action leftAction;
	public Action rightAction;

	public static bool GetKeyDownForChannel(KeyCode key)
	{
		throw new NotImplementedException("issue 3");
	}

	public void refreshButtonsTable(List<TVBtnG> btns, int count, int cols = 1, int rows = 0, int startX = 0, int startY = 0, bool chooseNow = true)
	{
		throw new NotImplementedException("issue 3");
	}

	public void refresh()
	{
		throw new NotImplementedException("issue 3");
	}

	public void ChangeChooseBtn(TVBtnG btn)
	{
		throw new NotImplementedException("issue 3");
	}

	public void ChangeChooseBtn(int btnIndex)
	{
		throw new NotImplementedException("issue 3");
	}

	public void showChooseBtn(bool b)
	{
		throw new NotImplementedException("issue 3");
	}

	public void setOnOpenClickTime(float seconds)
	{
		throw new NotImplementedException("issue 3");
	}

	public void SetLastSelcetUITV(ControlUITVG uitv)
	{
		throw new NotImplementedException("issue 3");
	}

	public ControlUITVG GetLastSelcetUITV()
	{
		throw new NotImplementedException("issue 3");
	}
}
