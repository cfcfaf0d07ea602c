/*
 * Shows the detail card for one hero. Refresh fills it from the hero table, the dictionary entry
 * and the save data, and plays the hero's skill sound. The panel is a lazily built singleton:
 * Show(true) creates the component from the dic package on first use, so Refresh needs no setup
 * before it. Hiding starts a coroutine that turns the icon and light off a tenth of a second
 * later, and showing again cancels it.
 */
using System.Collections;
using DG.Tweening;
using FairyGUI;
using UnityEngine;


public class DicDetailPanel : GPanelBase 
{
	MonoComponent mono;
	HeroInfo heroinfo;

	GGraph iconGraph;
	GTextField nameText;
	GTextField titletext;
	GTextField attackType;
	GTextField damageType;
	GTextField story1;
	GTextField story2;
	GTextField story3;


	ControlUITVG control;
	AudioSource source;

	static DicDetailPanel _instance;

	public static DicDetailPanel GetInstance()
	{
		if (null == _instance)
		{
			_instance = new DicDetailPanel();
		}
		return _instance;
	}
	public override void Init(GComponent c)
	{
		base.Init(c);


		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

		GObject closeBtn = c.GetChild("CloseBtn");
		closeBtn.onClick.Add(Close);
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);

		iconGraph = gcom.GetChild("scaler").asCom.GetChild("Icon").asGraph;

		nameText = gcom.GetChild("scaler").asCom.GetChild("HeroName").asTextField;
		titletext = gcom.GetChild("scaler").asCom.GetChild("HeroTitle").asTextField;
		attackType = gcom.GetChild("scaler").asCom.GetChild("AttackType").asTextField;
		damageType = gcom.GetChild("scaler").asCom.GetChild("DamageType").asTextField;
		story1 = gcom.GetChild("scaler").asCom.GetChild("Story1").asTextField;
		story2 = gcom.GetChild("scaler").asCom.GetChild("Story2").asTextField;
		story3 = gcom.GetChild("scaler").asCom.GetChild("Story3").asTextField;


		source = transform.gameObject.AddComponent<AudioSource>();

		mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
	}

	public void Refresh(HeroInfo _heroinfo)
	{

		// Show(true) has to run first, because it builds the panel on first use and the fields
		// below stay null until then.
		Show(true);
		heroinfo = _heroinfo;
		// A skill sound of "0" skips playback; the source keeps its old clip but does not replay
		// it.
		if(heroinfo.skillsound!="0"){
			source.clip = AudioManager.GetInstance().GetSound("hero/" + heroinfo.skillsound);
			source.Play();
		}

		// The prefab path appends the id to hero0, so id 12 loads hylm/hero012.
		GameObject go = Object.Instantiate(Resources.Load("hylm/hero0"+heroinfo.id)) as GameObject;
		SkeletonAnimation anim = go.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
		anim.transform.localScale = new Vector3(100f,100f,100f);
		anim.state.SetAnimation(0, "idle", true);

		// Only the skeleton child is wrapped into the icon graph, and the instantiated root is
		// destroyed after that.
		GoWrapper gow = new GoWrapper (anim.gameObject);

		iconGraph.SetNativeObject(gow);



		Object.Destroy(go);
		DicInfo dicinfo = GameManager.GetInstance().localdata.GetDicInfoByHeroID(heroinfo.id);
		nameText.text = heroinfo.name;
		titletext.text = heroinfo.titletext;
		attackType.text = dicinfo.attackType;
		damageType.text = dicinfo.damageType;
		story1.text = dicinfo.story1;
		story2.text = dicinfo.story2;
		story3.text = dicinfo.story3;


		// The step controller shows the raw step, and c1 groups it: step 1 gives 0, steps 2 to 4
		// give 1, and any other step, including 0 or 5 and above, gives 2; step 3 selects state 1.
		int step = GameManager.GetInstance().savedata.GetHeroSave(heroinfo.id).step; 
		gcom.GetChild("scaler").asCom.GetChild("step").asCom.GetController("c1").selectedIndex = step;
		if (step == 1)
		{
			SetControllerState("c1", 0);
		}
		else if (step >= 2 && step <=4)
		{
			SetControllerState("c1", 1);
		}
		else
		{
			SetControllerState("c1", 2);
		}
		// Here c2 runs against rank (S 0, A 1, B 2), and any other quality leaves c2 as it was.
		switch (heroinfo.quality)
		{
		case Quality.B:
			SetControllerState("c2", 2);
			break;
		case Quality.A:
			SetControllerState("c2", 1);
			break;
		case Quality.S:
			SetControllerState("c2", 0);
			break;
		default:
			break;
		}

	}

	IEnumerator HideHero()
	{
		yield return new WaitForSeconds(0.1f);
		gcom.GetChild("scaler").asCom.GetChild("Icon").visible = false;
		gcom.GetChild("scaler").asCom.GetChild("light").visible = false;
	}


	public override void Show(bool b)
	{
		// On first show the component is built and given a close action that calls
		// UIControlG.closeUI; this panel adds the dic package but never removes it.
		if(null==gcom || null==transform)
		{
			UIPackage.AddPackage("ui/dic");
			GComponent sysCom = UIPackage.CreateObject("dic", "DicDetailPanel").asCom;
			GRoot.inst.AddChild(sysCom);
			Init(sysCom);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
			closeAct = () => {
				UIControlG.GetInstance().closeUI(transform.gameObject);

			};

		}
		base.Show(b);
		if (b)
		{
			// Visibility is restored because HideHero turned these off when the card was last
			// hidden; a HideHero still pending from that hide is stopped.
			mono.StopAllCoroutines();
			gcom.GetChild("scaler").asCom.GetChild("Icon").visible = true;
			gcom.GetChild("scaler").asCom.GetChild("light").visible = true;


			AudioManager.GetInstance().PlaySound("intro_paper");
			UIControlG.GetInstance().addUI(transform.gameObject);

		}
		else
		{
			mono.StartCoroutine(HideHero());
		}

	}
	/// <summary>
	/// Unlike the close button, this goes straight to Dispose and never calls UIControlG.closeUI.
	/// </summary>
	public void CloseDic()
	{
		Dispose();
	}

}
