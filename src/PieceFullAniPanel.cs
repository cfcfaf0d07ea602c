/*
 * Plays a short reveal for one piece of equipment before PieceFullPanel shows it. Refresh shows
 * the panel, fills slots Item01 to Item07 with the item's icon and quality frame, and puts a
 * PowerupGlow effect into the fx graph. The openAct set at build time then hides and disposes this
 * panel and passes the stored equipment to PieceFullPanel.refresh.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class PieceFullAniPanel : GPanelBase
{
    EquipInfo reward;
    static PieceFullAniPanel _instance;
    public static PieceFullAniPanel GetInstance()
    {
        if (_instance == null)
            _instance = new PieceFullAniPanel();
        return _instance;
    }
	public void Refresh (EquipInfo reward)
    {
        // Show comes first so that gcom exists before its children are read.
        Show(true);
        this.reward = reward;
        for (int i = 1; i <= 7; i++)
        {
            // The c1 page is 4 minus the quality's enum value; for example, a value of 1 selects
            // page 3.
            gcom.GetChild("Item0" + i).asCom.GetController("c1").selectedIndex = 4 - (int)reward.quality;
            gcom.GetChild("Item0" + i).icon = "ui://Lib/" + reward.icon;
        }

        GameObject glow = Object.Instantiate(Resources.Load("hylm/fx/PowerupGlow")) as GameObject;
        GoWrapper wrapper = new GoWrapper(glow);
        gcom.GetChild("fx").asGraph.SetNativeObject(wrapper);
    }
    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            if (UIPackage.GetByName("rewardget") == null)
            {
                UIPackage.AddPackage("ui/rewardget");
            }
            GComponent tempCom = UIPackage.CreateObject("rewardget", "PieceFullAniPanel").asCom;
            GRoot.inst.AddChild(tempCom);
            Init(tempCom);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();

            // The lambda reads the reward field only when it runs, so it passes the equipment from
            // the latest Refresh even though it is created once per build.
            openAct = () =>
            {
                Show(false);
                PieceFullPanel.GetInstance().refresh(reward);
            };
        }
        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            Dispose();
        }
    }
}
