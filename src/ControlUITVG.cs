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

	// The grid: buttons[y * cols + x]; a button listed more than once spans those cells.
	int count, cols = 1, rows, startX, startY;
	// The focused cell (inside nowBtn when it spans several).
	int curX, curY;
	bool hasCell;
	// Set by refreshButtonsTable without chooseNow: the start button is focused on a later frame.
	bool choosePending;
	float noKeysUntil;
	ControlUITVG lastSelect;
	// The frame (by its unscaled time) in which a grid last acted on a key: one press acts once,
	// even when it brings up another grid in the same frame.
	static float keyFrame = -1;

	static readonly KeyCode[] backKeys = { KeyCode.Escape, KeyCode.Backspace, KeyCode.Menu, KeyCode.JoystickButton1 };

	/// <summary>Every channel takes any of its back keys (Escape, Backspace, Menu, joystick 1) as back.</summary>
	public static bool GetKeyDownForChannel(KeyCode key)
	{
		if (Array.IndexOf(backKeys, key) < 0)
			return Input.GetKeyDown(key);
		foreach (KeyCode k in backKeys)
			if (Input.GetKeyDown(k))
				return true;
		return false;
	}

	bool IsTop { get { return UIControlG.NowShowControlUITV == this; } }

	void Update()
	{
		// Off the top it is only remembered, and shown when the grid is back on top.
		if (choosePending && nowBtn == null && StartButton() != null)
			Select(StartButton());
		if (!IsTop || !UIControlG.CanResponseKeyControlUITV || StopReceivingTouch || Time.time < noKeysUntil)
			return;
		if (keyFrame == Time.realtimeSinceStartup)
			return;
		if (Input.GetKeyDown(UIControlG.DPAD_CENTER) || Input.GetKeyDown(KeyCode.Return))
		{
			keyFrame = Time.realtimeSinceStartup;
			if (nowBtn != null)
				nowBtn.tvOnClick();
		}
		else if (GetKeyDownForChannel(KeyCode.Escape))
		{
			keyFrame = Time.realtimeSinceStartup;
			if (backAction != null)
				backAction();
			else if (backBtn != null)
				BackButton().tvOnClick();
		}
		else if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			keyFrame = Time.realtimeSinceStartup;
			Move(0, -1);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			keyFrame = Time.realtimeSinceStartup;
			Move(0, 1);
		}
		else if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			keyFrame = Time.realtimeSinceStartup;
			Move(-1, 0);
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			keyFrame = Time.realtimeSinceStartup;
			Move(1, 0);
		}
	}

	/// <summary>
	/// Lays btns out row by row, cols to a row (cols 0: all in one row; rows 0: as many as needed),
	/// numbers each button from 1 and focuses the one at (startX, startY): with chooseNow at once,
	/// else on a later frame if nothing is focused by then.
	/// </summary>
	public void refreshButtonsTable(List<TVBtnG> btns, int count, int cols = 1, int rows = 0, int startX = 0, int startY = 0, bool chooseNow = true)
	{
		buttons = btns ?? new List<TVBtnG>();
		this.count = count;
		this.cols = cols;
		this.rows = rows;
		this.startX = startX;
		this.startY = startY;
		Layout();
		if (!InTable(nowBtn))
		{
			nowBtn = null;
			hasCell = false;
		}
		if (chooseNow)
			Select(StartButton());
		choosePending = !chooseNow;
	}

	/// <summary>Lays the buttons out again and focuses the same button (or the one in its cell, or the start one).</summary>
	public void refresh()
	{
		Layout();
		TVBtnG b = nowBtn;
		if (!Choosable(b) || !InTable(b))
			b = hasCell && Choosable(Cell(curX, curY)) ? Cell(curX, curY) : StartButton();
		Select(b);
	}

	public void ChangeChooseBtn(TVBtnG btn)
	{
		if (btn != null)
			Select(btn);
	}

	/// <summary>Focuses buttons[btnIndex - 1].</summary>
	public void ChangeChooseBtn(int btnIndex)
	{
		if (btnIndex >= 1 && btnIndex <= buttons.Count && buttons[btnIndex - 1] != null)
			Select(buttons[btnIndex - 1]);
	}

	/// <summary>Shows the marker on the focused button again (or on the start button), or hides it.</summary>
	public void showChooseBtn(bool b)
	{
		if (b)
		{
			// With nothing focused yet (every button was hidden), the start button takes the focus.
			if (nowBtn == null)
				refresh();
			else if (IsTop)
				nowBtn.Choose(true);
		}
		else
		{
			if (nowBtn != null)
				nowBtn.Choose(false);
			if (IsTop)
				UIControlG.GetInstance().ChooseBtn(null);
		}
	}

	/// <summary>Keys are ignored for the given seconds of game time.</summary>
	public void setOnOpenClickTime(float seconds)
	{
		noKeysUntil = Time.time + seconds;
	}

	public void SetLastSelcetUITV(ControlUITVG uitv)
	{
		lastSelect = uitv;
	}

	public ControlUITVG GetLastSelcetUITV()
	{
		return lastSelect;
	}

	int Count { get { return Math.Min(count, buttons.Count); } }
	int Cols { get { return cols > 0 ? cols : Math.Max(Count, 1); } }
	int Rows { get { return Math.Max(rows, (Count + Cols - 1) / Cols); } }

	void Layout()
	{
		for (int i = Count - 1; i >= 0; i--)
		{
			TVBtnG b = buttons[i];
			if (b == null)
				continue;
			// Walking backwards leaves each button on its first cell.
			b.SetBtnIndex(i % Cols, i / Cols, i + 1);
			b.SetMyControlUITV(this, 0, 0);
		}
	}

	TVBtnG Cell(int x, int y)
	{
		if (x < 0 || y < 0 || x >= Cols || y >= Rows)
			return null;
		int i = y * Cols + x;
		return i < Count ? buttons[i] : null;
	}

	static bool Choosable(TVBtnG b)
	{
		// A button hidden in the view (its object inactive) is passed over like an empty cell.
		return b != null && b.canchoose && b.gameObject.activeInHierarchy;
	}

	bool InTable(TVBtnG b)
	{
		if (b == null)
			return false;
		for (int i = 0; i < Count; i++)
			if (buttons[i] == b)
				return true;
		return false;
	}

	TVBtnG StartButton()
	{
		if (Choosable(Cell(startX, startY)))
			return Cell(startX, startY);
		for (int i = 0; i < Count; i++)
			if (Choosable(buttons[i]))
				return buttons[i];
		// Grids on one object act as one: a grid with nothing to show takes a shown button of the
		// grids beside it (a guide gives each page a grid on its root and pushes them by that root,
		// which finds the first).
		foreach (ControlUITVG other in gameObject.GetComponents<ControlUITVG>())
			if (other != this)
				for (int i = 0; i < other.Count; i++)
					if (Choosable(other.buttons[i]))
						return other.buttons[i];
		return null;
	}

	/// <summary>The back button; a hidden one gives way to a shown one of the grids beside it, as in StartButton.</summary>
	TVBtnG BackButton()
	{
		if (!Choosable(backBtn))
			foreach (ControlUITVG other in gameObject.GetComponents<ControlUITVG>())
				if (Choosable(other.backBtn))
					return other.backBtn;
		return backBtn;
	}

	/// <summary>Makes b the focused button; it is shown as chosen only while this grid is on top.</summary>
	void Select(TVBtnG b)
	{
		choosePending = false;
		if (nowBtn != null && nowBtn != b)
			nowBtn.Choose(false);
		nowBtn = b;
		if (InTable(b) && Cell(curX, curY) != b)
		{
			curX = b.IndexX;
			curY = b.IndexY;
		}
		hasCell |= InTable(b);
		if (!IsTop)
			return;
		if (b != null)
			b.Choose(true);
		else
			UIControlG.GetInstance().ChooseBtn(null);
	}

	/// <summary>
	/// One step by (dx, dy): the appointed button if any, else the next choosable cell that way,
	/// skipping empty cells and the focused button's own cells; wrapping round when the focused
	/// button allows it; past the edge the neighbour grid or the direction's action.
	/// </summary>
	void Move(int dx, int dy)
	{
		TVBtnG cur = Choosable(nowBtn) && InTable(nowBtn) ? nowBtn : null;
		if (cur == null)
		{
			TVBtnG first = StartButton();
			if (first != null)
				Select(first);
			else
				Edge(dx, dy);
			return;
		}
		int appoint = dx < 0 ? cur.AppointLeftBtn : dx > 0 ? cur.AppointRightBtn : dy < 0 ? cur.AppointUpBtn : cur.AppointDownBtn;
		if (appoint >= 1 && appoint <= Count && Choosable(buttons[appoint - 1]))
		{
			Select(buttons[appoint - 1]);
			return;
		}
		int x = curX, y = curY;
		int steps = dx != 0 ? Cols : Rows;
		for (int i = 0; i < steps; i++)
		{
			x += dx;
			y += dy;
			if (x < 0 || y < 0 || x >= Cols || y >= Rows)
			{
				if (!cur.canEndToEnd)
					break;
				x = (x + Cols) % Cols;
				y = (y + Rows) % Rows;
			}
			TVBtnG b = Cell(x, y);
			if (Choosable(b) && b != cur)
			{
				curX = x;
				curY = y;
				Select(b);
				return;
			}
		}
		Edge(dx, dy);
	}

	void Edge(int dx, int dy)
	{
		ControlUITVG next = dx < 0 ? leftControl : dy < 0 ? upControl : dy > 0 ? downControl : null;
		Action act = dx < 0 ? leftAction : dx > 0 ? rightAction : dy < 0 ? upAction : downAction;
		if (next != null)
		{
			if (changtopuitv)
				UIControlG.GetInstance().changeTopUI(next.gameObject);
			else
				UIControlG.GetInstance().changeUIInPanel(next.gameObject);
		}
		else if (act != null)
			act();
	}
}
