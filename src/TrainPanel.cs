/*
 * Lists three training slots and keeps their buttons in step with a TV navigation table. Init
 * wraps the child components "1" to "3" in TrainPosUI with position ids 1 to 3 and reserves three
 * navigation entries. Refresh and RefreshAll write each slot's returned button into the matching
 * entry, so list index and entry index must stay aligned. The class also computes unlock prices
 * and the main menu's red dot from the saved training slots. Hiding removes the "train" package
 * and disposes the panel; disposing refreshes the main menu and account display.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class TrainPanel : GPanelBase
{
	private ControlUITVG control;

	public List<TrainPosUI> posList = new List<TrainPosUI>();

	private static TrainPanel _instance;

	public TrainPanel()
	{
	}

	public static TrainPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new TrainPanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		posList.Clear();
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		GObject closeBtn = c.GetChild("CloseBtn");
		closeBtn.onClick.Add(new EventCallback0(Close));
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);
		for (int i = 0; i < 3; i++)
		{
			TrainPosUI trainPosUI = new TrainPosUI();
			// Slot i is the child named i + 1 and gets posid i + 1, so posList index i holds
			// position i + 1.
			trainPosUI.Init(c.GetChild(i + 1 + string.Empty).asCom);
			trainPosUI.posid = i + 1;
			posList.Add(trainPosUI);
		}

		var btns = new List<TVBtnG> ();
		// Three placeholder entries arranged as one row of three columns, filled later by Refresh
		// and RefreshAll at the same indexes.
		btns.Add (null);
		btns.Add (null);
		btns.Add (null);
		control.refreshButtonsTable (btns, btns.Count, 3, btns.Count / 3, 0, 0);

		// Going back from this panel makes the main menu visible again.
		control.onPanelBack = delegate {
            MainMenu.GetInstance().gcom.visible = true;
		};
	}

	public void Refresh(int id)
	{
		for (int i = 0; i < posList.Count; i++)
		{
			// Only the slot whose posid matches is rebuilt, and its new button replaces the entry
			// at the same index.
			if (posList[i].posid == id)
			{
				control.buttons[i] = posList[i].Refresh();
			}
		}
		control.refresh();
	}

	public void RefreshAll()
	{
		for (int i = 0; i < posList.Count; i++)
		{
			control.buttons[i] = posList[i].Refresh();
		}
		control.refresh();
	}

	public override void Dispose()
	{
		if (MainMenu.GetInstance() != null)
		{
			MainMenu.GetInstance().RefreshHero();
		}
		UIManager.GetInstance().RefershAccount();
		base.Dispose();
	}

	public override void Show(bool b)
	{
        if (gcom == null || transform == null)
        {
            // Adds the "train" package, which TrainDetailPanel also builds from. RefreshAll runs
            // only on this build path.
            UIPackage.AddPackage("ui/train");
            GComponent panel = UIPackage.CreateObject("train", "TrainPanel").asCom;
            GRoot.inst.AddChild(panel);
            Init(panel);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
            RefreshAll();
        }
        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            UIPackage.RemovePackage("ui/train");
            Dispose();
            // On hide, CheckGuide runs only when the first guide entry equals 5.
            if (GameManager.GetInstance().savedata.account.guide[0] == 5)
            {
                GameManager.GetInstance().CheckGuide();
            }
        }
    }

	public int UnlockPrice()
	{
		// Gives 200 when exactly two training saves exist and posList has more than one slot,
		// otherwise 100. Example: 3 slots and 2 saves give 200; 3 saves give 100.
		for (int i = 1; i < posList.Count; i++)
		{
			if (GameManager.GetInstance().savedata.trainsaves.Count == 2)
			{
				return 200;
			}
		}
		return 100;
	}

	public bool UnlockDouble()
	{
		// Gives false when exactly two training saves exist and posList has more than one slot,
		// otherwise true.
		for (int i = 1; i < posList.Count; i++)
		{
			if (GameManager.GetInstance().savedata.trainsaves.Count == 2)
			{
				return false;
			}
		}
		return true;
	}

	private int UnlockNum()
	{
		int num = 0;
		for (int i = 1; i <= 3; i++)
		{
			// Counts positions 1 to 3 whose save exists but holds no hero.
			if (GameManager.GetInstance().savedata.GetTrainSave(i) != null && GameManager.GetInstance().savedata.GetTrainSave(i).heroid == 0)
			{
				num++;
			}
		}
		return num;
	}

	public void RefreshRedPoint()
	{
		// The dot is cleared first and stays off while Guide04's guide is unfinished.
		MainMenu.GetInstance().trainbtn.asCom.GetController("redpoint").selectedIndex = 0;
		if (!Guide04.GetInstance().guideOver)
		{
			return;
		}
		for (int i = 1; i <= 3; i++)
		{
			TrainSave trainSave = GameManager.GetInstance().savedata.GetTrainSave(i);
			if (trainSave != null)
			{
				// An empty slot lights the dot only if some hero can still be trained.
				if (trainSave.heroid == 0 && GameManager.GetInstance().savedata.GetCanTrainHeroNum(true) > 0)
				{
					MainMenu.GetInstance().trainbtn.asCom.GetController("redpoint").selectedIndex = 1;
					break;
				}
				if (trainSave.heroid != 0)
				{
					HeroSave heroSave = GameManager.GetInstance().savedata.GetHeroSave(trainSave.heroid);
					// The end time is computed the same way as in TrainDetailPanel.Refresh; a slot
					// whose time has run out lights the dot, and the first match ends the scan.
					float trainneedtime = GameManager.GetInstance().localdata.GetHeroUpdateTime(heroSave.lv, trainSave.targetlv);
					DateTime dateTime = DateTime.Parse(trainSave.traintime).AddMinutes(trainneedtime);
					TimeSpan timeSpan = dateTime - System.DateTime.Now;
					if (timeSpan.TotalSeconds <= 0.0)
					{
						MainMenu.GetInstance().trainbtn.asCom.GetController("redpoint").selectedIndex = 1;
						break;
					}
				}
			}
		}
	}
}
