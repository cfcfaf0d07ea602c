/*
 * Hero detail view: Init caches named children of a FairyGUI component once, and each Refresh
 * fills them for one hero at a given level from static hero info and the player's save. When the
 * layout has an icon graph, the hero's Spine skeleton is instantiated and embedded, playing its
 * idle loop. Stats come from GameManager.GetHeroAttribute. Up to three skill slots each show
 * either the unlocked skill or a red note giving the level or step still needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class HeroDetail : GPanelBase {
    GTextField nameText;

    GGraph iconGraph;
    GGraph fxGraph;

    GTextField attText;
    GTextField defText;
    GTextField hpText;
    GTextField speedText;
    GTextField lvText;
    GComponent stepCom;
    GTextField fightpowerText;
    GLoader quaSprite;
    GLoader headicon;
    GLoader headQua;
    /// <summary>
    /// Skill slot components skill1 to skill3 in order, holding only those present in the layout.
    /// </summary>
    List<GComponent> skilllist = new List<GComponent>();
    public HeroDetail(){

    }

    public override void Init(GComponent c){
        base.Init(c);
        // Clearing first keeps a repeated Init from adding the slots twice.
        skilllist.Clear ();
        nameText = gcom.GetChild ("Name").asTextField;
        if (gcom.GetChild ("icon") != null) {
            iconGraph = gcom.GetChild ("icon").asGraph;
        }
        if (gcom.GetChild ("fx") != null) {
            fxGraph = gcom.GetChild ("fx").asGraph;
        }
        // headQua is read only when headicon exists, so a layout must carry both or neither.
        if (gcom.GetChild ("headicon") != null) {
            headicon = gcom.GetChild ("headicon").asLoader;
            headQua = gcom.GetChild ("headQua").asLoader;
        }
        if (gcom.GetChild ("step") != null) {
            stepCom=gcom.GetChild ("step").asCom;
        }
        hpText = gcom.GetChild ("Life").asTextField;
        attText = gcom.GetChild ("Att").asTextField;
        defText = gcom.GetChild ("Def").asTextField;
        speedText = gcom.GetChild ("Move").asTextField;
        lvText = gcom.GetChild ("lv").asTextField;
        fightpowerText = gcom.GetChild ("fightpower").asTextField;
        for (int i = 0; i < 3; i++) {
            if (c.GetChild ("skill" + (i + 1)) != null) {
                skilllist.Add (c.GetChild ("skill" + (i + 1)).asCom);
            }
        }
    }

    public void Refresh(int heroid)
    {
        // Uses the saved level, so the hero must already have a save.
        Refresh(heroid,GameManager.GetInstance().savedata.GetHeroSave(heroid).lv);
    }

    public void Refresh(int heroid,int lv)
    {
        if (iconGraph != null) {
            // The prefab path is built from the hero id; id 3, for example, loads "hylm/hero03".
            GameObject hero = (GameObject)GameObject.Instantiate (Resources.Load ("hylm/hero0" + heroid));
			SkeletonAnimation skeleton =  hero.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
            skeleton.transform.localScale = new Vector3 (100, 100, 100);
            skeleton.state.SetAnimation (0, "idle", true);

            GoWrapper go = new GoWrapper (skeleton.gameObject);

            iconGraph.SetNativeObject(go);
            // The loaded prefab root is destroyed after its skeleton child has been wrapped into
            // the graph.
            GameObject.Destroy (hero);
        }

        HeroInfo info = GameManager.GetInstance().localdata.GetHeroInfo(heroid);
        HeroSave save = GameManager.GetInstance().savedata.GetHeroSave(heroid);

        if(headicon!=null){
            headicon.url = "ui://Lib/" + info.icon;
            headQua.url = GameManager.GetInstance().GetQualityKUrl(info.quality);
        }

        if (stepCom != null) {
            // The step value selects the step controller page directly, so step N shows page N.
            stepCom.GetController ("c1").SetSelectedIndex (save.step);
        }
        nameText.text = info.name;
        if (GetController("c2") != null)
        {
            SetControllerState("c2", (int)info.quality);
        }
        lvText.text="等级"+lv;
		Attribute attr = GameManager.GetInstance ().GetHeroAttribute (save.id, lv, save.step);
        hpText.text = "生命:" + attr.maxhp + "";
        attText.text = "攻击:" + attr.att + "";
        defText.text = "防御:" + attr.def + "";
        speedText.text = "速度:" + attr.speed + "";
        fightpowerText.text = "战斗力:" + attr.fightpower + "";
        // Skill entries beyond the cached slots are skipped; a hero with four skills in a
        // three-slot layout shows the first three.
        for (int i = 0; i < info.skilllist.Count; i++) {
            if (i < skilllist.Count) {
                SkillInfo skill = GameManager.GetInstance().localdata.GetSkillInfo(info.skilllist[i]);
                skilllist [i].icon = "ui://Lib/" + skill.icon;
                skilllist [i].text = skill.note;
                // Unlocking needs the saved level to reach unlocklv and the saved step to reach
                // unlockstep; c1 page 0 with c3 set to quality marks it open, and c1 page 1 with
                // c3 page 0 marks it locked.
                if (save.lv >= skill.unlocklv) {
                    if (save.step >= skill.unlockstep){
                        skilllist [i].GetController ("c1").SetSelectedIndex (0);
                        skilllist [i].GetController ("c3").SetSelectedIndex ((int)info.quality);
                        skilllist [i].GetChild ("name").asTextField.text = skill.name;
                        // The title's value variable gets the attack percent, so 150 renders as
                        // "150%".
                        skilllist [i].GetChild ("title").asTextField.SetVar("value",skill.attackpercent+"%").FlushVars();
                    }else{
                        skilllist [i].GetController ("c1").SetSelectedIndex (1);
                        skilllist [i].GetController ("c3").SetSelectedIndex (0);

                        // One star image is appended per required step; unlockstep 3, for example,
                        // puts three icons inside the red note.
                        string str = skill.name + "   [color=#F75659]( ";
                        for (int j = 0; j < skill.unlockstep; j++) {
                            str += "<img src='ui://Lib/UI_SL_xx2' width='22' height='22'/>";
                        }
                        str += " 开启技能 )[/color]";

                        skilllist [i].GetChild ("name").asTextField.text = str;
                    }
                } else {
                    skilllist [i].GetController ("c1").SetSelectedIndex (1);
                    skilllist [i].GetController ("c3").SetSelectedIndex (0);
                    // The level-locked note names the required level instead of showing stars.
                    skilllist [i].GetChild ("name").asTextField.text = skill.name + "   [color=#F75659]( 等级" + skill.unlocklv + " 开启技能 )[/color] ";
                }
            }
        }
        if(gcom.GetController("c1")!=null)
        {
            // The c1 page is the skill count minus one; two skills, for example, select page 1.
            SetControllerState("c1", info.skilllist.Count - 1);
        }
    }
}
