/*
 * Builds two FairyGUI screens: a hero roster with an equipment detail pane, and a map page chooser
 * for picking levels. HeroPanel is a lazily created singleton that loads its package on first
 * Show. It fills HeroIcon entries from the saved hero list, sorted in place. It links its icon-row
 * controller with HeroPanelDetail's equipment-slot controller, so focus moves between the two
 * rows. Choosing an icon refreshes the detail pane, and red points on icons, slots and main-menu
 * buttons are recomputed from equipment save data. ChooseLevelPanel builds one page per map list
 * item, moves between pages with arrows limited by NewMapSceneID, and on hide plays a closing
 * transition before it removes its package and disposes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using FairyGUI;


/// <summary>
/// Singleton roster screen. Show builds the component whenever gcom or transform is missing, so it
/// can be hidden, disposed and opened again on the same instance.
/// </summary>
public class HeroPanel : GPanelBase{

    private GList itemlistObj;
    /// <summary>
    /// Focus controller for the icon row; its nowBtn is the currently selected hero icon.
    /// </summary>
    public ControlUITVG control;
    /// <summary>
    /// Same object as heropaneldetail.control once Init has run; kept here so the two controllers
    /// can be linked.
    /// </summary>
    public ControlUITVG detailscontrol;
    private GObject detailsUI;
    /// <summary>
    /// Added to the panel's GameObject in Init and reused for every hero skill sound.
    /// </summary>
    private AudioSource source;

    private static HeroPanel _instance;
    /// <summary>
    /// Only creates the object; Init runs later, from Show, when the UI package is loaded.
    /// </summary>
    public static HeroPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new HeroPanel();
        }
        return _instance;
    }
    /// <summary>
    /// Icons in the same order as the sorted save list; each Index is its 1-based position in that
    /// list.
    /// </summary>
    private List<HeroIcon> heroiconlist = new List<HeroIcon>();
    /// <summary>
    /// Created once with the singleton and kept across Dispose, so HeroPanelDetail.Init runs again
    /// on every rebuild.
    /// </summary>
    public HeroPanelDetail heropaneldetail = new HeroPanelDetail();
	public HeroPanel()
    {

    }
    /// <summary>
    /// Wires CloseBtn both as a click target and as the controller's back button, then stacks the
    /// detail controller above the icon row in both directions.
    /// </summary>
    public override void Init(GComponent c)
    {
        base.Init(c);
        control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        var closebtn = c.GetChild("CloseBtn");
        closebtn.onClick.Add(Close);
        control.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
        itemlistObj = c.GetChild("itemList").asList;
        detailsUI = c.GetChild("detailsui");
        heropaneldetail.Init(detailsUI.asCom);
        detailscontrol = heropaneldetail.control;
        control.changtopuitv = true;
        detailscontrol.changtopuitv = true;
        control.upControl = detailscontrol;
        detailscontrol.downControl = control;
        // Leaving the detail pane's controller shows the main menu component again.
        detailscontrol.onPanelBack = delegate ()
        {
            MainMenu.GetInstance().gcom.visible = true;
        };
        source = this.transform.gameObject.AddComponent<AudioSource>();
        
    }

    /// <summary>
    /// Acts as a two-level back. If the detail pane has focus, focus returns to the icon row. Only
    /// when the icon row itself has focus does the panel really close. With any other controller on
    /// top, or none, nothing happens.
    /// </summary>
    public override void Close()
    {
        if(UIControlG.NowShowControlUITV != null)
        {
            if(UIControlG.NowShowControlUITV == heropaneldetail.control)
            {
                UIControlG.GetInstance().changeTopUI(control.gameObject);
            }
            else if(UIControlG.NowShowControlUITV == control)
            {
                base.Close();
            }
        }
    }
    /// <summary>
    /// chooseid is a hero save id; 0 (the default) leaves the selection to the controller.
    /// </summary>
    public void open(int chooseid = 0)
    {
        Show(true);
        Refresh(chooseid);
    }
    /// <summary>
    /// Rebuilds every icon from the current save data, so it is safe to call after any change to
    /// the hero list.
    /// </summary>
    private void Refresh(int chooseid = 0)
    {
        // Old wrappers are disposed and forgotten before new ones are made, so icons from a
        // previous Refresh never stay in the list.
        itemlistObj.RemoveChildren();
        foreach(var v in heroiconlist)
        {
            v.Dispose();
        }
        heroiconlist.Clear();
        var herosaveList = GameManager.GetInstance().savedata.herolist;

        // Sorts savedata.herolist itself, so the saved order changes too. Heroes in a battle slot
        // (IsOnBattle > 0) come first, by ascending slot. All others follow, by quality, then lv,
        // then step, each descending. Example: slots 2 and 1 give slot 1 first; two idle heroes of
        // quality 3 and 2 give quality 3 first.
        herosaveList.Sort((a, b) =>
        {
            HeroInfo hero_a = a.GetInfo();
            HeroInfo hero_b = b.GetInfo();
            int slotA = GameManager.GetInstance().savedata.IsOnBattle(a.id);
            int slotB = GameManager.GetInstance().savedata.IsOnBattle(b.id);
            // An idle hero always sorts after one that is in a battle slot.
            if (slotA==0)
            {
                if (slotB > 0)
                {
                    return 1;
                }
            }
            if (slotA > 0 && slotB > 0)
            {
                if (slotA > slotB)
                {
                    return 1;
                }
                else if (slotA < slotB)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            else if (slotA == 0 && slotB == 0)
            {

                if ((int)hero_a.quality < (int)hero_b.quality)
                {
                    return 1;
                }
                else if ((int)hero_a.quality > (int)hero_b.quality)
                {
                    return -1;
                }
                else if (a.lv < b.lv)
                {
                    return 1;
                }
                else if (a.lv > b.lv)
                {
                    return -1;
                }
                else if (a.step < b.step)
                {
                    return 1;
                }
                else if (a.step > b.step)
                {
                    return -1;
                }
                return 0;
            }
            else
            {
                // Only case left: a is in a battle slot and b is not, so a comes first.
                return -1;
            }
        });

        var buttons = new List<TVBtnG>();


        // Each icon gets a fresh component from the "main" package, added in sorted order.
        for (int i = 0; i < herosaveList.Count; i++)
        {
            GObject itemobj = UIPackage.CreateObject("main", "heroicon");
            GObject item = itemlistObj.AddChild(itemobj);
            var icon = new HeroIcon();
            // 1-based; chooseItem(int) subtracts one to get the list child index for scrolling.
            icon.Index = i + 1;
            icon.Init(item.asCom);
            icon.Refresh(herosaveList[i]);
            // Runs when controller focus lands on this icon: the detail pane shows this hero and
            // every icon is ungreyed.
            icon.onchoose = delegate ()
            {
                chooseItem(icon, true);
                HeroListGary(false);

            };
            // If another controller has focus, a click is only accepted when that controller is
            // the detail pane; focus then moves back to this icon's row. A click on an icon other
            // than the current one selects it. A click on the already selected icon, or with
            // nothing selected, gives focus to the detail pane.
            icon.onclick = delegate ()
            {
                if (UIControlG.NowShowControlUITV != null && UIControlG.NowShowControlUITV != icon.tvbtnG.myControlUITV)
                {
                    if(UIControlG.NowShowControlUITV == heropaneldetail.control)
                    {
                        UIControlG.GetInstance().changeTopUI(icon.tvbtnG.myControlUITV.gameObject);
                    }
                    else
                    {
                        return;
                    }
                }
                if (control.nowBtn != null && control.nowBtn != icon.tvbtnG)
                {
                    control.ChangeChooseBtn(icon.tvbtnG);
                }
                else
                {
                    UIControlG.GetInstance().changeTopUI(heropaneldetail.control.gameObject);
                }

            };
            buttons.Add(icon.tvbtnG);
            heroiconlist.Add(icon);
        }
        control.refreshButtonsTable(buttons, buttons.Count, buttons.Count, 0, 0, 0, false);
        // Matches by save id; when no icon matches, no selection is made here.
        if(chooseid > 0)
        {
            for(int i = 0; i < heroiconlist.Count; i++)
            {
                if(heroiconlist[i].herosave.id == chooseid)
                {
                    control.ChangeChooseBtn(heroiconlist[i].tvbtnG);
                    break;
                }
            }
        }
        // Runs after the icons exist, so the per-icon red point branch is used.
        RefreshRedPoint();
    }
    /// <summary>
    /// true greys every icon except the selected one and flips the arrow image; false ungreys all
    /// of them. Equipment slots call it with true when they gain focus, hero icons with false.
    /// </summary>
    public void HeroListGary(bool gary)
    {
        for (int i = 0; i < heroiconlist.Count; i++)
        {
            if (gary && heroiconlist[i].tvbtnG != control.nowBtn)
            {

                heroiconlist[i].gcom.grayed = true;
            }
            else
            {

                heroiconlist[i].gcom.grayed = false;
            }
        }

        if (gary)
        {

            gcom.GetChild("arrow").asImage.flip = FairyGUI.FlipType.Horizontal;
        }

        else
        {

            gcom.GetChild("arrow").asImage.flip = FairyGUI.FlipType.None;
        }
    }
    /// <summary>
    /// The skill sound plays only when the chosen hero differs from the one already in the detail
    /// pane; a skillsound of "0" means none.
    /// </summary>
    public void chooseItem(HeroIcon icon, bool anim)
    {
        if(heropaneldetail.herosave!=icon.herosave)
        {
            var heroinfo = GameManager.GetInstance().localdata.GetHeroInfo(icon.herosave.id);
            if(heroinfo.skillsound!="0")
            {
                source.clip = AudioManager.GetInstance().GetSound("hero/" + heroinfo.skillsound);
                source.Play();
            }
        }
        heropaneldetail.Refresh(icon.herosave);
        chooseItem(icon.Index, anim);
    }
    /// <summary>
    /// Scrolls to the icon, then sets the scroll arrows from the pane position. per is half an
    /// item's width as a fraction of the content width. Example: item width 200 and contentWidth
    /// 1000 give per 0.1; percX ≤ 0.1 shows only the right arrow, ≥ 0.9 only the left, and anything
    /// between shows both. GetChildAt(0) needs at least one icon in the list.
    /// </summary>
    public void chooseItem(int pos, bool anim)
    {
        itemlistObj.ScrollToView(pos - 1, anim, true);
        var leftarrow = gcom.GetChild("leftarrow");
        var rightarrow = gcom.GetChild("rightarrow");
        ScrollPane pane = itemlistObj.scrollPane;
        var per = itemlistObj.GetChildAt(0).actualWidth / 2f / pane.contentWidth;
        // Arrows appear only when the content is wider than the view by more than half an item.
        if (pane.contentWidth - pane.viewWidth > itemlistObj.GetChildAt(0).actualWidth / 2f)
        {
            if (pane.percX <= per)
            {
                leftarrow.visible = false;
                rightarrow.visible = true;
            }
            else if (pane.percX >= 1 - per)
            {
                leftarrow.visible = true;
                rightarrow.visible = false;
            }
            else
            {
                leftarrow.visible = true;
                rightarrow.visible = true;
            }
        }
        else
        {
            leftarrow.visible = false;
            rightarrow.visible = false;
        }
    }
    /// <summary>
    /// Clears the detail pane's hero, which outlives the panel, so the first hero chosen after
    /// reopening counts as a change and plays its sound.
    /// </summary>
    public override void Dispose()
    {
        heropaneldetail.herosave = null;
        base.Dispose();
    }

    /// <summary>
    /// Hiding also refreshes TeamPanel when it has a transform, unregisters from UIControlG,
    /// removes the "ui/hero" package and disposes, so the next Show rebuilds everything.
    /// </summary>
    public override void Show(bool b)
    {
        if (gcom == null || transform==null)
        {
            UIPackage.AddPackage("ui/hero");
            GComponent c = UIPackage.CreateObject("hero", "HeroPanel").asCom;
            GRoot.inst.AddChild(c);
            Init(c);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().addUI(this.transform.gameObject);
        }
        else
        {

            if (TeamPanel.GetInstance().transform)
            {
                TeamPanel.GetInstance().RefreshAll();
            }
            UIControlG.GetInstance().closeUI(this.transform.gameObject);
            UIPackage.RemovePackage("ui/hero");
            Dispose();
        }
    }

    /// <summary>
    /// Returns true when a hero in a battle slot has an empty equipment position j+1 and an unowned
    /// piece (host 0) exists for that position, once the equipment guide is over. It lights the
    /// main-menu hero button in that case. With icons built, it also sets each visible icon's own
    /// red point and keeps scanning. With no icons it only checks the save data and stops at the
    /// first hit.
    /// </summary>
    public bool RefreshRedPoint()
    {
        // Refreshes the detail pane first so its slot red points follow the same save data.
        if(heropaneldetail != null && heropaneldetail.transform != null && heropaneldetail.herosave!=null)
        {
            heropaneldetail.Refresh(heropaneldetail.herosave);
        }
        // Reset first; only a hit below sets it back to 1.
        MainMenu.GetInstance().herobtn.asCom.GetController("redpoint").selectedIndex = 0;
        if(heroiconlist.Count>0)
        {
            bool found = false;
            for (int i = 0; i < heroiconlist.Count; i++)
            {
                // The icon's red point is cleared before it is checked, so an icon that no longer
                // qualifies loses it.
                if (heroiconlist[i].gcom.visible)
                {
                    heroiconlist[i].SetControllerState("redpoint", 0);
                    if (GameManager.GetInstance().savedata.IsOnBattle(heroiconlist[i].herosave.id) > 0)
                    {
                        var equipSaveList = GameManager.GetInstance().savedata.GetEquipSaveListByHero(heroiconlist[i].herosave.id);
                        for (int j = 0; j < equipSaveList.Count; j++)
                        {
                            if (equipSaveList[j] == null)
                            {
                                // equipSaveList is indexed by slot, so slot j holds equipment of
                                // position j+1.
                                var posEquips = GameManager.GetInstance().savedata.GetEquipSaveListByPos(j + 1);
                                foreach (EquipSave es in posEquips)
                                {
                                    if (es.host == 0 && GuideEquip.GetInstance().guideOver)
                                    {
                                        
                                        heroiconlist[i].SetControllerState("redpoint", 1);
                                        MainMenu.GetInstance().herobtn.asCom.GetController("redpoint").selectedIndex = 1;
                                        found = true;
                                        // Leaves only the search for this slot; later slots and
                                        // icons are still checked.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return found;
        }
        else
        {
            var herosaveList = GameManager.GetInstance().savedata.herolist;
            for (int i = 0; i < herosaveList.Count; i++)
            {
                if (GameManager.GetInstance().savedata.IsOnBattle(herosaveList[i].id) > 0)
                {
                    var equipSaveList = GameManager.GetInstance().savedata.GetEquipSaveListByHero(herosaveList[i].id);
                    for (int j = 0; j < equipSaveList.Count; j++)
                    {
                        if (equipSaveList[j] == null)
                        {
                            var posEquips = GameManager.GetInstance().savedata.GetEquipSaveListByPos(j + 1);
                            foreach (EquipSave es in posEquips)
                            {
                                if (es.host == 0 && GuideEquip.GetInstance().guideOver)
                                {
                                    MainMenu.GetInstance().herobtn.asCom.GetController("redpoint").selectedIndex = 1;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Spawns one floating label per stat that changed among max hp, attack, defence and speed.
    /// Labels play the "up" transition 0.5 s apart. Example: attack 100→120 and defence 50→45 give
    /// the attack label "+20" at delay 0 and the defence label "-5" at 0.5 s.
    /// </summary>
    public void ShowAttributeChange(Attribute befor, Attribute after)
    {
        List<string> types = new List<string>();
        List<float> nums = new List<float>();
        if (after.maxhp - befor.maxhp != 0)
        {
            types.Add("生命");
            nums.Add(after.maxhp - befor.maxhp);
        }
        if (after.att - befor.att != 0)
        {
            types.Add("攻击");
            nums.Add(after.att - befor.att);
        }
        if (after.def - befor.def != 0)
        {
            types.Add("防御");
            nums.Add(after.def - befor.def);
        }
        if (after.speed - befor.speed != 0f)
        {
            types.Add("速度");
            nums.Add(after.speed - befor.speed);
        }
        for(int i = 0; i < types.Count; i++)
        {
            var guang = FairyGUI.UIPackage.CreateObject("hero", "AttributeChange").asCom;
            FairyGUI.GRoot.inst.AddChild(guang);
            Transition trans = null;
            if (nums[i] > 0)
            {
                trans = guang.GetTransition("up");
                guang.text = types[i] + " +" + nums[i];
            }
            else
            {
                // Controller c2 index 1 marks a decrease; the text shows the absolute value after
                // a minus sign.
                guang.GetController("c2").selectedIndex = 1;
                trans = guang.GetTransition("up");
                guang.text = types[i] + " -" + Math.Abs(nums[i]);
            }

            GObject obj = heropaneldetail.gcom.GetChild("guang");
            // Places the label to the right of the detail pane's "guang" child: half that child's
            // width plus half the label's width, in root coordinates.
            Vector3 pos = obj.LocalToRoot(new Vector2(obj.size.x / 2 + guang.size.x / 2, 0), GRoot.inst);
            guang.position = pos;
            guang.GetChild("title").alpha = 0;
            // Each label disposes itself when its transition ends; that completion also continues
            // the equipment guide while the guide is not over.
            trans.Play(1, 0.5f * i, delegate ()
            {
                guang.Dispose();
                if (!GuideEquip.GetInstance().guideOver)
                {
                    GuideEquip.GetInstance().GoOnGuide();
                }
            });


        }
    }

}


/// <summary>
/// Wrapper for one roster entry. It turns the component's click and its TV button's choose event
/// into the onclick and onchoose callbacks the panel assigns.
/// </summary>
public class HeroIcon : GPanelBase
{
    public Action onclick;
    public Action onchoose;
    public HeroSave herosave;
    public int Index;
    public TVBtnG tvbtnG;
    public override void Init(GComponent c)
    {
        base.Init(c);
        
        tvbtnG = UIManager.GetInstance().AddTvBtnG(gcom, false);
        gcom.onClick.Add(OnClick);
        tvbtnG.tvonchoose = OnChoose;
        // Both controllers start at 0; Refresh later sets c2 to the hero's quality.
        SetControllerState("c1", 0);
        SetControllerState("c2", 0);
    }
    
    /// <summary>
    /// Shows the hero's name, an icon URL in the Lib package, and the saved level.
    /// </summary>
    public void Refresh(HeroSave _save)
    {
        herosave = _save;
        var heroinfo = herosave.GetInfo();
        gcom.text = heroinfo.name;
        gcom.icon = "ui://Lib/" + heroinfo.icon;
        gcom.GetChild("lv").text = "" + herosave.lv;

        SetControllerState("c2", (int)heroinfo.quality);
    }
    private void OnChoose()
    {
        if (onchoose != null)
        {
            onchoose();
        }
    }
    private void OnClick()
    {
        if (onclick != null)
        {
            onclick();
        }
    }
}
/// <summary>
/// Equipment pane for one hero, with four slot buttons under their own focus controller.
/// </summary>
public class HeroPanelDetail : HeroDetail
{
    public ControlUITVG control;
    /// <summary>
    /// Fight power of the hero, read just before the equipment change panel opens.
    /// </summary>
    private int oldPower;
    public HeroSave herosave;

    /// <summary>
    /// equiplsit, equipitems and equipitemList are filled in the same loop, so index i refers to
    /// slot i+1 in each.
    /// </summary>
    private List<GObject> equiplsit = new List<GObject>();
    private List<EquipItem> equipitems = new List<EquipItem>();

    public List<EquipItem> equipitemList = new List<EquipItem>();
    /// <summary>
    /// The lists are cleared first because this object survives HeroPanel's Dispose and Init runs
    /// again on every rebuild; without this, slots would pile up.
    /// </summary>
    public override void Init(GComponent c)
    {
        base.Init(c);
        control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        // Back from the slots goes through HeroPanel.Close, which returns focus to the icon row
        // while this pane has focus.
        control.backAction = delegate ()
        {
            HeroPanel.GetInstance().Close();
        };
        equiplsit.Clear();
        equipitems.Clear();
        equipitemList.Clear();
        List<TVBtnG> buttons = new List<TVBtnG>();
        for (int i = 0; i < 4; i++)
        {
            // Slots are the fixed children equip1 to equip4.
            GObject item = c.GetChild("equip" + (i + 1));

            var equipitem = new EquipItem();
            equipitemList.Add(equipitem);
            equipitem.Init(item.asCom);
            equipitem.Index = i + 1;
            // equipitem is declared inside the loop body, so each closure captures its own slot.
            equipitem.onclick = delegate ()
            {
                EquipClick(equipitem);

            };
            // Focusing a slot greys every hero icon except the selected one.
            equipitem.onchoose = delegate ()
            {
                HeroPanel.GetInstance().HeroListGary(true);

            };
            buttons.Add(equipitem.tvbtnG);
            equiplsit.Add(item);
            equipitems.Add(equipitem);
        }
        control.refreshButtonsTable(buttons, buttons.Count, buttons.Count, 0, 0, 0, false);
        control.onPanelBack = delegate ()
        {
            HeroPanel.GetInstance().RefreshRedPoint();
        };


    }

    /// <summary>
    /// Like the icon click, but reversed. A click is accepted when the icon row has focus (focus
    /// then moves here) or when this controller already has focus. Unlike an icon, each accepted
    /// click also opens the slot's action at once.
    /// </summary>
    public void EquipClick(EquipItem equipitem)
    {
        if (UIControlG.NowShowControlUITV != null && UIControlG.NowShowControlUITV != equipitem.tvbtnG.myControlUITV)
        {
            if (UIControlG.NowShowControlUITV == HeroPanel.GetInstance().control)
            {
                UIControlG.GetInstance().changeTopUI(equipitem.tvbtnG.myControlUITV.gameObject);
            }
            else
            {
                return;
            }
        }
        if (control.nowBtn != null && control.nowBtn != equipitem.tvbtnG)
        {
            control.ChangeChooseBtn(equipitem.tvbtnG);
        }
        onClick(equipitem.Index);
    }

    /// <summary>
    /// index is the 1-based equipment position. With no equipment for it, a notice is shown whose
    /// callback opens PubPanel and selects button 4. Otherwise the hero's current fight power is
    /// stored and the change panel opens for this hero and position; herosave must be set.
    /// </summary>
    private void onClick(int index)
    {
        var equips = GameManager.GetInstance().savedata.GetEquipSaveListByPos(index);

        if (equips.Count == 0)
        {
            NoticePanel.GetInstance().Refresh("没有可穿戴的装备", false, delegate ()
            {

                PubPanel.GetInstance().Show(true);
                PubPanel.GetInstance().control.ChangeChooseBtn(4);
            },false);
        }
        else
        {
            oldPower = GameManager.GetInstance().GetHeroAttribute(herosave.id, herosave.lv, herosave.step).fightpower;
            UnityEngine.Debug.Log(" equip :" + index + " oldPower:" + oldPower);
            ChangeEquipPanel.GetInstance().open(herosave.id, index);
        }
    }


    /// <summary>
    /// A null hero is ignored and the previous one stays shown. The base Refresh draws the hero by
    /// id and level, then each slot shows its worn piece or hides child n0 when the slot is empty.
    /// </summary>
    public void Refresh(HeroSave _herosave)
    {
        if (_herosave == null)
            return;
        herosave = _herosave;
        Refresh(herosave.id, herosave.lv);
        List<EquipSave> wornEquips = GameManager.GetInstance().savedata.GetEquipSaveListByHero(herosave.id);
        // Equipment ids already assigned to a slot's red point, one entry per slot, all starting
        // at 0.
        List<int> localhaveEquipID = new List<int>() { 0, 0, 0, 0 };
        for (int i = 0; i < equipitems.Count; i++)
        {
            // wornEquips is indexed by slot, so it must have at least as many entries as equipitems
            // (four), with null for an empty slot.
            equipitems[i].Refresh(wornEquips[i], true);
            if(wornEquips[i]==null)
            {
                equipitems[i].gcom.GetChild("n0").alpha = 0;
            }
            else
            {
                equipitems[i].gcom.GetChild("n0").alpha = 1;
            }

            equipitems[i].SetControllerState("redpoint", 0);
            // Slot red points are set only for heroes in a battle slot.
            if (GameManager.GetInstance().savedata.IsOnBattle(herosave.id) > 0)
            {
                if (wornEquips[i] == null)
                {
                    var posEquips = GameManager.GetInstance().savedata.GetEquipSaveListByPos(i + 1);
                    foreach (EquipSave es in posEquips)
                    {
                        if (es.host == 0)
                        {
                            // An unowned piece already counted for an earlier slot is skipped.
                            // Only the first piece not yet counted is recorded for this slot; its
                            // red point lights only after the guide is over.
                            bool isprocced = false;
                            foreach (int countedId in localhaveEquipID)
                            {
                                if (countedId == es.id)
                                {
                                    isprocced = true;
                                }
                            }
                            if (!isprocced)
                            {
                                localhaveEquipID[i] = es.id;
                                if (GuideEquip.GetInstance().guideOver)
                                    equipitems[i].SetControllerState("redpoint", 1);

                                break;
                            }

                        }
                    }
                }
            }
        }
    }
}


/// <summary>
/// Map chooser with one ChooseLevelPage per MapList child. Opening and closing play transitions;
/// key input stays off until they finish.
/// </summary>
public class ChooseLevelPanel : GPanelBase
{

    /// <summary>
    /// Added in Init so this panel can run the open and close coroutines.
    /// </summary>
    public MonoComponent mono;

    private static ChooseLevelPanel _instance;
    public static ChooseLevelPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChooseLevelPanel();
        }
        return _instance;
    }
    public List<ChooseLevelPage> mapPageList = new List<ChooseLevelPage>();

    private GList mapGList;
    /// <summary>
    /// 1-based number of the current page; 0 until choosePage first succeeds.
    /// </summary>
    private int pagIndex;
    private FairyGUI.GObject UpArrow;
    private FairyGUI.GObject DownArrow;
    public ChooseLevelPanel()
    {

    }

    /// <summary>
    /// Page i shows scene i through its "scence" controller and gets map scene info id i+1 with its
    /// save. Each page's up, down and back keys go to the panel's arrows and Close, and leaving a
    /// page restores the list scale to 1 and the mask scale to 12.
    /// </summary>
    public override void Init(GComponent c)
    {
        base.Init(c);

        mono = this.transform.gameObject.AddComponent<MonoComponent>();
        ControlUITVG controlUITVG = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        var closebtn = c.GetChild("CloseBtn");
        closebtn.onClick.Add(Close);
        controlUITVG.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
        mapGList = gcom.GetChild("MapList").asList;
        mapPageList.Clear();
        for (int i = 0; i < mapGList.numItems; i++)
        {
            GObject item = mapGList.GetChildAt(i);
            item.asCom.GetChild("scaler").asCom.GetController("scence").selectedIndex = i;
            ChooseLevelPage mappage = new ChooseLevelPage();
            mappage.Init(item.asCom);
            mappage.transform.gameObject.name += i;
            MapSceneInfo info = GameManager.GetInstance().localdata.GetMapSceneInfo(i + 1);
            MapSceneSave save = GameManager.GetInstance().savedata.GetMapSceneSave(info.id);
            mappage.SetData(info, save);
            ControlUITVG page_control = mappage.transform.GetComponent<ControlUITVG>();
            page_control.upAction = ToUpArrow;
            page_control.downAction = ToDownArrow;
            page_control.backAction = Close;
            mapPageList.Add(mappage);
            page_control.onPanelBack = delegate()
            {
                gcom.visible = true;
                gcom.GetChild("MapList").scale = Vector2.one;
                gcom.GetChild("mask").scale = Vector2.one*12;
            };
        }
        UpArrow = gcom.GetChild("UpArrow");
        UpArrow.onClick.Add(ToUpArrow);
        DownArrow = gcom.GetChild("DownArrow");
        DownArrow.onClick.Add(ToDownArrow);

        // The background is a prefab from Resources, wrapped in a GoWrapper with stencil support
        // and placed in the "back" graph.
        var map = UnityEngine.Object.Instantiate(Resources.Load("hylm/scene/scene2")) as GameObject;
        FairyGUI.GoWrapper backGoWrapper = new FairyGUI.GoWrapper(map);
        backGoWrapper.supportStencil = true;
        gcom.GetChild("back").asGraph.SetNativeObject(backGoWrapper);

        controlUITVG.onPanelBack = delegate
        {
            gcom.visible = true;
        };
    }

    /// <summary>
    /// On page 1 only the refusal sound plays. Otherwise, after choosePage lowers pagIndex,
    /// mapPageList[pagIndex] is the page just left. Example: from page 3, pagIndex becomes 2 and
    /// mapPageList[2] (page 3) plays "close".
    /// </summary>
    private void ToUpArrow()
    {
        if(pagIndex -1 < 1)
        {
            AudioManager.GetInstance().PlaySound("cant");
        }
        else
        {
            choosePage(pagIndex - 1,true);
            mapPageList[pagIndex].gcom.GetTransition("close").Play();
            AudioManager.GetInstance().PlaySound("intro_paper");
        }
        

    }

    /// <summary>
    /// Refused on the last page, or when the next page's map id is above NewMapSceneID;
    /// mapPageList[pagIndex] is the next page, 0-based. On success pagIndex - 2 is the page just
    /// left: from page 2, pagIndex becomes 3 and mapPageList[1] closes.
    /// </summary>
    private void ToDownArrow()
    {
        if (pagIndex >= mapPageList.Count || (pagIndex< mapPageList.Count && mapPageList[pagIndex].mapsceneinfo.id > GameManager.GetInstance().savedata.NewMapSceneID))
        {
            AudioManager.GetInstance().PlaySound("cant");
        }
        else
        {
            choosePage(pagIndex + 1,true);
            mapPageList[pagIndex - 2].gcom.GetTransition("close").Play();
            AudioManager.GetInstance().PlaySound("intro_paper");
        }
        
    }

    public void refrehChoosePage()
    {
        if (pagIndex > 0 && pagIndex <= mapPageList.Count)
        {
            mapPageList[pagIndex - 1].Refresh();
        }
        refreshArrowStat();
    }

    /// <summary>
    /// Only hides arrows; choosePage makes both visible before calling it. Up hides on page 1, down
    /// on the last page or when the next map id is above NewMapSceneID.
    /// </summary>
    public  void refreshArrowStat()
    {
        if (pagIndex <= 1)
        {
            UpArrow.visible = false;
        }
        else if (pagIndex >= mapPageList.Count)
        {
            DownArrow.visible = false;
        }

        if (pagIndex < mapPageList.Count && mapPageList[pagIndex].mapsceneinfo.id > GameManager.GetInstance().savedata.NewMapSceneID)
        {
            DownArrow.visible = false;
         }
    }
    /// <summary>
    /// _index is 1-based; values out of range are ignored. A page is refreshed on its first visit
    /// only. With control true, key input is off until the page's "open" transition ends and UnLock
    /// runs. Controller c1 takes the 0-based page, and the page's controller gets focus.
    /// </summary>
    public void choosePage(int _index,bool control = false)
    {
        if (_index < 1 || _index > mapPageList.Count)
        {
            return;
        }
        if (!mapPageList[_index - 1].hasinitfrist)
        {
            mapPageList[_index - 1].Refresh();
        }

        if(control)
        {
            UIControlG.CanResponseKeyControlUITV = false;
            mapPageList[_index - 1].gcom.GetTransition("open").Play(UnLock);
        }

        pagIndex = _index;
        UpArrow.visible = true;
        DownArrow.visible = true;
        refreshArrowStat();
        SetControllerState("c1", pagIndex - 1);
        UIControlG.GetInstance().changeTopUI(mapPageList[pagIndex - 1].transform.gameObject);
    }

    void UnLock()
    {
        UIControlG.CanResponseKeyControlUITV = true;
    }

    /// <summary>
    /// Frees unused assets, and forces a collection unless skiploading is set, before the base
    /// close.
    /// </summary>
    public override void Close()
    {


        Resources.UnloadUnusedAssets();
        if (!GameManager.GetInstance().skiploading)
        {
            GC.Collect();
        }


        base.Close();
    }

    /// <summary>
    /// Finds the map and chapter holding levelid across all map scenes. The break leaves only the
    /// level loop, so if an id repeats, the last match wins. The map id is used as the page number
    /// and must lie in 1..page count; otherwise page 1 is shown with no chapter.
    /// </summary>
    public void RefreshWithLevelID(int levelid, bool openChapter)
    {
        Show(true);
        int fixMapID = 0, fixChapterID = 0;
        for(int i = 0; i < GameManager.GetInstance().localdata.mapscenes.Count; i++)
        {
            for(int j = 0; j < GameManager.GetInstance().localdata.mapscenes[i].ChapterList.Count; j++)
            {
                for(int k = 0; k < GameManager.GetInstance().localdata.mapscenes[i].ChapterList[j].LevelList.Count; k++)
                {
                    if(GameManager.GetInstance().localdata.mapscenes[i].ChapterList[j].LevelList[k].id == levelid)
                    {
                        fixMapID = GameManager.GetInstance().localdata.mapscenes[i].id;
                        fixChapterID = GameManager.GetInstance().localdata.mapscenes[i].ChapterList[j].id;
                        break;
                    }
                }
            }
        }
        UnityEngine.Debug.Log("RefreshWithLevelID ~~" + fixMapID + " " + fixChapterID+" "+levelid);
        if (fixMapID > 0 && fixMapID <= mapPageList.Count && fixChapterID > 0)
        {
            mapGList.ScrollToView(fixMapID - 1, false, true);
            choosePage(fixMapID,false);
            if (openChapter)
                mapPageList[pagIndex - 1].openChapterID(fixChapterID,levelid);
            else
                mapPageList[pagIndex - 1].chooseChapterID(fixChapterID);
        }
        else
        {
            choosePage(1,false);
        }
        // Controller c2 switches to 1 once a second map is unlocked.
        if (GameManager.GetInstance().savedata.NewMapSceneID >= 2)
        {
            SetControllerState("c2", 1);
        }
        // Every page except the chosen one (the target map's, or page 1 when the target was not
        // found) is hidden.
        for (int i = 0; i < mapPageList.Count; i++)
        {
            if (i != pagIndex - 1)
            {
                mapPageList[i].gcom.visible = false;
            }
        }
    }

    /// <summary>
    /// End of the open transition: key input comes back and guides 02 and 03 continue if not over.
    /// </summary>
    private void CheckGuide()
    {
        UIControlG.CanResponseKeyControlUITV = true;
        if (!Guide02.GetInstance().guideOver)
        {
            Guide02.GetInstance().GoOnGuide();
        }
        if (!Guide03.GetInstance().guideOver)
        {
            Guide03.GetInstance().GoOnGuide();
        }
    }

    /// <summary>
    /// Waits five end-of-frame yields before playing "openAct".
    /// </summary>
    System.Collections.IEnumerator OpenAnimation()
    {
        for (int i = 0; i < 5; i++)
            yield return new WaitForEndOfFrame();
        gcom.GetTransition("openAct").Play(CheckGuide);
    }

    /// <summary>
    /// Hiding does not call base.Show(false) at once: WaitClose plays "closeAct" first and
    /// DisposeAct finishes the hide. Key input stays off during that time.
    /// </summary>
    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            UIPackage.AddPackage("ui/chooselevel");
            GComponent c = UIPackage.CreateObject("chooselevel", "ChooseLevelPanel").asCom;
            GRoot.inst.AddChild(c);
            Init(c);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        if (b)
        {
            base.Show(b);
            MainMenu.GetInstance().gcom.visible = false;
            UIControlG.CanResponseKeyControlUITV = false;
            UIControlG.GetInstance().addUI(this.transform.gameObject);
            AudioManager.GetInstance().ChangeBGM("04_worldmap_bgm_loop");
            mono.StartCoroutine(OpenAnimation());
        }
        else
        {
            mono.StartCoroutine(WaitClose());
            UIControlG.CanResponseKeyControlUITV = false;
		}
    }

    /// <summary>
    /// Skips the closing transition and its wait.
    /// </summary>
    public void CloseImmediately()
    {
        DisposeAct();
    }

    System.Collections.IEnumerator WaitClose()
    {
        for (int i = 0; i < 5; i++)
            yield return new WaitForEndOfFrame();
        gcom.GetTransition("closeAct").Play(DisposeAct);
    }

    /// <summary>
    /// Needs pagIndex ≥ 1, since it unregisters the current page's GameObject. Then it restores the
    /// pub music, removes the package and disposes.
    /// </summary>
    void DisposeAct()
    {
        base.Show(false);
        UIControlG.CanResponseKeyControlUITV = true;
        AudioManager.GetInstance().ChangeBGM("08_pub_bgm_loop");
		UIControlG.GetInstance().closeUI(mapPageList[pagIndex-1].transform.gameObject);
		UIPackage.RemovePackage("ui/chooselevel");
		Dispose();
    }

    /// <summary>
    /// Checks the first NewChapterID entries of chaptersaves, so that list must hold at least that
    /// many. The battle button's red point lights on the first chapter with a box reward.
    /// </summary>
    public bool RefreshRedPoint()
    {
        MainMenu.GetInstance().battlebtn.asCom.GetController("redpoint").selectedIndex = 0;
        for (int i = 0; i < GameManager.GetInstance().savedata.NewChapterID; i++)
        {
			var chapterid = GameManager.GetInstance().savedata.chaptersaves[i].id;
			if (GameManager.GetInstance().savedata.HaveChapterBoxReward(chapterid))
			{
				MainMenu.GetInstance().battlebtn.asCom.GetController("redpoint").selectedIndex = 1;
                return true;
			}
        }
        return false;
    }
}
