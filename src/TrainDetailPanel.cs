/*
 * Shows one training slot in progress: a hero and a monster play a looping Spine fight while a
 * timer counts toward the slot's end time. Refresh loads the save data, computes the end time,
 * builds the panel and spawns both skeletons, and then FixedUpdate, driven by a MonoComponent,
 * updates the timer, the quick-finish price and the finished state. Finishing early (FinshBtn)
 * grants the level reached so far. Quick finish (QuickBtnAction) pays for and grants the target
 * level. Both mark the slot over, hide the panel and refresh TrainPanel. The fight loop is a chain
 * of Spine Complete callbacks and delayed coroutines that stops once isOver is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Spine;
using UnityEngine;

public class TrainDetailPanel : GPanelBase
{
	private MonoComponent mono;

	private TrainSave trainsave;

	/// <summary>
	/// End of training: the save's start time plus trainneedtime minutes.
	/// </summary>
	private DateTime targettraintime;

	private HeroSave herosave;

	private MonsterInfo monsterinfo;

	private SkeletonAnimation heroAnimation;

	private SkeletonAnimation monsterAnimation;

	/// <summary>
	/// Total training duration in minutes, from the hero's level at refresh time to the target
	/// level.
	/// </summary>
	private float trainneedtime;

	private GObject expupObj;

	/// <summary>
	/// Set when time runs out or a finish action runs; checked by the fight callbacks and by
	/// waitAct to stop the loop.
	/// </summary>
	private bool isOver;

	/// <summary>
	/// Ensures the fight callbacks are subscribed once per Refresh instead of on every tick.
	/// </summary>
	private bool hasbeginfight;

	private ControlUITVG control;

	private static TrainDetailPanel _instance;

	public GObject quickbtn;

	public TrainDetailPanel()
	{
	}

	public static TrainDetailPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new TrainDetailPanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		GObject closeBtn = c.GetChild("CloseBtn");
		closeBtn.onClick.Add(new EventCallback0(Close));
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);
		quickbtn = c.GetChild("QuickBtn");
		quickbtn.onClick.Add(new EventCallback0(QuickBtn));
		GObject stopBtn = c.GetChild("StopBtn");
		stopBtn.onClick.Add(new EventCallback0(FinshBtn));
		GObject finishBtn = c.GetChild("FinishBtn");
		finishBtn.onClick.Add(new EventCallback0(FinshBtn));
		expupObj = c.GetChild("expup");
		expupObj.visible = false;
		List<TVBtnG> list = new List<TVBtnG>();
		list.Add(UIManager.GetInstance().AddTvBtnG(quickbtn));
		list.Add(UIManager.GetInstance().AddTvBtnG(stopBtn));
		// Only the quick and stop buttons enter the navigation table, as one row of two columns.
		// FixedUpdate swaps in the finish button once training ends.
		control.refreshButtonsTable(list, list.Count, 2, list.Count / 2, 0, 0);
		mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
		// FixedUpdate is driven by the MonoComponent, so it ticks only while this panel's
		// GameObject exists.
		mono.OnFixedUpdate = FixedUpdate;
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("hylm/scene/train")) as GameObject;
		GoWrapper goWrapper = new GoWrapper(gameObject);
		gcom.GetChild("back").asGraph.SetNativeObject(goWrapper);
	}

	private void FixedUpdate()
	{
		// Only a slot holding a hero (heroid above 0) is updated. The reached level is computed
		// from elapsed minutes, i.e. total minus remaining.
		if (trainsave.heroid > 0)
		{
            TimeSpan timeSpan = targettraintime - DateTime.Now;

			int lv = GameManager.GetInstance().localdata.GetHeroLvByTime(herosave.lv, trainsave.targetlv, (float)(trainneedtime - timeSpan.TotalMinutes));

			// Once remaining time hits zero, the controller index acts as a one-shot guard, so the
			// finished view, the dead animation and the button swap happen only on the first tick.
			if (timeSpan.TotalSeconds <= 0.0)
			{
				isOver = true;
				if (GetControllerIndex("c1") != 1)
				{
                    SetControllerState("c1", 1);
					playover();
					// Navigation is switched to the finish button only after Guide04 reports its
					// guide over.
					if (Guide04.GetInstance().guideOver)
					{
						control.buttons[0] = UIManager.GetInstance().AddTvBtnG(gcom.GetChild("FinishBtn"));
						control.buttons[1] = null;
						control.refresh();
						control.ChangeChooseBtn(1);
						
					}

					var timeSlider = gcom.GetChild ("timeSlider").asProgress;
					timeSlider.value = 100;
					timeSlider.GetChild ("titleShow").text = string.Empty;
				}
			}
			else
			{
				// The first tick with time remaining starts the fight loop.
				if (!hasbeginfight){
					beginFight();
				}
                SetControllerState("c1", 0);
                // The quick-finish price is recomputed each tick from the level already reached,
                // so it follows elapsed time.
                quickbtn.text = GameManager.GetInstance().localdata.GetTrainPrice(lv, trainsave.targetlv) + string.Empty;

                var timeSlider = gcom.GetChild ("timeSlider").asProgress;
                // Percentage of elapsed seconds. Example: 30 minutes total with 600 s left gives
                // (1800 − 600) / 1800 × 100 ≈ 66.7.
                timeSlider.value = (float)((double)trainneedtime * 60 - timeSpan.TotalSeconds) / (trainneedtime * 60) * 100;

                // Formats as hh:mm:ss inside colour markup. Hours come from TotalHours, so they
                // can exceed 24. Example: 1 h 5 min 3 s reads "01:05:03".
                timeSlider.GetChild ("titleShow").text = "[color=#FFFAAD,#E86300]" + ( timeSpan.TotalHours >= 10 ? string.Empty + (int)timeSpan.TotalHours : "0" + (int)timeSpan.TotalHours )
                    + ":" + ( timeSpan.Minutes >= 10 ? string.Empty + timeSpan.Minutes : "0" + timeSpan.Minutes )
                    + ":" + ( timeSpan.Seconds >= 10 ? string.Empty + timeSpan.Seconds : "0" + timeSpan.Seconds ) + "[/color]";
			}
		}
	}

	private void FinshBtn()
	{
		// Stop and Finish both end here. The hero keeps only the level reached by elapsed time, or
		// gets a notice if no level was gained; the slot is then marked over and its TrainPanel
		// row refreshed.
		if (trainsave.heroid != 0)
		{
			isOver = true;
			Show(false);
			TimeSpan timeSpan = targettraintime - DateTime.Now;
			int lv = herosave.lv;
			lv = GameManager.GetInstance().localdata.GetHeroLvByTime(herosave.lv, trainsave.targetlv, (float)(trainneedtime - timeSpan.TotalMinutes));
			if (lv > herosave.lv)
			{
				// oldLv is read before UpToLvHeroSave so TrainHeroPanel can show the level change.
				int oldLv = herosave.lv;
				HeroSave heroSave = GameManager.GetInstance().savedata.UpToLvHeroSave(trainsave.heroid, lv);
				TrainHeroPanel.GetInstance().Refresh(heroSave, oldLv);
			}else {
				NoticePanel.GetInstance().Refresh("训练结束", false);
			}
			GameManager.GetInstance().savedata.SetTrainOver(trainsave.id);
			TrainPanel.GetInstance().Refresh(trainsave.id);
		}
	}

	private void QuickBtn()
	{
        QuickBtnAction();
	}

    /// <summary>
    /// 立即完成
    /// </summary>
    /// <param name="isGuide">是否是引导</param>
	public void QuickBtnAction(bool isGuide = false)
	{
		TimeSpan timeSpan = targettraintime - System.DateTime.Now;
		int lv = GameManager.GetInstance().localdata.GetHeroLvByTime(herosave.lv, trainsave.targetlv, (float)(trainneedtime - timeSpan.TotalMinutes));
		int trainPrice = GameManager.GetInstance().localdata.GetTrainPrice(lv, trainsave.targetlv);
		if (isGuide || GameManager.GetInstance().IsMoneyEnough(2, trainPrice, true))
		{
			isOver = true;
            int oldLv = herosave.lv;
			// The save is upgraded and the slot marked over before Show(false) disposes this panel
			// and the other panels refresh from that data.
			HeroSave heroSave = GameManager.GetInstance().savedata.UpToLvHeroSave(trainsave.heroid, trainsave.targetlv);
			GameManager.GetInstance().savedata.SetTrainOver(trainsave.id);
			Show(false);
            TrainHeroPanel.GetInstance().Refresh(heroSave, oldLv);
			TrainPanel.GetInstance().Refresh(trainsave.id);
		}
	}

    /// <summary>
    /// 测试快速完成
    /// </summary>
    public void CeshiQuickComplete(TrainSave save)
    {
        trainsave = save;
        herosave = GameManager.GetInstance().savedata.GetHeroSave(trainsave.heroid);
        int oldLv = herosave.lv;
        HeroSave heroSave = GameManager.GetInstance().savedata.UpToLvHeroSave(trainsave.heroid, trainsave.targetlv);
        GameManager.GetInstance().savedata.SetTrainOver(trainsave.id);
    }

    private void GoOnGuide(){
		Guide04.GetInstance().GoOnGuide();
	}

	/// <summary>
	/// Must run before the panel is shown: FixedUpdate and both finish paths read trainsave,
	/// herosave and the times set here.
	/// </summary>
	public void Refresh(TrainSave save)
	{
		trainsave = save;
		herosave = GameManager.GetInstance().savedata.GetHeroSave(trainsave.heroid);
		trainneedtime = GameManager.GetInstance().localdata.GetHeroUpdateTime(herosave.lv, trainsave.targetlv);
		// traintime is a string parsed with DateTime.Parse, so its format must suit the current
		// culture.
		targettraintime = DateTime.Parse(trainsave.traintime).AddMinutes(trainneedtime);
		monsterinfo = GameManager.GetInstance().localdata.GetMonsterInfo(trainsave.monsterid);
		Show(true);
		if (Guide04.GetInstance().transform!=null && !Guide04.GetInstance().guideOver){
			GoOnGuide();
		}
		// Reset after Show so a reused instance starts a fresh fight and timer.
		isOver = false;
		hasbeginfight = false;
        
		
        
        
		GameObject heroObj = UnityEngine.Object.Instantiate(Resources.Load("hylm/hero0" + trainsave.heroid.ToString() )) as GameObject;
		heroAnimation = heroObj.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
		// The skeleton is scaled up to UI units. The monster below uses a negative x scale so it
		// faces the hero.
		heroAnimation.transform.localScale = new Vector3(100f, 100f, 100f);
		heroAnimation.state.SetAnimation(0, "idle", true);
        
		GoWrapper heroWrapper = new GoWrapper(heroAnimation.gameObject);
		gcom.GetChild("icon").asGraph.SetNativeObject(heroWrapper);
		UnityEngine.Object.Destroy(heroObj);
        
        
		GameObject monsterObj = UnityEngine.Object.Instantiate(Resources.Load("hylm/monster0" + trainsave.monsterid.ToString())) as GameObject;
		monsterAnimation = monsterObj.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
		// The "hp" child is moved under the monster skeleton so it follows the skeleton's scale
		// and position.
		monsterObj.transform.FindChild("hp").parent = monsterAnimation.transform;
		monsterAnimation.transform.localScale = new Vector3(-100f, 100f, 100f);
		monsterAnimation.state.SetAnimation(0, "idle", true);
		GoWrapper monsterWrapper = new GoWrapper(monsterAnimation.gameObject);
		gcom.GetChild("monstericon").asGraph.SetNativeObject(monsterWrapper);
        
		UnityEngine.Object.Destroy(monsterObj);
        
		HeroInfo heroInfo = GameManager.GetInstance().localdata.GetHeroInfo(save.heroid);
		gcom.GetChild("monsterLv").text = "Lv "+ trainsave.targetlv;
        
		if (gcom.GetChild("n32") != null)
		{
			gcom.GetChild("n32").displayObject.gameObject.transform.position = monsterAnimation.transform.FindChild("hp").position;
		}
		// Called once directly so the timer, price and state are correct before the first physics
		// tick.
		FixedUpdate();
        
	}

    /// <summary>
    /// 经验上升
    /// </summary>
	private void playexpup()
	{
		expupObj.visible = true;
		// Stopping first restarts the transition when hits land in quick succession; the effect
		// hides itself when the transition ends.
		expupObj.asCom.GetTransition("t0").Stop();
        expupObj.asCom.GetTransition("t0").Play(delegate{
            expupObj.visible = false;
        });
	}

    /// <summary>
    /// 开始战斗
    /// </summary>
    private void beginFight(){
        // Needs both skeletons; otherwise nothing is subscribed and the next FixedUpdate tries
        // again.
        if (heroAnimation != null && monsterAnimation != null){
            hasbeginfight = true;
            heroAnimation.state.Event += new Spine.AnimationState.EventDelegate(heroHandleEvent);
            monsterAnimation.state.Event += new Spine.AnimationState.EventDelegate(monsterHandleEvent);
                    // When the hero finishes an attack, it idles, shows the exp effect and, after
                    // 1 s, the monster attacks back, unless training is over.
                    heroAnimation.state.Complete += (Spine.AnimationState state, int trackIndex, int loopCount) =>
					{
						// Compares the state's string form with animation names to see which
						// animation finished.
						if (state.ToString() == "attack2" || state.ToString() == "attack1")
						{
							doaction(0, "idle");
							playexpup();
							if (isOver)
							{
								playover();
								return;
							}
                    

							mono.StartCoroutine(waitAct(1f, delegate
							{
								doaction(1, "attack1");
							}));
						}
						else if (state.ToString() == "hurt")
						{
							doaction(0, "idle");
						}
					};
                    monsterAnimation.state.Complete += (Spine.AnimationState state, int trackIndex, int loopCount) =>
					{
						if (state.ToString() == "attack1")
						{
							doaction(1, "idle");
							playexpup();
							if (isOver)
							{
								playover();
								return;
							}
							// After the monster's attack, the hero attacks again 3 s later.
							// attackindex cycles 2, 1, 2, …, so after the opening attack2 the hero
							// plays attack2, attack1, attack2 and so on.
							mono.StartCoroutine(waitAct(3f, delegate
							{
								attackindex++;
								if (attackindex > 2)
								{
									attackindex = 1;
								}
								doaction(0, "attack" + attackindex);
							}));
						}
						else if (state.ToString() == "hurt")
						{
							doaction(1, "idle");
						}
					};
					doaction(0, "attack2");
        }
    }
        
    private int attackindex = 1;

    private IEnumerator waitAct(float time, Action act)
	{
		// The delay is measured with WaitForSeconds, so it follows Unity's scaled time.
		yield return new WaitForSeconds(time);

		// isOver is checked again after the delay because training may have ended while waiting;
		// the fight then ends on the dead animation instead of a new attack.
		if (isOver)
		{
			playover();
			yield break;
		}
		if (act != null)
		{
			act();
		}
	}

	private void doaction(int who, string actname)
	{
		// who 0 is the hero and any other value the monster. The action plays once on track 0,
		// then looping idle is queued after the action's duration, so actname must exist in the
		// skeleton data.
		SkeletonAnimation skeletonAnimation = (who == 0) ? heroAnimation : monsterAnimation;
		if (skeletonAnimation != null)
		{
			skeletonAnimation.state.SetAnimation(0, actname, false);
			skeletonAnimation.state.AddAnimation(0, "idle", true, skeletonAnimation.skeleton.data.FindAnimation(actname).duration);
		}
	}

    /// <summary>
    /// 结束 显示死亡动画
    /// </summary>
	private void playover()
	{
		// Skips when the monster is already dead. Advancing 0.2 s and then setting TimeScale to 0
		// freezes the monster on that frame of its death.
		if (monsterAnimation != null && monsterAnimation.state.ToString() != "dead")
		{
			heroAnimation.state.SetAnimation(0, "idle", true);

			monsterAnimation.state.SetAnimation(0, "dead", false);
			monsterAnimation.Update(0.2f);
			monsterAnimation.state.TimeScale = 0f;
		}
	}

	private void heroHandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Any of these attack event names on the hero's track makes the monster play its hurt
		// animation.
		switch (e.Data.name)
		{
			case "attack1":
			case "attack1#":
			case "attack2":
			case "attack2#":
			case "attack3":
			case "attack3#":
			case "attack1_1":
			case "attack2_1":
			case "attack1_2":
			case "attack2_2":
			case "attack1_3":
			case "attack2_3":
				doaction(1, "hurt");
				break;
		}
	}

	private void monsterHandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// The same event names on the monster's track make the hero play its hurt animation.
		switch (e.Data.name)
		{
			case "attack1":
			case "attack1#":
			case "attack2":
			case "attack2#":
			case "attack3":
			case "attack3#":
			case "attack1_1":
			case "attack2_1":
			case "attack1_2":
			case "attack2_2":
			case "attack1_3":
			case "attack2_3":
				doaction(0, "hurt");
				break;
		}
	}
	public override void Show(bool b)
	{
        if (gcom == null || transform == null)
        {
            // Creates the panel from the "train" package without adding that package here;
            // TrainPanel.Show adds it and removes it on hide.
            GComponent panel = UIPackage.CreateObject("train", "TrainDetailPanel").asCom;
            GRoot.inst.AddChild(panel);
            Init(panel);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            // Disposing on hide means each Refresh rebuilds the panel and attaches a new
            // MonoComponent.
            Dispose();
        }
    }
}
