using System;
using System.Collections;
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
	/// <summary>Run when the "open" transition has ended (the next frame when the view has none).</summary>
	public Action openAct;
	/// <summary>Run when the "close" transition has ended and the view is hidden (the next frame
	/// when it has none), so a subclass may still set it after base.Show(false).</summary>
	public Action closeAct;

	// Counts shows, hides and disposals: a pending open or close end runs only if nothing came after it.
	int showCount;
	bool closing;

	public virtual void Init(GComponent c)
	{
		gcom = c;
		transform = c.displayObject.gameObject.transform;
	}

	public virtual void Show(bool b)
	{
		if (gcom == null || gcom.isDisposed)
			return;
		int count = ++showCount;
		Transition open = gcom.GetTransition("open");
		Transition close = gcom.GetTransition("close");
		if (b)
		{
			closing = false;
			if (close != null)
				close.Stop();
			gcom.visible = true;
			AfterTransition(open, count, () =>
			{
				if (openAct != null)
					openAct();
			});
		}
		else
		{
			closing = true;
			if (open != null)
				open.Stop();
			AfterTransition(close, count, () =>
			{
				closing = false;
				gcom.visible = false;
				if (closeAct != null)
					closeAct();
			});
		}
	}

	void AfterTransition(Transition t, int count, Action done)
	{
		Action end = () =>
		{
			if (count == showCount && gcom != null && !gcom.isDisposed)
				done();
		};
		if (t != null)
			t.Play(() => end());
		else if (UIManager.GetInstance())
			UIManager.GetInstance().StartCoroutine(NextFrame(end));
		else
			end();
	}

	protected static IEnumerator NextFrame(Action a)
	{
		yield return null;
		a();
	}

	public virtual void Close()
	{
		Show(false);
	}

	/// <summary>Closes, and runs after once the close has ended (at once if nothing is pending).</summary>
	public void Close(Action after)
	{
		Close();
		if (after == null)
			return;
		if (!closing || gcom == null)
		{
			after();
			return;
		}
		Action once = null;
		once = () =>
		{
			closeAct -= once;
			after();
		};
		closeAct += once;
	}

	/// <summary>Destroys the view; safe on a panel never built. Afterwards gcom and transform are null.</summary>
	public virtual void Dispose()
	{
		showCount++;
		closing = false;
		if (gcom != null)
			gcom.Dispose();
		gcom = null;
		transform = null;
	}

	public void SetControllerState(string ctrl, int index)
	{
		Controller c = GetController(ctrl);
		if (c != null)
			c.selectedIndex = index;
	}

	public Controller GetController(string ctrl)
	{
		return gcom == null ? null : gcom.GetController(ctrl);
	}

	public int GetControllerIndex(string ctrl)
	{
		Controller c = GetController(ctrl);
		return c == null ? -1 : c.selectedIndex;
	}

	public string GetControllerNowName(string ctrl)
	{
		Controller c = GetController(ctrl);
		return c == null ? null : c.selectedPage;
	}

	public int GetControllerPageCount(string ctrl)
	{
		Controller c = GetController(ctrl);
		return c == null ? 0 : c.pageCount;
	}
}
