using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The scene's UI root: makes the remote buttons and their focus effects, and refreshes every
/// account header.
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
	}

	public TVBtnG AddTvBtnG(GObject g, bool flag = true)
	{
		throw new NotImplementedException("issue 3");
	}

	public void AddBtnChooseFx(GObject btn, string fxName)
	{
		throw new NotImplementedException("issue 3");
	}

	public void RefershAccount()
	{
		throw new NotImplementedException("issue 3");
	}
}
