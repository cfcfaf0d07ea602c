/*
 * Fills an account header from the saved account and GameManager, and its second Refresh overload
 * switches the same panel to show another player's leader, nickname and fight power.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.UI;

public class AccountUI : GPanelBase {

    public AccountUI()
    {

    }

    public override void Init(GComponent c)
    {
        base.Init(c);
    }


    public void Refresh(){
        // Each child is looked up by name and skipped when absent, so one method serves layouts
        // that carry only some of these fields.
        if(gcom!=null)
        {
            if(gcom.GetChild("diamond")!=null)
            {
                gcom.GetChild("diamond").text = GameManager.GetInstance().savedata.account.diamond + "";
            }
            if(gcom.GetChild("coin")!=null)
            {
                gcom.GetChild("coin").text = GameManager.GetInstance().savedata.account.coin + "";
            }

            if(gcom.GetChild("nickname")!=null)
            {
                gcom.GetChild("nickname").text = GameManager.GetInstance().savedata.account.nickname+"";
            }
            if(gcom.GetChild("fightpower")!=null)
            {
				gcom.GetChild("fightpower").text=GameManager.GetInstance().GetFightPower()+"";
            }
            if(gcom.GetChild("power")!=null)
            {
                // Power is shown as current over maximum; for example, 35 and 120 give "35/120".
                gcom.GetChild("power").text = GameManager.GetInstance().savedata.account.power + "/" + GameManager.GetInstance().MaxPower;
            }
			if(gcom.GetChild("leader")!=null)
			{
				gcom.GetChild("leader").asLoader.url=GameManager.GetInstance().GetTeamLeader();
			}
        }
    }

    public void Refresh(string leader,string nickname,int fightpower)
    {
        if (gcom != null)
        {
            // Controller c2 page 1 selects the alternate view filled next; leader2, nickname2 and
            // fightpower2 must exist, since they are not looked up with a check.
            SetControllerState("c2", 1);
            gcom.GetChild("leader2").scaleX = 1f;
            gcom.GetChild("leader2").asLoader.url = leader;
            gcom.GetChild("nickname2").text = nickname + "";
            gcom.GetChild("fightpower2").text = fightpower + "";
        }
    }
}
