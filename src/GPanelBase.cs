using System;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Root of the project's panels. A plain object (made with new and compared to null), holding the
/// transform of its view and giving subclasses Unity's Instantiate and Destroy.
/// </summary>
public class PanelBase
{
	public Transform transform;

	protected static UnityEngine.Object Instantiate(UnityEngine.Object original)
	{
		return UnityEngine.Object.Instantiate(original);
	}

	protected static void Destroy(UnityEngine.Object obj)
	{
		UnityEngine.Object.Destroy(obj);
	}
}

/// <summary>
/// A panel over one FairyGUI component: built lazily in Show(true), shown and hidden with its
/// open and close actions, and read through its controllers.
/// </summary>
public class GPanelBase : PanelBase
{
	public GComponent gcom;
	public Action openAct;
	public Action closeAct;

	public virtual void Init(GComponent c)
	{
		throw new NotImplementedException("issue 3");
	}

	public virtual void Show(bool b)
	{
		throw new NotImplementedException("issue 3");
	}

	public virtual void Close()
	{
		throw new NotImplementedException("issue 3");
	}

	public void Close(Action after)
	{
		throw new NotImplementedException("issue 3");
	}

	public virtual void Dispose()
	{
		throw new NotImplementedException("issue 3");
	}

	public void SetControllerState(string ctrl, int index)
	{
		throw new NotImplementedException("issue 3");
	}

	public Controller GetController(string ctrl)
	{
		throw new NotImplementedException("issue 3");
	}

	public int GetControllerIndex(string ctrl)
	{
		throw new NotImplementedException("issue 3");
	}

	public string GetControllerNowName(string ctrl)
	{
		throw new NotImplementedException("issue 3");
	}

	public int GetControllerPageCount(string ctrl)
	{
		throw new NotImplementedException("issue 3");
	}
}
