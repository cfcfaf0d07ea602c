/*
 * Shows a leaderboard that places the player among a list of AI entries. InitData wraps each row
 * of the "TopRank" and "MyRank" grids in a topinfoUI. Refresh then works out the player's position
 * in ranklist and fills both the top rows and a window of rows around the player. Show builds the
 * panel, its rows and its scene background on first use. On hide it removes the package and
 * disposes the panel, so the next Show rebuilds everything.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameClient;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

public class TopPanel : GPanelBase
{
    private static TopPanel _instance;

    /// <summary>
    /// 排行榜
    /// </summary>
    private List<topinfoUI> toplist = new List<topinfoUI>();
    /// <summary>
    /// 我的排行榜
    /// </summary>
    private List<topinfoUI> mytoplist = new List<topinfoUI>();

    /// <summary>
    /// AI entries, taken from local data the first time InitData runs while this list is empty.
    /// </summary>
    private List<AiInfo> ranklist = new List<AiInfo>();

    public TopPanel()
    {
    }

    public static TopPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TopPanel();
        }
        return _instance;
    }

    public void InitData()
    {
        if (ranklist.Count == 0)
        {
            ranklist = GameManager.GetInstance().localdata.ais;
        }
        // Rows are rebuilt from the current grids on every build, so wrappers left from an
        // earlier, disposed panel are dropped first.
        toplist.Clear();
        mytoplist.Clear();

        GList topGrid = gcom.GetChild("TopRank").asCom.GetChild("grid").asList;
        if (topGrid != null)
        {
            foreach (GObject temp in topGrid.GetChildren())
            {
                topinfoUI tempui = new topinfoUI();
                tempui.Init(temp.asCom);
                toplist.Add(tempui);
            }
        }

        var myGrid = gcom.GetChild("MyRank").asCom.GetChild("grid").asList;
        if (myGrid != null)
        {
            foreach (GObject temp in myGrid.GetChildren())
            {
                topinfoUI tempui = new topinfoUI();
                tempui.Init(temp as GComponent);
                mytoplist.Add(tempui);
            }
        }
    }

    public override void Init(GComponent c)
    {
        base.Init(c);
        // The ControlUITVG component handles button navigation for this panel; the close button is
        // registered as its back button.
        ControlUITVG ctrl = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject closeBtn = c.GetChild("CloseBtn");
        closeBtn.onClick.Add(Close);
        ctrl.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);

        // Instantiates a scene prefab and shows it inside the "back" graph through a GoWrapper.
        GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("hylm/scene/pvp")) as GameObject;
        GoWrapper wrapper = new GoWrapper(obj);
        gcom.GetChild("back").asGraph.SetNativeObject(wrapper);
    }

    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            FairyGUI.UIPackage.AddPackage("ui/top");
            GComponent panel = UIPackage.CreateObject("top", "TopPanel").asCom;
            GRoot.inst.AddChild(panel);
            Init(panel);
            InitData();
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }

        // base.Show runs after the build branch, so a hidden or disposed panel is recreated before
        // it is shown again.
        base.Show(b);
        if (b)
        {
            Refresh(GameManager.GetInstance().savedata.account.nickname, GameManager.GetInstance().savedata.account.rank);
            UIControlG.GetInstance().addUI(transform.gameObject);

        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            UIPackage.RemovePackage("ui/top");
            // Disposing on hide clears gcom, which makes the next Show take the build branch
            // again.
            Dispose();
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="myname"></param>
    /// <param name="myRank"></param>
    public void Refresh(string myname, int myRank)
    {
        // Starts one past the last AI, the position used when the player's rank beats no entry.
        // The search treats ranklist as ordered from highest rank value to lowest and stops at the
        // first AI whose rank is lower than the player's. Ties place the player after them.
        // Example: ranks [30, 25, 20] with myRank 25 skip 30 and 25 and stop at index 2, giving
        // position 3.
        int mylistid = ranklist.Count + 1;
        //先从大到小获取自己对应的位置
        for (int i = 0; i < ranklist.Count; i++)
        {
            if (myRank > ranklist[i].rank)
            {
                mylistid = i + 1;
                break;
            }
        }
        Debug.Log("自己排名" + mylistid);
        int id = 0;
        // Row numbers run 1..toplist.Count. The row matching the player's position shows the
        // player, and id advances only on AI rows, so every later AI moves down one row. ranklist
        // must therefore hold enough entries to fill every remaining row.
        for (int i = 0; i < toplist.Count; i++)
        {
            if ((i + 1) == mylistid)
            {
                toplist[i].Refresh(i + 1, myname, myRank,true);
            }
            else
            {
                toplist[i].Refresh(i + 1, ranklist[id].name, ranklist[id].rank, false);
                id++;
            }
        }

        if (mytoplist.Count > 0)
        {
            //向前去9个
            List<AiInfo> tempranklist = new List<AiInfo>();
            // Walks backwards from the AI just above the player and collects at most 9 entries.
            // Those AIs keep their own positions (i + 1) because they rank above the player.
            for (int i = mylistid - 1 - 1; i >= 0; i--)
            {
                AiInfo tempai = new AiInfo();
                tempai.id = i + 1;
                tempai.name = ranklist[i].name;
                tempai.rank = ranklist[i].rank;
                tempranklist.Add(tempai);
                if (tempranklist.Count >= 9)
                {
                    break;
                }
            }
            // Reversing restores ascending order before the player's entry is appended.
            tempranklist.Reverse();
            AiInfo myai = new AiInfo();
            myai.id = mylistid;
            myai.name = myname;
            myai.rank = myRank;
            tempranklist.Add(myai);

            // AIs from the player's position onward are shifted down by one (id i + 2) because the
            // player takes their slot. Example: position 3 gives ids 1, 2, then the player as 3,
            // then AIs as ids 4 to 10, stopping once the window reaches 10 entries.
            for (int i = mylistid - 1; i < ranklist.Count; i++)
            {
                AiInfo tempai = new AiInfo();
                tempai.id = i + 2;
                tempai.name = ranklist[i].name;
                tempai.rank = ranklist[i].rank;
                tempranklist.Add(tempai);
                if (tempranklist.Count >= 10)
                {
                    break;
                }
            }
            // mytoplist must not hold more rows than tempranklist, which has at most 10.
            for (int i = 0; i < mytoplist.Count; i++)
            {
                // The row whose id equals the player's position is flagged as the player's own
                // row.
                mytoplist[i].Refresh(tempranklist[i].id, tempranklist[i].name, tempranklist[i].rank, tempranklist[i].id == mylistid);
            }
        }
    }
}

/// <summary>
/// Wraps a single leaderboard row, writing its position, name and rank title and choosing its
/// highlight state.
/// </summary>
public class topinfoUI : GPanelBase
{


    public void Refresh(int id, string name, int rank,bool self,bool isLittle = false)
    {
        gcom.GetChild("rank").asTextField.text = id + string.Empty;
        gcom.GetChild("playerName").asTextField.text = name + string.Empty;
        // rank is 1-based here, so rank 1 reads entry 0 of the local ranks table.
        gcom.GetChild("level").asTextField.text = GameManager.GetInstance().localdata.ranks[rank-1].name;
        // Positions 1 to 3 select controller states 1 to 3, and any other row that is the player's
        // selects state 4. Other rows leave the controller as it was.
        if (id >= 1 && id <= 3) {
            SetControllerState("c1", id);
        } else if (self){
            SetControllerState("c1",4);
        }
    }
}
