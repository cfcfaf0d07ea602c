/*
 * Builds the hero dictionary screen, which has two progress bars for story and hero collection and
 * a grid with one card per hero in the local table, ordered by id. Refresh rebuilds every card,
 * while returning to the panel only re-runs each card's own Refresh, so ownership changes still
 * show. An owned card shows a frozen Spine skeleton and opens DicDetailPanel on click; an unowned
 * card opens a notice that leads to PubPanel. Closing the list also disposes the detail panel and
 * removes the shared dic package.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;


public class DicPanel : GPanelBase 
{


	GProgressBar sliderHero;
	GProgressBar sliderStory;
	GList itemlistObj;

	ControlUITVG control;
	MonoComponent mono;

	/// <summary>
	/// These are the cards from the last Refresh, in sorted order; the next Refresh disposes and
	/// replaces all of them.
	/// </summary>
	List<DicHeroBtn> dicherobtnlist = new List<DicHeroBtn> ();

	static DicPanel _instance;

	public static DicPanel GetInstance()
	{
		if (null == _instance)
		{
			_instance = new DicPanel();
		}
		return _instance;
	}
	public override void Init(GComponent c)
	{
		base.Init(c);

		control =  c.displayObject.gameObject.AddComponent<ControlUITVG>();


		GObject closeBtn = c.GetChild("dicContent").asCom.GetChild("CloseBtn");
		closeBtn.onClick.Add(Close);
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);


		itemlistObj = gcom.GetChild("dicContent").asCom.GetChild("HeroList").asCom.GetChild("HeroList").asList;

		sliderHero = c.GetChild("dicContent").asCom.GetChild("sliderHero").asProgress;
		sliderStory = c.GetChild("dicContent").asCom.GetChild("sliderStory").asProgress;

		mono = transform.gameObject.AddComponent<MonoComponent>();

		mono.OnUpdate = Update;

		// Returning to this panel refreshes the cards in place with their stored heroes instead of
		// rebuilding them.
		control.onPanelBack = () => {
			refreshlist();
		};
	}

	void Update()
	{
	}

	void refreshlist()
	{
		if(dicherobtnlist.Count>0)
		{
			for (int i = 0; i < dicherobtnlist.Count; i++) {
				dicherobtnlist[i].Refresh(dicherobtnlist[i].heroinfo);

			}
		}
	}

	public void Refresh()
	{
		// The component may not exist yet, so CheckInit runs before the sliders are touched.
		CheckInit();
		sliderStory.value = GameManager.GetInstance().GetStoryPercent();
		// Collection is owned heroes over all heroes as a float percentage; 12 owned out of 40
		// gives 30.
		sliderHero.value = GameManager.GetInstance().savedata.herolist.Count*1f/GameManager.GetInstance().localdata.herolist.Count*100;



		// The title children are read after the values are set, and their text is copied into
		// titleShow wrapped in colour markup.
		sliderStory.GetChild ("titleShow").text = "[color=#FFFAAD,#E86300]"+ sliderStory.GetChild ("title").text + "[/color]";
		sliderHero.GetChild ("titleShow").text = "[color=#FFFAAD,#E86300]"+ sliderHero.GetChild ("title").text + "[/color]";
		// Old cards are removed and disposed before new ones are made, so repeated Refresh calls
		// do not pile up cards.
		itemlistObj.RemoveChildren();
		foreach (DicHeroBtn item in dicherobtnlist) {
			item.Dispose();
		}
		dicherobtnlist.Clear ();
		List<TVBtnG> tvbtnlist = new List<TVBtnG> ();
		// Sorting a copy leaves the local table in its own order; ids ascend, and List.Sort gives
		// equal ids no fixed order.
		List<HeroInfo> temp = new List<HeroInfo>(GameManager.GetInstance ().localdata.herolist);
		temp.Sort((HeroInfo a, HeroInfo b) => {
			if (a.id > b.id)
			{
				return 1;
			}
			else if(a.id < b.id)
			{
				return -1;
			}
			return 0;
		});

		for (int i = 0; i < temp.Count; i++) {
			GObject card = UIPackage.CreateObject("Lib", "heroCard");
			UIManager.GetInstance().AddBtnChooseFx(card,"dicchoose01");
			GObject obj = itemlistObj.AddChild(card);
			DicHeroBtn dicherobtn = new DicHeroBtn();
			// Index is one-based; chooseItem subtracts one, so card 1 scrolls to list child 0.
			dicherobtn.Index = i+1;
			dicherobtn.Init(obj.asCom);
			dicherobtn.Refresh(temp[i]);
			dicherobtnlist.Add(dicherobtn);
			tvbtnlist.Add(dicherobtn.tvbtnG);
		}


		control.refreshButtonsTable(tvbtnlist,tvbtnlist.Count,5,0,0,0);
		Show(true);



	}

	/// <summary>
	/// Each Show(true) starts this coroutine, which waits for the end of five frames and then plays
	/// the openAct transition.
	/// </summary>
	IEnumerator OpenAnimation()
	{
		for (int i = 0; i < 5; i++) {
			yield return new WaitForEndOfFrame();
		}
		gcom.GetTransition("openAct").Play();


	}

	public void chooseItem(int pos,bool anim)
	{
		itemlistObj.ScrollToView(pos-1,anim,true);
	}

	/// <summary>
	/// The component is built on first use, and the close action set here tears down both
	/// dictionary panels and removes the dic package they share.
	/// </summary>
	void  CheckInit()
	{
		if(null==gcom || null==transform)
		{
			UIPackage.AddPackage("ui/dic");
			GComponent sysCom = UIPackage.CreateObject("dic", "DicPanel").asCom;
			GRoot.inst.AddChild(sysCom);
			Init(sysCom);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
			closeAct = () => {

				UIControlG.GetInstance().closeUI(transform.gameObject);
				UIPackage.RemovePackage("ui/dic");
				DicDetailPanel.GetInstance().Dispose();
				Dispose();
			};
		}
	}
	public override void Show(bool b)
	{
		CheckInit ();
		base.Show(b);
		if (b)
		{
			mono.StartCoroutine(OpenAnimation());
			UIControlG.GetInstance().addUI(transform.gameObject);

		}
	}
}



public class DicHeroBtn:GPanelBase
{

	public int Index;
	public HeroInfo heroinfo;
	HeroSave herosave;
	public TVBtnG tvbtnG;
	/// <summary>
	/// This holds the card's root-space y from the previous RefreshPos call; the difference gives
	/// the scroll direction.
	/// </summary>
	float lasty;
	Material mat;

	public override void Init(GComponent c)
	{
		base.Init(c);
		tvbtnG = UIManager.GetInstance().AddTvBtnG(gcom);
		gcom.onClick.Add(OnClick);
		tvbtnG.tvonchoose = OnChoose;

	}

	/// <summary>
	/// An owned hero (a save exists) gets c3 state 0 and an idle skeleton with a copied
	/// ghost-shader material; an unowned hero gets c3 state 1 and no skeleton.
	/// </summary>
	public void Refresh(HeroInfo _heroinfo)
	{
		heroinfo = _heroinfo;
		herosave = GameManager.GetInstance().savedata.GetHeroSave(heroinfo.id);
		if(herosave != null)
		{
			SetControllerState("c3", 0);
			GameObject go = Object.Instantiate(Resources.Load("hylm/hero0"+heroinfo.id)) as GameObject;
			SkeletonAnimation anim = go.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
			anim.transform.localScale = new Vector3(100f,100f,100f);
			anim.state.SetAnimation(0, "idle", true);
			// A timeScale of 0 holds the idle animation at its start.
			anim.timeScale = 0;


			// The material is copied before the shader swap, so the shared material on the prefab
			// is not changed; the copy made by the last refresh goes with the skeleton it replaces.
			if (mat != null)
				Object.Destroy(mat);
			mat = new Material(anim.meshRenderer.material);
			mat.shader = Shader.Find("Spine/SkeletonGhostG");
			anim.customMat = mat;

			GoWrapper gow = new GoWrapper (anim.gameObject);
			gow.supportStencil = true;

			gcom.GetChild("Icon").asGraph.SetNativeObject(gow);
			Object.Destroy(go);



		}
		else
		{
			SetControllerState("c3", 1);
		}

		// Here c1 rises with rank (B 0, A 1, S 2), and only S wraps the name in colour markup; any
		// other quality leaves the name and c1 unchanged.
		switch (_heroinfo.quality)
		{
		case Quality.B:
			gcom.GetChild("Name").text = heroinfo.name;
			SetControllerState("c1", 0);
			break;
		case Quality.A:
			gcom.GetChild("Name").text = heroinfo.name;
			SetControllerState("c1", 1);
			break;
		case Quality.S:
			gcom.GetChild("Name").text = "[color=#FFECAB,#E86300]"+heroinfo.name+"[/color]";
			SetControllerState("c1", 2);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Hides the icon when a test point of the card lies outside the list's bounds in GRoot space.
	/// When the card moves up, the point one third down is checked against the list top and the
	/// midpoint against the bottom; when it moves down, the midpoint is checked against the top and
	/// the three-quarter point against the bottom. For example, with the list top at 100, a card at
	/// y 30 with height 180 moving up has its third point at 90, so it hides. With no movement,
	/// visibility is left as is.
	/// </summary>
	public void RefreshPos(GObject itemlist)
	{
		if(herosave != null)
		{

			float listTop, listBottom;

			Vector2 a = itemlist.LocalToRoot(Vector2.zero, GRoot.inst);
			listTop = a.y;
			Vector2 b = itemlist.LocalToRoot(new Vector2(0, itemlist.height), GRoot.inst);
			listBottom = b.y;


			Vector2 d = gcom.LocalToRoot (Vector2.zero, GRoot.inst);
			if (d.y - lasty < 0)
			{
				Vector2 e =  gcom.LocalToRoot (new Vector2 (0, gcom.height * 1 / 3), GRoot.inst);
				if ( e.y < listTop )
				{
					gcom.GetChild("Icon").visible = false;
				}
				else
				{
					Vector2 f = gcom.LocalToRoot (new Vector2 (0, gcom.height * 2 / 4), GRoot.inst);
					if ( f.y > listBottom)
					{
						gcom.GetChild("Icon").visible = false;
					}
					else
					{
						gcom.GetChild("Icon").visible = true;
					}
				}
			}
			else
			{
				Vector2 g = gcom.LocalToRoot (Vector2.zero, GRoot.inst);
				if (g.y - lasty > 0)
				{
					Vector2 h = gcom.LocalToRoot (new Vector2 (0, gcom.height * 2 / 4), GRoot.inst);
					if ( h.y < listTop )
					{
						gcom.GetChild("Icon").visible = false;
					}
					else
					{
						Vector2 i = gcom.LocalToRoot (new Vector2 (0, gcom.height * 3 / 4), GRoot.inst);
						if ( i.y > listBottom)
						{
							gcom.GetChild("Icon").visible = false;
						}
						else
						{
							gcom.GetChild("Icon").visible = true;
						}
					}
				}
			}

		}

		// lasty is updated on every call, even for unowned cards, where the bounds check is
		// skipped.
		lasty = gcom.LocalToRoot (Vector2.zero, GRoot.inst).y;
	}


	public void OnChoose()
	{
		DicPanel.GetInstance().chooseItem(Index,true);
	}
	/// <summary>
	/// An unowned hero gets a notice whose callback opens PubPanel on choose button 1, or button 2
	/// for A and S quality; an owned hero opens the detail card.
	/// </summary>
	void OnClick()
	{
		if(herosave == null)
		{
			int index = 1;
			if(heroinfo.quality == Quality.A || heroinfo.quality == Quality.S)
			{
				index = 2;
			}
			NoticePanel.GetInstance().Refresh("未获得此战娘", false, () => {
				PubPanel.GetInstance().Show(true);
				PubPanel.GetInstance().control.ChangeChooseBtn(index);
			}, false, false);
		}
		else
		{
			DicDetailPanel.GetInstance().Refresh(heroinfo);
		}
	}



}
