/*
 * One button in the hero chooser. Refresh binds it to a saved hero and draws the icon, name,
 * level, quality and battle slot, while TV-focus choose and click forward that hero to
 * ChooseHeroPanel.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class ChooseHeroBtn : GPanelBase {
    public HeroSave herosave;
    public ChooseHeroBtn(){

    }

    public override void Init(GComponent c){
        base.Init (c);
        // Only components that carry a TVBtnG get the choose and click handlers.
        TVBtnG btn = c.displayObject.gameObject.GetComponent<TVBtnG> ();
        if (btn) {
            btn.tvonchoose=OnChoose;
			c.onClick.Add (OnClick);
        }
    }

    public void Refresh(HeroSave save,ChooseHeroType type)
    {
        Show (true);
        herosave = save;
        HeroInfo info = GameManager.GetInstance().localdata.GetHeroInfo(save.id);
        gcom.icon= "ui://Lib/"+info.icon;
        gcom.text = info.name;
        gcom.GetChild("lv").text = "Lv" + save.lv;
        SetControllerState("c2", (int)info.quality);
        // IsOnBattle gives the hero's team slot, with 0 meaning not placed; slot 2, for example,
        // writes "2" plus the slot suffix into pos.
        int pos = GameManager.GetInstance().savedata.IsOnBattle(save.id);
        // Team mode uses c1 page 1 and shows the hei overlay for heroes already placed, while
        // train mode uses page 0 and leaves hei as it was.
        if(type== ChooseHeroType.TEAM)
        {
            SetControllerState("c1", 1);
            if (pos == 0)
            {
                gcom.GetChild("hei").visible = false;
            }
            else
            {
                gcom.GetChild("hei").visible = true;
            }
        }
        else if(type== ChooseHeroType.TRAIN)
        {
            SetControllerState("c1", 0);
        }

        if (pos == 0)
        {
            gcom.GetChild("pos").asTextField.text = "";
        }
        else
        {
            gcom.GetChild("pos").asTextField.text = "" + pos + "号位";
        }
    }

    public void OnChoose()
    {
        // A button with no bound hero, or with an id of 0 or below, does nothing.
        if (herosave != null && herosave.id > 0) {
            ChooseHeroPanel.GetInstance ().ChooseHero (transform.GetComponent<TVBtnG> ().btnIndex, true, herosave.id);
        }
    }

	void OnClick()
	{
		if(herosave!=null&&herosave.id>0)
		{
            ChooseHeroPanel.GetInstance().ClickHero(herosave);
        }
	}
}
