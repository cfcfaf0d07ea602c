/*
 * Keeps the player's save state in memory and writes most changes through to a local SQLite file.
 * Init copies a template database from streaming assets into the persistent data folder when none
 * exists or a fresh save is asked for, then LoadSaveData reads every table into the public lists
 * and the account object. Nearly every mutator changes the in-memory object first, then opens the
 * database, runs one or two statements and closes it again, so no connection stays open between
 * calls. Level, chapter and map-scene saves are built from static data reached through
 * GameManager, which must already be loaded when Init runs. paystrInfo records pending payment
 * orders between sessions.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.IO;
using System.Linq;

public class SaveData
{

    /// <summary>
    /// One SQLiteDB object shared by every method; each operation opens it on the path in saveData
    /// and closes it before returning.
    /// </summary>
    private SQLiteDB db = new SQLiteDB();
    /// <summary>
    /// When not empty this replaces Application.persistentDataPath as the root of the "/hylm/"
    /// folder; set it before Init, which reads it both to create the folder and to build the
    /// database path.
    /// </summary>
    public string persistendatapath = string.Empty;

    /// <summary>
    /// In-memory copy of the Account row; fields such as teamlist, rank and guide are decoded from
    /// comma-separated strings in LoadSaveData.
    /// </summary>
    public Account account = new Account();
    /// <summary>
    /// The lists below are appended to while loading and never cleared there, so each one holds
    /// exactly what one LoadSaveData pass read plus later additions.
    /// </summary>
    public List<HeroSave> herolist = new List<HeroSave>();
    public List<EquipSave> equiplist = new List<EquipSave>();
    public List<EquipPieceSave> equippiecesaves = new List<EquipPieceSave>();
    public List<LevelSave> levelsaves = new List<LevelSave>();
    public List<ChapterSave> chaptersaves = new List<ChapterSave>();
    public List<MapSceneSave> mapscenesaves = new List<MapSceneSave>();
    public List<TrainSave> trainsaves = new List<TrainSave>();
    /// <summary>
    /// One entry per static chapter, in chapter order; ChapterSave objects built in
    /// InitLevelSceneData point at these same entries.
    /// </summary>
    public List<ChapterRewardStat> chapterrewardstats = new List<ChapterRewardStat>();
    /// <summary>
    /// Filled from the PayStrList table only when GSDKpay.IsCheckOrder is true and
    /// GSDKpay.IsInternalNetwork is false; otherwise it starts empty each session.
    /// </summary>
    public List<paystrInfo> paystrList = new List<paystrInfo>();


    /// <summary>
    /// Position of the next level to play; start at 1 and are overwritten by RefreshLevelRecord
    /// only when the static data returns a positive next level id.
    /// </summary>
    public int NewMapSceneID = 1;
    public int NewChapterID = 1;
    public int NewLevelID = 1;

    /// <summary>
    /// Full path of the live database file, set in Init; every db.Open call uses it, so no other
    /// method that touches the database works before Init has run.
    /// </summary>
    private string saveData = string.Empty;


    public SaveData()
    {

    }

    /// <summary>
    /// Passing newdata as true overwrites an existing save with the template and triggers the
    /// new-player grants below. The setter calls after db.Close each open their own connection,
    /// which is why they come after loading has finished.
    /// </summary>
    public void Init(bool newdata)
    {
        // Blocks until the whole template file has been read; null bytes skip the copy step
        // entirely and the existing file at dbPath is used as it is.
        byte[] bytes = this.DatabaseData("savedata.db");

        string dbPath = this.LiveDatabasePath("savedata.db");

        saveData = dbPath;
        Debug.Log(dbPath);
        bool createNewData = false;
        //第一步复制储存数据
        if (bytes != null)
        {
            // The copy runs only when no save file exists yet or a reset was asked for;
            // createNewData remembers this so the starting grants below are given once per fresh
            // file.
            if (!File.Exists(dbPath) || newdata)
            {
                createNewData = true;

                if (persistendatapath != string.Empty)
                {
                    // The folder must exist before FileStream can create the file inside it;
                    // CreateDirectory does nothing when it is already there.
                    Directory.CreateDirectory(persistendatapath + "/hylm/");
                }
                else
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "/hylm/");
                }

                // A failed write is only logged; Init still goes on and opens whatever file is at
                // the path.
                try
                {
                    using (FileStream fs = new FileStream(dbPath, FileMode.Create, System.IO.FileAccess.Write))
                    {
                        fs.Write(bytes, 0, bytes.Length);
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }

            }
        }

        db.Open(saveData);

        // Reads every table while the connection opened just above is held; it must finish before
        // db.Close since the queries use that connection.
        LoadSaveData();

        db.Close();

        //修复bug
        if (account.isAIBattling == 1)
        {
            MinusRankStar();
        }
        SetAIBattling(false);

        // New-save grants: ten free mop-ups, power raised by MaxPower on top of the template
        // value, hero 1 placed in the team, and an Action JSON whose five counters start at zero
        // so the counter methods later find their keys.
        if (createNewData)
        {
            SetFreeMopUpCount(10);
            AddPower(GameManager.GetInstance().MaxPower);

            AddHeroSaveById(1, true);

            JsonData obj = new JsonData();
            obj["clicksendbtn"] = 0;
            obj["buysend"] = 0;
            obj["clicksendherobtn"] = 0;
            obj["buysendhero"] = 0;
            obj["pay"] = 0;
            SetAction(obj.ToJson());
        }
    }

    /// <summary>
    /// Reads the Account, Hero, Equip, EquipPiece, Train, optional PayStrList, Chapter and Level
    /// tables in turn, releasing each query before starting the next, then links level and chapter
    /// saves into the map hierarchy. Expects db to be open already.
    /// </summary>
    void LoadSaveData()
    {
        SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM Account");

        // Only the first Account row is read; if the table is empty the account keeps its default
        // field values.
        if (query.Step())
        {
            this.account.coin = query.GetInteger("Coin");
            this.account.diamond = query.GetInteger("Diamond");
            this.account.accountlv = query.GetInteger("AccountLV");
            this.account.power = query.GetInteger("Power");

            string timestr = query.GetString("PowerRecoverTime");
            // "0" marks a time never set and becomes DateTime.MinValue; any other text is parsed
            // with DateTime.Parse under the current culture, matching the DateTime.ToString calls
            // that store these columns.
            if (timestr == "0")
            {
                account.powerRecoverTime = (DateTime.MinValue);
            }
            else
            {
                account.powerRecoverTime = (DateTime.Parse(timestr));
            }

            string begintimestr = query.GetString("PowerRecoverBeginTime");
            if (begintimestr == "0")
            {
                account.powerRecoverBeginTime = (DateTime.MinValue);
            }
            else
            {
                account.powerRecoverBeginTime = (DateTime.Parse(begintimestr));
            }
            account.logindate = query.GetString("LoginDate");
            account.nickname = query.GetString("NickName");
            account.uid = query.GetString("UID");
            account.freemopupcount = query.GetInteger("FreeMopUpCount");

            // Team holds one hero id per slot, comma-separated, with 0 for an empty slot:
            // "0,1,0,0,0,0,0,0,0" puts hero 1 in slot 2. SetHeroOn(int) looks at slots up to 9, so
            // the string is expected to hold nine entries.
            string teamids = query.GetString("Team");
            string[] ids = teamids.Split(',');
            int i = 0;
            for (i = 0; i < ids.Length; i++)
            {
                account.teamlist.Add(int.Parse(ids[i]));
            }



            // Rank is stored as "rank,stars", so "3,2" loads as rank 3 with two stars; the rank
            // methods below write it back in the same form.
            string rankstr = query.GetString("Rank");
            ids = rankstr.Split(',');
            account.rank = int.Parse(ids[0]);
            account.rankstar = int.Parse(ids[1]);

            // Guide is a comma-separated list of flags; SetGuide and SetSpeedGuideOver index
            // entries 0 to 4, so five values are expected.
            string guidestr = query.GetString("Guide");
            foreach (string g in guidestr.Split(','))
            {
                account.guide.Add(int.Parse(g));
            }

            // Raw JSON text of action counters; the counter methods parse it, change one key and
            // store the whole string again through SetAction.
            account.action = query.GetString("Action");

            account.isAIBattling = query.GetInteger("IsAIBattling");

            account.cdk_uid = query.GetString("cdk_uid");
            account.AccountID = query.GetString("AccountID");

            account.teamRedPoint = query.GetInteger("TeamRedPoint");
            account.highestRank = query.GetInteger("HighestRank");





        }
        query.Release();

        query = new SQLiteQuery(db, "SELECT * FROM Hero");
        while (query.Step())
        {
            HeroSave hs = new HeroSave();
            hs.id = query.GetInteger("ID");
            hs.lv = query.GetInteger("Lv");
            hs.step = query.GetInteger("Step");
            this.herolist.Add(hs);
        }
        query.Release();


        // Ordering by ID keeps equiplist in id order after loading; items added later are appended
        // at the end.
        query = new SQLiteQuery(db, "SELECT * FROM Equip Order By ID");
        while (query.Step())
        {
            EquipSave es = new EquipSave();
            es.id = query.GetInteger("ID");
            es.lv = query.GetInteger("Lv");
            es.step = query.GetInteger("Step");
            es.host = query.GetInteger("Host");
            es.hostpos = query.GetInteger("HostPos");
            this.equiplist.Add(es);
        }
        query.Release();

        query = new SQLiteQuery(db, "SELECT * FROM EquipPiece Order By ID");
        while (query.Step())
        {
            EquipPieceSave es = new EquipPieceSave();
            es.id = query.GetInteger("ID");
            es.count = query.GetInteger("Count");

            this.equippiecesaves.Add(es);
        }
        query.Release();

        //SELECT * FROM Train
        query = new SQLiteQuery(db, "SELECT * FROM Train");
        // Each Train row is one training slot; HeroID 0 means the slot is free.
        while (query.Step())
        {
            TrainSave ts = new TrainSave();
            ts.id = query.GetInteger("ID");
            ts.heroid = query.GetInteger("HeroID");
            ts.traintime = query.GetString("TrainTime");
            ts.targetlv = query.GetInteger("TargetLv");
            ts.monsterid = query.GetInteger("MonsterID");
            trainsaves.Add(ts);
        }

        // When this branch runs, the Train query is released here and the PayStrList query is
        // released by the Release after the block; otherwise that later Release frees the Train
        // query.
        if (GSDKpay.IsCheckOrder && !GSDKpay.IsInternalNetwork)
        {
            query.Release();
            query = new SQLiteQuery(db, "SELECT * FROM PayStrList");
            while (query.Step())
            {
                paystrInfo info;
                info = new paystrInfo();
                info.count = query.GetInteger("Count");
                info.orderid = query.GetString("OrderIDStr");
                info.propid = query.GetString("PropID");
                // The sent state is not stored in the table, so every loaded order starts as not
                // yet sent.
                info.hasSendMessage = false;
                paystrList.Add(info);
            }
        }

        query.Release();
        //SELECT * FROM Chapter
        query = new SQLiteQuery(db, "SELECT * FROM Chapter");

        // A zero-state entry is made for every static chapter first, so chapters with no saved row
        // still have an entry.
        for (int i = 0; i < GameManager.GetInstance().localdata.chapters.Count; i++)
        {
            ChapterRewardStat stat = new ChapterRewardStat();
            stat.id = GameManager.GetInstance().localdata.chapters[i].id;
            stat.BoxRewardStat = 0;
            chapterrewardstats.Add(stat);
        }

        while (query.Step())
        {
            int chapterid = query.GetInteger("ID");
            int boxrewardstat = query.GetInteger("BoxRewardStat");
            // Rows are placed by position, not by search: chapter ID 4 updates the fourth entry,
            // so chapter ids are expected to run 1, 2, 3 in the same order as the static list.
            chapterrewardstats[chapterid - 1].BoxRewardStat = boxrewardstat;
        }
        query.Release();

        query = new SQLiteQuery(db, "SELECT * FROM Level");

        // Every static level gets a zero-star save first, so GetLevelSave finds all of them even
        // if never played.
        for (int i = 0; i < GameManager.GetInstance().localdata.levels.Count; i++)
        {
            LevelSave save = new LevelSave();
            save.id = GameManager.GetInstance().localdata.levels[i].id;
            save.star = 0;
            save.challengeTimes = 0;
            levelsaves.Add(save);
        }

        while (query.Step())
        {
            int id = query.GetInteger("ID");
            int star = query.GetInteger("Star");
            int challenge = query.GetInteger("ChallengeTimes");
            // A row is applied only when its id is at least the first level's id and at most the
            // number of levels; with 50 levels starting at id 1, a row with ID 51 is skipped.
            if (id >= GameManager.GetInstance().localdata.levels[0].id && id <= GameManager.GetInstance().localdata.levels.Count)
            {
                LevelSave ls = GetLevelSave(id);
                ls.star = star;
                ls.challengeTimes = challenge;
            }
        }
        query.Release();


        // Runs last because it reads the chapterrewardstats and levelsaves entries filled above.
        InitLevelSceneData();
    }

    /// <summary>
    /// Daily reset check, meant to be called after Init. When the stored login date is a different
    /// calendar day, or cannot be parsed, it stamps today and clears every level's challenge count.
    /// </summary>
    public void Login()
    {
        bool issame = false;
        DateTime date;
        if (DateTime.TryParse(account.logindate, out date))
        {
            // The date is compared, year and day. A missing or unparseable date counts as a new
            // day.
            if (date.Date != DateTime.Now.Date)
            {
                issame = false;
            }
            else
            {
                issame = true;
            }
        }

        if (!issame)
        {
            Debug.Log("每日刷新~~~~~~~~~~");
            UpdateLoginDate();
            ResetAllLevelChallengeTimes();
        }

    }

    /// <summary>
    /// The UPDATE has no WHERE clause, so it writes every Account row; LoadSaveData reads only the
    /// first one.
    /// </summary>
    public void SetCdkUid(string ids)
    {
        account.cdk_uid = ids;
        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET cdk_uid=(?)");
        query.Bind(account.cdk_uid);
        query.Step();
        query.Release();

        db.Close();
    }

    public void SetAccountID(string acc)
    {
        account.AccountID = acc;
        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET AccountID=(?)");
        query.Bind(account.AccountID);
        query.Step();
        query.Release();

        db.Close();
    }

    /// <summary>
    /// Raises the stored value by exactly one per call instead of setting a given rank.
    /// </summary>
    public void SetHighestRank()
    {
        account.highestRank++;
        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET HighestRank=" + account.highestRank);
        query.Step();
        query.Release();

        db.Close();
    }

    /// <summary>
    /// Stored as an integer flag; GetHeroByID sets it to 1 whenever a hero new to the save is
    /// added.
    /// </summary>
    public void SetTeamRedPoint(int have)
    {
        account.teamRedPoint = have;
        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET TeamRedPoint=" + have);
        query.Step();
        query.Release();

        db.Close();
    }

    /// <summary>
    /// Sets only the fifth guide flag, then rebuilds and writes all five values so the others are
    /// kept; account.guide needs at least five entries.
    /// </summary>
    public void SetSpeedGuideOver()
    {
        account.guide[4] = 1;

        string guidestr = account.guide[0] + "," + account.guide[1] + "," + account.guide[2] + "," + account.guide[3] + "," + account.guide[4];

        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Guide='"
            + guidestr + "'");
        query.Step();
        query.Release();

        db.Close();
    }

    /// <summary>
    /// Overwrites the first four flags and carries the fifth one over unchanged into the stored
    /// string.
    /// </summary>
    public void SetGuide(int normalGuide, int ArenaGuide, int equipGuide, int starGuide)
    {
        account.guide[0] = normalGuide;
        account.guide[1] = ArenaGuide;
        account.guide[2] = equipGuide;
        account.guide[3] = starGuide;

        string guidestr = account.guide[0] + "," + account.guide[1] + "," + account.guide[2] + "," + account.guide[3] + "," + account.guide[4];

        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Guide='"
            + guidestr + "'");
        query.Step();
        query.Release();

        db.Close();
    }

    /// <summary>
    /// Stored with DateTime.ToString under the current culture; Login reads it back with
    /// DateTime.TryParse, so both must run under the same culture to match.
    /// </summary>
    public void UpdateLoginDate()
    {
        account.logindate = DateTime.Now.ToString();

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET LoginDate='" + account.logindate + "'");
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// A negative count lowers the balance. The statement writes the new total rather than a delta,
    /// so the database ends up equal to the in-memory value. The UI refresh is skipped while no
    /// UIManager instance exists.
    /// </summary>
    public void AddCoin(int count)
    {
        account.coin += count;
        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Coin=" + account.coin);
        query.Step();
        query.Release();

        db.Close();

        if (UIManager.GetInstance())
        {
            UIManager.GetInstance().RefershAccount();
        }
    }

    /// <summary>
    /// Same pattern as AddCoin for the diamond balance, including the optional UI refresh.
    /// </summary>
    public void AddDiamond(int count)
    {
        account.diamond += count;
        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Diamond=" + account.diamond);
        query.Step();
        query.Release();

        db.Close();

        if (UIManager.GetInstance())
        {
            UIManager.GetInstance().RefershAccount();
        }
    }

    /// <summary>
    /// Adds to the account level and writes the total; no UI refresh follows, unlike coins and
    /// diamonds.
    /// </summary>
    public void AddAccountLv(int count)
    {
        account.accountlv += count;
        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET AccountLV=" + account.accountlv);
        query.Step();
        query.Release();

        db.Close();
    }

    /// <summary>
    /// The name is bound as a parameter, so quotes in it need no escaping; the UI is refreshed to
    /// show it.
    /// </summary>
    public void SetNickName(string s)
    {
        account.nickname = s;
        db.Open(saveData);

        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET NickName=(?)");
        query.Bind(s);
        query.Step();
        query.Release();

        db.Close();

        if (UIManager.GetInstance())
        {
            UIManager.GetInstance().RefershAccount();
        }
    }

    /// <summary>
    /// Builds a two-element JSON array and logs its text and count; it reads and writes no save
    /// data.
    /// </summary>
    public void TestSaveJson()
    {
        JsonData obj = new JsonData();
        obj.Add(1);
        obj.Add(2);
        Debug.Log(obj.ToJson());
        Debug.Log(obj.Count);
    }

    /// <summary>
    /// Read-modify-write of one counter in the Action JSON. Unlike AddLoadCount it does not check
    /// the key first, so it relies on the key made in Init for new saves.
    /// </summary>
    public void AddClickSendBtnCount()
    {
        JsonData obj = JsonMapper.ToObject(account.action);
        int i = int.Parse(obj["clicksendbtn"].ToString());
        obj["clicksendbtn"] = i + 1;
        SetAction(obj.ToJson());
    }

    public void AddBuySendCount()
    {
        JsonData obj = JsonMapper.ToObject(account.action);
        int i = int.Parse(obj["buysend"].ToString());
        obj["buysend"] = i + 1;
        SetAction(obj.ToJson());
    }

    public void AddClickSendHeroBtnCount()
    {
        JsonData obj = JsonMapper.ToObject(account.action);
        int i = int.Parse(obj["clicksendherobtn"].ToString());
        obj["clicksendherobtn"] = i + 1;
        SetAction(obj.ToJson());
    }

    public void AddBuySendHeroCount()
    {
        JsonData obj = JsonMapper.ToObject(account.action);
        int i = int.Parse(obj["buysendhero"].ToString());
        obj["buysendhero"] = i + 1;
        SetAction(obj.ToJson());
    }

    /// <summary>
    /// Adds the price to the running "pay" total rather than counting purchases; a price of 6 on a
    /// total of 12 stores 18.
    /// </summary>
    public void AddPayCount(int price)
    {
        JsonData obj = JsonMapper.ToObject(account.action);
        int i = int.Parse(obj["pay"].ToString());
        obj["pay"] = i + price;
        SetAction(obj.ToJson());
    }

    /// <summary>
    /// Resets the four send counters and leaves "pay" and "Load" as they were.
    /// </summary>
    public void ClearSendCount()
    {
        JsonData obj = JsonMapper.ToObject(account.action);
        obj["clicksendbtn"] = 0;
        obj["buysend"] = 0;
        obj["clicksendherobtn"] = 0;
        obj["buysendhero"] = 0;
        SetAction(obj.ToJson());
    }

    /// <summary>
    /// "Load" is not created by Init, so a missing key counts as 0: with no key and num 1 the
    /// stored value becomes 1.
    /// </summary>
    public void AddLoadCount(int num)
    {
        JsonData obj = JsonMapper.ToObject(account.action);

        int i = 0;

        if (obj.Keys.Contains("Load"))
        {
            i = int.Parse(obj["Load"].ToString());
        }

        obj["Load"] = i + num;
        SetAction(obj.ToJson());
    }

    /// <summary>
    /// Every counter method ends here; it replaces the whole Action column with the given JSON
    /// text.
    /// </summary>
    public void SetAction(string s)
    {
        account.action = s;
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Action=(?)");
        query.Bind(s);
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// Stores the flag as 1 or 0; Init reads a leftover 1 at startup and takes away a rank star.
    /// </summary>
    public void SetAIBattling(bool battling)
    {
        if (battling)
        {
            account.isAIBattling = 1;
        }
        else
        {
            account.isAIBattling = 0;
        }

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE ACCOUNT SET ISAIBATTLING=(?)");
        query.Bind(account.isAIBattling);
        query.Step();
        query.Release();
        db.Close();
    }
    /// <summary>
    /// Ranks run from 1 to the count of static ranks. Promotion resets stars to zero; at the top
    /// rank nothing changes but the unchanged value is still written.
    /// </summary>
    public void AddRank()
    {
        if (account.rank < GameManager.GetInstance().localdata.ranks.Count)
        {
            account.rankstar = 0;
            account.rank++;
        }



        string rankstr = account.rank + "," + account.rankstar;

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE ACCOUNT SET RANK=(?)");
        query.Bind(rankstr);
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// Rank never drops below 1; at rank 1 only the stars are reset to zero.
    /// </summary>
    public void MinusRank()
    {
        if (account.rank > 1)
        {
            account.rankstar = 0;
            account.rank--;
        }
        else
        {
            account.rankstar = 0;
        }

        string rankstr = account.rank + "," + account.rankstar;

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE ACCOUNT SET RANK=(?)");
        query.Bind(rankstr);
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// The third star promotes: rank 2 with 2 stars becomes rank 3 with 0 stars. At the top rank
    /// the stars stay capped at 3 instead of promoting.
    /// </summary>
    public void AddRankStar()
    {
        account.rankstar++;
        if (account.rankstar >= 3)
        {
            if (account.rank < GameManager.GetInstance().localdata.ranks.Count)
            {
                account.rankstar = 0;
                account.rank++;
            }
            else
            {
                account.rankstar = 3;
            }
        }

        string rankstr = account.rank + "," + account.rankstar;

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE ACCOUNT SET RANK=(?)");
        query.Bind(rankstr);
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// Losing a star at zero demotes with two stars left: rank 3 with 0 stars becomes rank 2 with 2
    /// stars. At rank 1 the stars stop at 0.
    /// </summary>
    public void MinusRankStar()
    {
        account.rankstar--;
        if (account.rankstar < 0)
        {
            if (account.rank > 1)
            {
                account.rankstar = 2;
                account.rank--;
            }
            else
            {
                account.rankstar = 0;
            }
        }

        string rankstr = account.rank + "," + account.rankstar;

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE ACCOUNT SET RANK=(?)");
        query.Bind(rankstr);
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// Non-positive counts are ignored. Unlike RecoverPower this does not clamp to MaxPower, so the
    /// starting grant and purchases can raise power above it.
    /// </summary>
    public void AddPower(int count)
    {
        if (count <= 0)
            return;

        account.power += count;

        Debug.Log("account.power :" + account.power + "  " + GameManager.GetInstance().MaxPower);

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Power=" + account.power);
        query.Step();
        query.Release();
        db.Close();
        if (UIManager.GetInstance())
        {
            UIManager.GetInstance().RefershAccount();
        }
    }

    /// <summary>
    /// Spending from full or above restarts the recovery clock first, so regeneration counts from
    /// this moment: with MaxPower 100 and power 100, using 6 stamps the begin time and leaves 94.
    /// Power never drops below 0.
    /// </summary>
    public void UsePower(int count)
    {
        if (count <= 0)
            return;
        if (account.power >= GameManager.GetInstance().MaxPower)
        {
            RefreshPowerRecoverBegin();
        }

        account.power -= count;
        if (account.power < 0)
            account.power = 0;


        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Power=" + account.power);
        query.Step();
        query.Release();
        db.Close();

        if (UIManager.GetInstance())
        {
            UIManager.GetInstance().RefershAccount();
        }
    }

    /// <summary>
    /// The time is stored as culture-formatted text, which LoadSaveData parses back with
    /// DateTime.Parse.
    /// </summary>
    public void RefreshPowerRecoverBegin()
    {
        Debug.Log("刷新体力开始恢复时间 " + DateTime.Now);
        account.powerRecoverBeginTime = DateTime.Now;
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET PowerRecoverBeginTime=(?)");
        query.Bind(account.powerRecoverBeginTime.ToString());
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// The caller supplies how much to regain and the time to record; the time is saved even when
    /// power is already full. With MaxPower 100, power 98 and count 5, power becomes 100.
    /// </summary>
    public void RecoverPower(int count, DateTime time)
    {
        if (count <= 0)
            return;
        account.powerRecoverTime = time;
        if (account.power < GameManager.GetInstance().MaxPower)
        {
            account.power += count;

            Debug.Log("恢复体力: " + count + " " + time.ToString("yyyy-MM-dd HH-mm-ss"));

            if (account.power > GameManager.GetInstance().MaxPower)
            {
                account.power = GameManager.GetInstance().MaxPower;
            }
        }

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Power=(?),PowerRecoverTime=(?)");
        query.Bind(account.power);
        query.Bind(account.powerRecoverTime.ToString());
        query.Step();
        query.Release();
        db.Close();

        if (UIManager.GetInstance())
        {
            UIManager.GetInstance().RefershAccount();
        }
    }

    public void BuyPower(int count)
    {
        if (count <= 0)
            return;
        // If either recovery timestamp lies in the future, both are reset to the current time
        // before the purchased power is added.
        TimeSpan span = DateTime.Now - account.powerRecoverTime;
        TimeSpan beginspan = DateTime.Now - account.powerRecoverBeginTime;
        // A negative span means the stored time lies after now, for example when the device clock
        // has been moved back.
        if (span.TotalMinutes < 0 || beginspan.TotalMinutes < 0)
        {
            Debug.Log("购买体力时，修复时间" + DateTime.Now);
            account.powerRecoverTime = (DateTime.Now);
            account.powerRecoverBeginTime = DateTime.Now;
            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET PowerRecoverTime=(?),PowerRecoverBeginTime=(?)");
            query.Bind(account.powerRecoverTime.ToString());
            query.Bind(account.powerRecoverBeginTime.ToString());
            query.Step();
            query.Release();
            db.Close();
        }
        // Goes through AddPower, so the bought amount is not capped at MaxPower and the UI is
        // refreshed there.
        AddPower(count);
    }

    /// <summary>
    /// Sets an absolute count rather than adding to the current one.
    /// </summary>
    public void SetFreeMopUpCount(int num)
    {
        account.freemopupcount = num;
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET FreeMopUpCount=(?)");
        query.Bind(account.freemopupcount);
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// Clears the hero's team slot first, which writes the Team column, then drops the in-memory
    /// entry and the Hero row.
    /// </summary>
    public void DeleteHeroByID(int id)
    {
        SetHeroOffByHero(id);

        for (int i = 0; i < herolist.Count; i++)
        {
            if (herolist[i].id == id)
            {
                herolist.RemoveAt(i);
                break;
            }
        }
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "DELETE FROM Hero WHERE ID=" + id);
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// pos is 1-based and an id of 0 empties the slot. The whole team is written back as one string
    /// with the trailing comma trimmed: [0,5,0] becomes "0,5,0".
    /// </summary>
    public void SetHeroOn(int pos, int id)
    {
        account.teamlist[pos - 1] = id;

        string str = "";
        for (int i = 0; i < account.teamlist.Count; i++)
        {
            str += account.teamlist[i] + ",";
        }
        str = str.Remove(str.Length - 1);

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Account SET Team=(?)");
        query.Bind(str);
        query.Step();
        query.Release();
        db.Close();
    }

    /// <summary>
    /// Fills the first empty slot in the order 2, 5, 8, 1, 4, 7, 3, 6, 9: if slot 2 is taken and
    /// slot 5 is free, the hero goes to slot 5. When no slot is free nothing changes.
    /// </summary>
    public void SetHeroOn(int id)
    {
        int[] posids = new int[] { 2, 5, 8, 1, 4, 7, 3, 6, 9 };
        for (int i = 0; i < posids.Length; i++)
        {
            if (account.teamlist[posids[i] - 1] == 0)
            {
                SetHeroOn(posids[i], id);
                return;
            }
        }
    }

    /// <summary>
    /// Writes only when the slot actually holds a hero.
    /// </summary>
    public void SetHeroOffByPos(int posid)
    {
        if (account.teamlist[posid - 1] > 0)
            SetHeroOn(posid, 0);

    }
    /// <summary>
    /// Clears only the first slot holding the hero and returns its 1-based number, or 0 when the
    /// hero is not in the team.
    /// </summary>
    public int SetHeroOffByHero(int heroid)
    {
        for (int i = 0; i < account.teamlist.Count; i++)
        {
            if (account.teamlist[i] == heroid)
            {
                SetHeroOn(i + 1, 0);
                return i + 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Counts slots whose id is not zero.
    /// </summary>
    public int GetTeamCount()
    {
        int i = 0;

        for (int j = 0; j < account.teamlist.Count; j++)
        {
            if (account.teamlist[j] != 0)
            {
                i++;
            }
        }

        return i;
    }

    /// <summary>
    /// Returns the 1-based slot holding the hero, or 0 when the hero is not in the team.
    /// </summary>
    public int IsOnBattle(int id)
    {
        for (int i = 0; i < account.teamlist.Count; i++)
        {
            if (account.teamlist[i] == id)
            {
                return i + 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Counts heroes below HeroMaxLevel that are in no training slot; with onbattle true only team
    /// members are counted, and each team id is looked up in herolist.
    /// </summary>
    public int GetCanTrainHeroNum(bool onbattle)
    {
        int count = 0;
        if (onbattle)
        {
            for (int i = 0; i < account.teamlist.Count; i++)
            {
                if (account.teamlist[i] > 0)
                {
                    HeroSave save = GetHeroSave(account.teamlist[i]);
                    if (save.lv < GameManager.GetInstance().HeroMaxLevel)
                    {
                        if (!GameManager.GetInstance().savedata.IsOnTrain(save.id))
                            count++;
                    }
                }
            }
        }
        else
        {

            for (int i = 0; i < herolist.Count; i++)
            {

                if (herolist[i].lv < GameManager.GetInstance().HeroMaxLevel)
                {
                    if (!GameManager.GetInstance().savedata.IsOnTrain(herolist[i].id))
                        count++;
                }
            }
        }


        return count;
    }

    /// <summary>
    /// Returns a new list holding only heroes with a level above zero; the HeroSave objects
    /// themselves are shared with herolist.
    /// </summary>
    public List<HeroSave> GetMyHeroList()
    {
        List<HeroSave> save = new List<HeroSave>();

        for (int i = 0; i < herolist.Count; i++)
        {
            if (herolist[i].lv > 0)
            {
                save.Add(herolist[i]);
            }
        }

        return save;
    }

    /// <summary>
    /// Adds a hero only when no Hero row exists: level 1, step equal to count but capped at 5, so
    /// count 7 gives step 5 and a warning. When a row already exists nothing is added, though the
    /// team placement below still runs.
    /// </summary>
    private void AddHeroSaveById(int id, bool seton, int count = 1)
    {
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM Hero WHERE ID=" + id);
        if (!query.Step())
        {
            HeroSave save = new HeroSave();

            save.id = id;
            save.lv = 1;
            save.step = count;

            if (save.step > 5)
            {
                Debug.LogWarning("AddHeroSaveById step>5,id:" + id + " count:" + count);
                save.step = 5;
            }


            herolist.Add(save);

            query.Release();
            query = new SQLiteQuery(db, "INSERT INTO Hero(ID,Lv,Step)VALUES(?,?,?)");
            query.Bind(save.id);
            query.Bind(save.lv);
            query.Bind(save.step);
            query.Step();
        }
        query.Release();
        db.Close();

        // Places the hero only when asked and only when it is not already in a team slot.
        if (IsOnBattle(id) == 0)
        {
            if (seton)
                SetHeroOn(id);
        }
    }

    /// <summary>
    /// Adds uplv to the level in memory and writes it only if the Hero row exists; returns null and
    /// changes nothing when the hero is not in herolist.
    /// </summary>
    public HeroSave UpAddLvHeroSave(int id, int uplv)
    {
        HeroSave save = GetHeroSave(id);

        if (save != null)
        {
            save.lv += uplv;//升级
        }
        else
        {
            Debug.LogError("升级等级出错 未获得该英雄:" + id);
            return null;
        }

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM Hero WHERE ID=" + save.id);
        if (query.Step())
        {
            query.Release();

            query = new SQLiteQuery(db, "UPDATE Hero Set Lv=(?) WHERE ID=" + save.id);

            query.Bind(save.lv);
            query.Step();
        }

        query.Release();
        db.Close();

        return save;
    }

    /// <summary>
    /// Same as UpAddLvHeroSave but sets the level to lv instead of adding to it.
    /// </summary>
    public HeroSave UpToLvHeroSave(int id, int lv)
    {
        HeroSave save = GetHeroSave(id);

        if (save != null)
        {
            save.lv = lv;//升级
        }
        else
        {
            Debug.LogError("升级等级出错 未获得该英雄:" + id);
            return null;
        }

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM Hero WHERE ID=" + save.id);
        if (query.Step())
        {
            query.Release();

            query = new SQLiteQuery(db, "UPDATE Hero Set Lv=(?) WHERE ID=" + save.id);

            query.Bind(save.lv);
            query.Step();
        }

        query.Release();
        db.Close();

        return save;
    }


    /// <summary>
    /// Linear search of herolist; null means the save has no such hero.
    /// </summary>
    public HeroSave GetHeroSave(int id)
    {
        foreach (HeroSave save in herolist)
        {
            if (id == save.id)
                return save;
        }

        return null;

    }

    /// <summary>
    /// Adds to the step and caps it at 5, so step 4 plus 3 becomes 5 with a warning; unknown ids
    /// are ignored.
    /// </summary>
    void UpAddStepHero(int id, int num)
    {
        HeroSave save = GetHeroSave(id);

        if (save != null)
        {
            save.step += num;
            if (save.step > 5)
            {
                Debug.LogWarning("UpAddStepHero step>5,id:" + id + " num:" + num);
                save.step = 5;
            }

            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM Hero WHERE ID=" + save.id);
            if (query.Step())
            {
                query.Release();

                query = new SQLiteQuery(db, "UPDATE Hero Set Step=(?) WHERE ID=" + save.id);

                query.Bind(save.step);
                query.Step();
            }

            query.Release();
            db.Close();
        }
    }

    /// <summary>
    /// Checks the id against static hero data, then grants one copy through GetHeroByID; returns
    /// null without granting when the id is unknown.
    /// </summary>
    public HeroSave PubHeroByID(int id)
    {
        Debug.Log("招募ID：" + id);
        HeroInfo info = GameManager.GetInstance().localdata.GetHeroInfo(id);
        if (info == null)
        {
            Debug.LogError("没有该ID的英雄:" + id);
            return null;
        }

        Debug.Log("招募到：id:" + id + " Quality:" + info.quality + " name:" + info.name);

        HeroSave save = GetHeroByID(id);


        return save;
    }
    /// <summary>
    /// Picks one hero at random among those of the given quality, leaving out heroes the save
    /// already holds at step 5. It only returns a Reward and does not grant the hero; null means no
    /// hero was left to draw.
    /// </summary>
    public Reward PubHeroByQuality(Quality qua)
    {
        Debug.Log("招募Quality：" + qua);
        List<HeroInfo> infos = GameManager.GetInstance().localdata.GetHeroInfoByQuality(qua);
        if (infos.Count == 0)
        {
            Debug.LogError("没有该品质的英雄:" + qua);
            return null;
        }
        for (int i = infos.Count - 1; i >= 0; i--)
        {
            //去除5星的
            HeroSave save = GetHeroSave(infos[i].id);
            if (save != null && save.step >= 5)
            {
                infos.RemoveAt(i);
            }
        }
        if (infos.Count == 0)
        {
            Debug.Log("PubHeroByQuality null qua:" + qua);
            return null;
        }

        // The integer overload of Random.Range excludes its upper bound, so the index always falls
        // inside infos.
        int index = UnityEngine.Random.Range(0, infos.Count);

        int id = infos[index].id;

        Reward reward = new Reward(RewardType.Hero, id, 1);

        Debug.Log("招募到：id:" + id + " Quality:" + infos[index].quality + " name:" + infos[index].name);


        return reward;
    }

    /// <summary>
    /// A hero new to the save is added off the team and sets the team red point; an owned hero
    /// gains count steps instead. Returns the resulting HeroSave.
    /// </summary>
    public HeroSave GetHeroByID(int id, int count = 1)
    {
        if (GetHeroSave(id) == null)
        {//如果储存中没有该英雄
            AddHeroSaveById(id, false, count);

            //有了新的英雄 可以升级啦  所以红点
            SetTeamRedPoint(1);
        }
        else
        {//如果储存中有该英雄
            UpAddStepHero(id, count);
        }

        return GetHeroSave(id);
    }



    /// <summary>
    /// Builds the map, chapter and level tree from static data. Each ChapterSave shares the same
    /// ChapterRewardStat and LevelSave objects as the flat lists, so a change through either path
    /// is seen by both. Chapter reward entries are again taken by position, id minus one.
    /// </summary>
    public void InitLevelSceneData()
    {
        for (int i = 0; i < GameManager.GetInstance().localdata.mapscenes.Count; i++)
        {
            MapSceneInfo info = GameManager.GetInstance().localdata.mapscenes[i];
            MapSceneSave mapsave = new MapSceneSave();
            mapsave.id = info.id;
            for (int j = 0; j < info.ChapterList.Count; j++)
            {
                ChapterInfo cinfo = info.ChapterList[j];
                ChapterSave csave = new ChapterSave();
                csave.id = cinfo.id;
                csave.crewardstat = chapterrewardstats[csave.id - 1];
                for (int k = 0; k < cinfo.LevelList.Count; k++)
                {
                    LevelInfo linfo = cinfo.LevelList[k];
                    LevelSave lsave = GetLevelSave(linfo.id);
                    csave.levelsavelist.Add(lsave);
                }
                chaptersaves.Add(csave);
                mapsave.chaptersavelist.Add(csave);
            }
            mapscenesaves.Add(mapsave);
        }

        // Runs once the tree is built so the next-level fields reflect the loaded stars.
        RefreshLevelRecord();
    }

    /// <summary>
    /// BoxRewardStat is the index of the next box to claim. A value lower than the stored one is
    /// refused; an equal or higher one is stored. With stored 2, boxindex 1 is logged and ignored,
    /// while boxindex 3 is saved.
    /// </summary>
    public void SetChapterBoxStat(int chapterid, int boxindex)
    {

        //如果已经领取了 则
        ChapterRewardStat stat = null;
        for (int i = 0; i < chapterrewardstats.Count; i++)
        {
            if (chapterrewardstats[i].id == chapterid)
            {
                if (chapterrewardstats[i].BoxRewardStat > boxindex)
                {
                    Debug.LogError("宝箱记录大于要领取的记录!");
                    return;
                }
                chapterrewardstats[i].BoxRewardStat = boxindex;
                stat = chapterrewardstats[i];
                break;
            }
        }

        if (stat != null)
        {
            // Inserts the Chapter row the first time a box is recorded and updates it after that.
            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM Chapter  WHERE ID=" + chapterid);
            if (!query.Step())
            {//储存数据库中这个无数据 就new
                query.Release();
                SQLiteQuery query1 = new SQLiteQuery(db, "INSERT INTO Chapter(ID,BoxRewardStat) VALUES(?,?)");
                query1.Bind(stat.id);
                query1.Bind(stat.BoxRewardStat);
                query1.Step();
                query1.Release();
            }
            else
            {//有了数据就改数据
                query.Release();
                query = new SQLiteQuery(db, "UPDATE Chapter Set BoxRewardStat=(?) WHERE ID=" + chapterid);
                query.Bind(stat.BoxRewardStat);
                query.Step();
                query.Release();
            }
            db.Close();
        }
    }

    /// <summary>
    /// Linear searches; each returns null when no entry has the id.
    /// </summary>
    public MapSceneSave GetMapSceneSave(int id)
    {
        for (int i = 0; i < mapscenesaves.Count; i++)
        {
            if (mapscenesaves[i].id == id)
            {
                return mapscenesaves[i];
            }
        }
        return null;
    }

    public ChapterSave GetChapterSave(int id)
    {
        for (int i = 0; i < chaptersaves.Count; i++)
        {
            if (chaptersaves[i].id == id)
            {
                return chaptersaves[i];
            }
        }
        return null;
    }

    public LevelSave GetLevelSave(int id)
    {
        for (int i = 0; i < levelsaves.Count; i++)
        {
            if (levelsaves[i].id == id)
            {
                return levelsaves[i];
            }
        }
        return null;
    }

    /// <summary>
    /// GetNextLevel answers with [level, chapter, map scene]; the values are taken only when the
    /// level id is positive, otherwise the previous ones stay.
    /// </summary>
    public void RefreshLevelRecord()
    {
        int id = GetLevelRecord();
        int[] ids = GameManager.GetInstance().localdata.GetNextLevel(id);
        if (ids[0] > 0)
        {
            NewLevelID = ids[0];
            NewChapterID = ids[1];
            NewMapSceneID = ids[2];
        }

        Debug.Log("刷新关卡记录: NewMapSceneID:" + NewMapSceneID + " NewChapterID:" + NewChapterID + " NewLevelID:" + NewLevelID);
    }

    /// <summary>
    /// Returns the highest id among levels with at least one star, or 0 when none has any.
    /// </summary>
    int GetLevelRecord()
    {
        int record = 0;
        for (int i = 0; i < levelsaves.Count; i++)
        {
            if (levelsaves[i].id >= record)
            {
                if (levelsaves[i].star > 0)
                {
                    record = levelsaves[i].id;
                }
            }
        }

        return record;
    }

    /// <summary>
    /// Ids outside 1 to 1000 are ignored, and stars only go up: with 2 stored, a result of 1
    /// changes nothing while 3 is written. A save created here is added to levelsaves but not to
    /// any chapter's list.
    /// </summary>
    public void UpdateLevelSave(int id, int star)
    {
        if (id <= 0 || id > 1000)
        {
            return;
        }

        LevelSave save = GetLevelSave(id);
        if (save == null)
        {
            save = new LevelSave();
            save.id = id;
            save.star = star;
            save.challengeTimes = 0;

            levelsaves.Add(save);
        }
        else
        {
            if (star <= save.star)
                return;

            save.star = star;
        }

        // Inserts the Level row on the first clear and updates the star column after that.
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM Level  WHERE ID=" + id);
        if (!query.Step())
        {
            query.Release();
            SQLiteQuery query1 = new SQLiteQuery(db, "INSERT INTO Level(ID,Star) VALUES(?,?)");
            query1.Bind(save.id);
            query1.Bind(save.star);
            query1.Step();
            query1.Release();
        }
        else
        {
            query.Release();
            query = new SQLiteQuery(db, "UPDATE Level Set Star=(?) WHERE ID=" + id);
            query.Bind(star);
            query.Step();
            query.Release();
        }
        db.Close();

        RefreshLevelRecord();
    }

    /// <summary>
    /// Counts runs only for levels with at least one star and caps at MaxLevelChallengeTimes: with
    /// a cap of 10, 8 used and 3 more, the count becomes 10.
    /// </summary>
    public void AddLevelChallengeTimes(int id, int times)
    {
        if (id <= 0 || id > 1000)
        {
            return;
        }
        LevelSave save = GetLevelSave(id);
        if (save != null)
        {
            if (save.star > 0 && save.challengeTimes < GameManager.GetInstance().MaxLevelChallengeTimes)
            {
                save.challengeTimes += times;
                if (save.challengeTimes >= GameManager.GetInstance().MaxLevelChallengeTimes)
                {
                    save.challengeTimes = GameManager.GetInstance().MaxLevelChallengeTimes;
                }

                db.Open(saveData);
                SQLiteQuery query = new SQLiteQuery(db, "UPDATE Level Set ChallengeTimes=(?) WHERE ID=" + id);
                query.Bind(save.challengeTimes);
                query.Step();
                query.Release();
                db.Close();
            }
        }
    }
    /// <summary>
    /// Clamps times to MaxLevelChallengeTimes before storing, and only for levels with at least one
    /// star.
    /// </summary>
    public void SetLevelChallengeTimes(int id, int times)
    {
        if (id <= 0 || id > 1000)
        {
            return;
        }
        LevelSave save = GetLevelSave(id);
        if (times >= GameManager.GetInstance().MaxLevelChallengeTimes)
        {
            times = GameManager.GetInstance().MaxLevelChallengeTimes;
        }
        if (save != null)
        {
            if (save.star > 0)
            {
                save.challengeTimes = times;

                db.Open(saveData);
                SQLiteQuery query = new SQLiteQuery(db, "UPDATE Level Set ChallengeTimes=(?) WHERE ID=" + id);
                query.Bind(save.challengeTimes);
                query.Step();
                query.Release();
                db.Close();
            }
        }

    }
    /// <summary>
    /// Zeroes every level in memory, and the single UPDATE without WHERE zeroes every Level row.
    /// </summary>
    public void ResetAllLevelChallengeTimes()
    {
        for (int i = 0; i < levelsaves.Count; i++)
        {
            levelsaves[i].challengeTimes = 0;
        }
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "UPDATE Level Set ChallengeTimes=(?)");
        query.Bind(0);
        query.Step();
        query.Release();
        db.Close();
    }
    //扫荡
    public List<List<Reward>> mopUpLevel(int id, int count)
    {
        // Needs a three-star level; the run count is cut to the runs left today: with a cap of 10,
        // 7 used and 5 asked, 3 reward lists are returned. An unknown level or fewer stars gives
        // an empty list.
        List<List<Reward>> rewardss = new List<List<Reward>>();
        Debug.Log("扫荡关卡id:" + id + "  count:" + count);

        LevelSave levelsave = GetLevelSave(id);

        if (levelsave != null)
        {
            if (levelsave.star >= 3)
            {
                if (count > GameManager.GetInstance().MaxLevelChallengeTimes - levelsave.challengeTimes)
                {
                    count = GameManager.GetInstance().MaxLevelChallengeTimes - levelsave.challengeTimes;
                }
                // The challenge count is raised before rewards are built, so the runs are recorded
                // even if reward lookup fails later.
                AddLevelChallengeTimes(id, count);
                LevelInfo info = levelsave.GetInfo();
                for (int i = 0; i < count; i++)
                {
                    List<Reward> rewards = GameManager.GetInstance().localdata.GetLevelReward(id);
                    rewardss.Add(rewards);
                }
            }
        }
        return rewardss;
    }

    public bool HaveChapterBoxReward(int chapterid)
    {
        ChapterSave chaptersave = GetChapterSave(chapterid);
        //当前可以领取还有没领取的宝箱

        if (chaptersave.crewardstat.BoxRewardStat < ChapterRewadBox.needStar.Length)
        {
            // Sums the stars of the chapter's levels and compares them with the threshold of the
            // next unclaimed box: with BoxRewardStat 1 the second entry of needStar is checked.
            // The chapter must also define a reward for that index.
            int starcount = 0;
            for (int i = 0; i < chaptersave.levelsavelist.Count; i++)
            {
                starcount += chaptersave.levelsavelist[i].star;
            }

            if (starcount > 0 && starcount >= ChapterRewadBox.needStar[chaptersave.crewardstat.BoxRewardStat] && chaptersave.crewardstat.BoxRewardStat < chaptersave.GetInfo().rewardlist.Count)
            {
                return true;
            }
        }


        return false;
    }

    #region 培养

    /// <summary>
    /// Looks up a training slot by its slot id, not by hero id; null when the slot does not exist.
    /// </summary>
    public TrainSave GetTrainSave(int id)
    {
        for (int i = 0; i < trainsaves.Count; i++)
        {
            if (trainsaves[i].id == id)
            {
                return trainsaves[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Assigns a hero to an existing slot and stamps the start time as now; nothing happens when
    /// the slot id is unknown.
    /// </summary>
    public void SetTrainHero(int id, int heroid, int targetlv, int monsterid)
    {
        for (int i = 0; i < trainsaves.Count; i++)
        {
            if (trainsaves[i].id == id)
            {
                trainsaves[i].heroid = heroid;
                trainsaves[i].traintime = DateTime.Now.ToString();
                trainsaves[i].targetlv = targetlv;
                trainsaves[i].monsterid = monsterid;

                db.Open(saveData);
                SQLiteQuery query = new SQLiteQuery(db, "UPDATE Train SET HeroID=(?),TrainTime=(?),TargetLv=(?),MonsterID=(?) WHERE ID=" + id);
                query.Bind(heroid);
                query.Bind(trainsaves[i].traintime);
                query.Bind(targetlv);
                query.Bind(monsterid);
                query.Step();
                query.Release();
                db.Close();

                break;
            }
        }
    }

    /// <summary>
    /// The heroid check keeps free slots, stored as 0, from matching an id of 0.
    /// </summary>
    public bool IsOnTrain(int id)
    {
        for (int i = 0; i < trainsaves.Count; i++)
        {
            if (trainsaves[i].heroid == id && trainsaves[i].heroid > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The end time is the start time plus GetHeroUpdateTime minutes for the hero's current and
    /// target level: a 30-minute run started at 10:00 ends at 10:30. Only the first slot holding
    /// the hero is checked.
    /// </summary>
    public bool IsTrainOver(int id)
    {
        for (int i = 0; i < trainsaves.Count; i++)
        {
            if (trainsaves[i].heroid == id && trainsaves[i].heroid > 0)
            {
                HeroSave save = GameManager.GetInstance().savedata.GetHeroSave(id);
                float updatetime = GameManager.GetInstance().localdata.GetHeroUpdateTime(save.lv, trainsaves[i].targetlv);

                DateTime time = DateTime.Parse(trainsaves[i].traintime).AddMinutes(updatetime);
                TimeSpan span = time - DateTime.Now;
                return span.TotalSeconds <= 0;
            }
        }
        return false;
    }

    /// <summary>
    /// Frees the slot by setting hero 0 and the "0" time text used for an empty slot.
    /// </summary>
    public void SetTrainOver(int id)
    {
        for (int i = 0; i < trainsaves.Count; i++)
        {
            if (trainsaves[i].id == id)
            {
                trainsaves[i].heroid = 0;
                trainsaves[i].traintime = "0";

                db.Open(saveData);
                SQLiteQuery query = new SQLiteQuery(db, "UPDATE Train SET TrainTime=(?),HeroID=(?) WHERE ID=" + id);
                query.Bind(trainsaves[i].traintime);
                query.Bind(0);
                query.Step();
                query.Release();
                db.Close();

                break;
            }
        }
    }

    /// <summary>
    /// Creates an empty slot (hero, time, target and monster all 0) only when no row with that id
    /// exists, so repeated calls add nothing.
    /// </summary>
    public void AddTrainSave(int id)
    {
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "SELECT * FROM Train WHERE ID=" + id);
        if (!query.Step())
        {
            query.Release();
            query = new SQLiteQuery(db, "INSERT INTO Train(ID,HeroID,TrainTime,TargetLv,MonsterID)VALUES(?,0,0,0,0)");

            query.Bind(id);
            query.Step();
            TrainSave s = new TrainSave();
            s.id = id;
            this.trainsaves.Add(s);
        }

        query.Release();
        db.Close();
    }

    /// <summary>
    /// Removes the slot from memory and deletes its row even when it was not in the list.
    /// </summary>
    public void DeleteTrainSave(int id)
    {
        for (int i = 0; i < trainsaves.Count; i++)
        {
            if (trainsaves[i].id == id)
            {
                trainsaves.RemoveAt(i);
                break;
            }
        }
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "DELETE FROM Train WHERE ID=" + id);
        query.Step();
        query.Release();
        db.Close();
    }

    #endregion

    #region 装备

    /// <summary>
    /// Deletes every Equip row and clears equiplist, including items worn by heroes.
    /// </summary>
    public void DeleteGuideEquip()
    {
        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "DELETE FROM Equip");
        query.Step();
        query.Release();
        db.Close();

        equiplist.Clear();
    }

    //testfunction
    public void GetAllEquip()
    {
        // Grants one of every item in the static equipment list through AddEquipById.
        for (int i = 0; i < GameManager.GetInstance().localdata.equiplist.Count; i++)
        {
            AddEquipById(GameManager.GetInstance().localdata.equiplist[i].id);
        }
    }

    /// <summary>
    /// A new item gets level 1 and step equal to count; an owned item gains count steps. Unlike
    /// heroes, equipment step has no cap of 5.
    /// </summary>
    public EquipSave AddEquipById(int id, int count = 1)
    {
        //如果玩家没有这个装备 则在储存中new出来
        bool isnew = GetEquipSave(id) == null;
        if (isnew)
        {
            EquipSave save = new EquipSave();
            save.id = id;
            save.lv = 1;
            save.step = count;

            equiplist.Add(save);

            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "INSERT INTO Equip(ID,Lv,Step)VALUES(?,?,?)");
            query.Bind(save.id);
            query.Bind(save.lv);
            query.Bind(save.step);
            query.Step();
            query.Release();
            db.Close();


            return save;
        }
        else
        {
            //如果这之前有了 则跟升英雄差不多 将步骤+1
            for (int i = 0; i < equiplist.Count; i++)
            {
                if (equiplist[i].id == id)
                {
                    equiplist[i].step += count;
                    db.Open(saveData);
                    SQLiteQuery query = new SQLiteQuery(db, "UPDATE Equip Set Step=(?) WHERE ID=" + id);
                    query.Bind(equiplist[i].step);
                    query.Step();
                    query.Release();
                    db.Close();

                    return equiplist[i];
                }
            }
        }


        return null;
    }

    /// <summary>
    /// Linear search of equiplist by item id; null when the item is not owned.
    /// </summary>
    public EquipSave GetEquipSave(int id)
    {
        foreach (EquipSave save in equiplist)
        {
            if (id == save.id)
                return save;
        }

        return null;
    }

    /// <summary>
    /// Looks up static info for each owned item to filter by type.
    /// </summary>
    public List<EquipSave> GetEquipSaveListByType(EquipType type)
    {
        List<EquipSave> saves = new List<EquipSave>();

        foreach (EquipSave save in equiplist)
        {
            EquipInfo info = save.GetInfo();
            if (info.equiptype == type)
            {
                saves.Add(save);
            }
        }

        return saves;
    }

    /// <summary>
    /// host holds the wearing hero's id and hostpos the 1-based slot; 0 in both means the item is
    /// not worn.
    /// </summary>
    public EquipSave GetEquipSaveByHeroPos(int heroid, int pos)
    {
        foreach (EquipSave save in equiplist)
        {
            if (heroid == save.host && pos == save.hostpos)
            {
                return save;
            }
        }
        return null;
    }

    /// <summary>
    /// Slot 1 takes arms, slot 2 armor, slots 3 and 4 ornaments; any other number returns an empty
    /// list.
    /// </summary>
    public List<EquipSave> GetEquipSaveListByPos(int pos)//pos 1 2 3 4 
    {
        List<EquipSave> saves = new List<EquipSave>();

        foreach (EquipSave save in equiplist)
        {
            EquipInfo info = save.GetInfo();

            if (pos == 1 && info.equiptype == EquipType.Arms)
            {
                saves.Add(save);
            }
            else if (pos == 2 && info.equiptype == EquipType.Armor)
            {
                saves.Add(save);
            }
            else if (pos == 3 || pos == 4)
            {
                if (info.equiptype == EquipType.Ornaments)
                    saves.Add(save);
            }
        }

        return saves;
    }

    /// <summary>
    /// Always returns four entries, index i for slot i + 1, with null where the slot is empty.
    /// </summary>
    public List<EquipSave> GetEquipSaveListByHero(int heroid)
    {
        List<EquipSave> saves = new List<EquipSave>();

        for (int i = 0; i < 4; i++)
        {
            saves.Add(this.GetEquipSaveByHeroPos(heroid, i + 1));
        }

        return saves;
    }


    /// <summary>
    /// 脱下指定英雄指定位置装备
    /// </summary>
    /// <param name="heroid">英雄ID</param>
    /// <param name="pos">在英雄身上的位置</param>
    public void UnWearEquipHeroPos(int heroid, int pos)
    {

        // Clearing host and hostpos is the whole unequip; the item stays in equiplist.
        EquipSave oldsave = GetEquipSaveByHeroPos(heroid, pos);

        if (oldsave != null)
        {
            oldsave.host = 0;
            oldsave.hostpos = 0;

            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "UPDATE Equip Set Host=(?),HostPos=(?)  WHERE ID=" + oldsave.id);
            query.Bind(oldsave.host);
            query.Bind(oldsave.hostpos);
            query.Step();
            query.Release();
            db.Close();
        }
    }

    /// <summary>
    /// 穿戴装备
    /// </summary>
    /// <param name="heroid">英雄ID</param>
    /// <param name="pos">在英雄身上的位置 也是装备类型</param>
    /// <param name="equipid">装备ID</param>
    public void WearEquipToHeroPos(int heroid, int pos, int equipid)
    {
        Debug.Log(" 穿戴装备:" + heroid + " " + pos + " " + equipid);
        HeroSave hero = GetHeroSave(heroid);//要穿的英雄
        EquipSave equip = GetEquipSave(equipid);//要穿的装备
        if (hero != null && equip != null)
        {
            // Slots 1 and 2 compare against the numeric value of the item type, so this relies on
            // the weapon and armor types having the values 1 and 2.
            if ((pos == 1 || pos == 2) && pos == (int)equip.GetInfo().equiptype)
            {
                //武器  防具的类型
            }
            else
              if ((pos == 3 || pos == 4) && equip.GetInfo().equiptype == EquipType.Ornaments)
            {
                //饰品类型
            }
            else
            {
                Debug.Log("穿戴装备出错，装备类型不符合！" + equip.GetInfo().equiptype + " pos:" + pos);
                return;
            }

            // The item in the target slot is taken off first, so a hero never has two items
            // recorded for one slot. An item worn by another hero is simply reassigned, since its
            // host fields are overwritten below.
            EquipSave oldsave = GetEquipSaveByHeroPos(heroid, pos);//已经穿在英雄身上的装备  //已经穿戴的装备 要脱了
            if (oldsave != null)
            {
                Debug.Log("先卸掉装备");
                oldsave.host = 0;
                oldsave.hostpos = 0;

                db.Open(saveData);
                SQLiteQuery query = new SQLiteQuery(db, "UPDATE Equip Set Host=(?),HostPos=(?)  WHERE ID=" + oldsave.id);
                query.Bind(oldsave.host);
                query.Bind(oldsave.hostpos);
                query.Step();
                query.Release();
                db.Close();
            }

            //穿在身上

            equip.host = hero.id;
            equip.hostpos = pos;

            db.Open(saveData);
            SQLiteQuery query1 = new SQLiteQuery(db, "UPDATE Equip Set Host=(?),HostPos=(?)  WHERE ID=" + equip.id);
            query1.Bind(equip.host);
            query1.Bind(equip.hostpos);
            query1.Step();
            query1.Release();
            db.Close();
        }
    }


    #region 装备碎片

    /// <summary>
    /// Adds count pieces, creating the row on first gain; a negative count lowers the stored
    /// amount.
    /// </summary>
    public EquipPieceSave AddEquipPiece(int id, int count)
    {
        if (GetEquipPieceSave(id) == null)
        {
            EquipPieceSave save = new EquipPieceSave();
            save.id = id;
            save.count = count;

            equippiecesaves.Add(save);

            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "INSERT INTO EquipPiece(ID,Count)VALUES(?,?)");
            query.Bind(save.id);
            query.Bind(save.count);
            query.Step();
            query.Release();
            db.Close();

            return save;
        }
        else
        {
            for (int i = 0; i < equippiecesaves.Count; i++)
            {
                if (equippiecesaves[i].id == id)
                {
                    equippiecesaves[i].count += count;
                    db.Open(saveData);
                    SQLiteQuery query = new SQLiteQuery(db, "UPDATE EquipPiece Set Count=(?) WHERE ID=" + id);
                    query.Bind(equippiecesaves[i].count);
                    query.Step();
                    query.Release();
                    db.Close();
                    return equippiecesaves[i];
                }
            }
        }


        return null;
    }

    /// <summary>
    /// Turns whole sets of pieces into items and keeps the remainder: 25 pieces with needpiece 10
    /// gives 2 items and leaves 5. The piece id is used as the equipment id, and 0 is returned when
    /// there are too few pieces.
    /// </summary>
    public int EquipPieceCompose(int id)
    {
        int num = 0;
        EquipPieceSave save = GetEquipPieceSave(id);
        if (save != null)
        {
            //根据信息 ，取出碎片数量，加入该物品，将有的碎片除去将剩下的显示
            EquipInfo info = save.GetInfo();//或信息
            if (save.count >= info.needpiece)
            {
                num = save.count / info.needpiece;
                save.count = save.count - num * info.needpiece;
                db.Open(saveData);
                SQLiteQuery query = new SQLiteQuery(db, "UPDATE EquipPiece Set Count=(?) WHERE ID=" + save.id);
                query.Bind(save.count);
                query.Step();
                query.Release();
                db.Close();


                AddEquipById(save.id, num);
            }
        }
        if (num > 0)
        {
            Debug.Log("合成碎片 id:" + id + " count:" + num);
        }
        return num;
    }

    public EquipPieceSave GetEquipPieceSave(int id)
    {
        foreach (EquipPieceSave save in equippiecesaves)
        {
            if (save.id == id)
                return save;
        }

        return null;
    }
    #endregion

    //普通抽装备
    public Reward PubEquipByTypeAndQuality(EquipType type, Quality qua)
    {
        // Random.Range(1, Count + 1) gives 1 to Count, hence the minus one when indexing. Like the
        // hero draw it only returns a Reward.
        List<EquipInfo> infos = GameManager.GetInstance().localdata.GetEquipInfoListByTypeAndQuality(type, qua);
        if (infos.Count == 0)
        {
            return null;
        }
        int odds = UnityEngine.Random.Range(1, infos.Count + 1);

        int id = infos[odds - 1].id;
        Reward reward = new Reward(RewardType.Equip, id, 1);
        Debug.Log("抽到装备：" + id + " " + infos[odds - 1].name + " " + infos[odds - 1].quality);
        return reward;
    }

    //出现几率抽装备
    public Reward PubEquipByQuality(Quality qua)
    {
        // Same draw as above, over every item of the quality regardless of type.
        List<EquipInfo> infos = GameManager.GetInstance().localdata.GetEquipInfoByQuality(qua);
        if (infos.Count == 0)
        {
            return null;
        }
        int odds = UnityEngine.Random.Range(1, infos.Count + 1);

        int id = infos[odds - 1].id;
        Reward reward = new Reward(RewardType.Equip, id, 1);
        Debug.Log("抽到装备：" + id + " " + infos[odds - 1].name + " " + infos[odds - 1].quality);
        return reward;
    }



    #endregion

    /// <summary>
    /// 插入发送订单
    /// </summary>
    /// <param name="info"></param>
    public void InsertPayStr(paystrInfo info)
    {
        // Orders already in the list are skipped by order id. The row always starts with Count 0
        // whatever info.count holds, and any exception is only logged.
        try
        {
            foreach (paystrInfo infotemp in paystrList)
            {
                if (infotemp.orderid == info.orderid)
                    return;
            }
            paystrList.Add(info);
            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "INSERT INTO PayStrList(OrderIDStr,PropID,Count)  VALUES(?,?,0)");
            query.Bind(info.orderid);
            query.Bind(info.propid);
            query.Step();
            query.Release();
            db.Close();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

    }
    /// <summary>
    /// 删除发送订单
    /// </summary>
    /// <param name="order"></param>
    public void DeletePayStr(string order)
    {
        // The row is deleted only when the order was found in memory; an order missing from
        // paystrList leaves the table untouched.
        bool contains = false;
        for (int i = 0; i < paystrList.Count; i++)
        {
            if (paystrList[i].orderid == order)
            {
                paystrList.RemoveAt(i);
                contains = true;
                break;
            }
        }

        if (!contains)
        {
            return;
        }

        db.Open(saveData);
        SQLiteQuery query = new SQLiteQuery(db, "DELETE FROM PayStrList WHERE OrderIDStr=(?)");
        query.Bind(order);
        query.Step();
        query.Release();
        db.Close();
    }
    /// <summary>
    /// 修改订单的发送状态
    /// </summary>
    /// <param name="order"></param>
    /// <param name="send"></param>
    public void UpdatePayStatus(string order, bool send)
    {
        // Changes only the in-memory entry; the sent state is never written to the database. The
        // struct is rebuilt and put back at the same index.
        for (int i = 0; i < paystrList.Count; i++)
        {
            if (paystrList[i].orderid == order)
            {
                Debug.Log("修改验证订单状态找到");
                paystrInfo info = new paystrInfo();
                info.orderid = order;
                info.propid = paystrList[i].propid;
                info.count = paystrList[i].count;
                info.hasSendMessage = send;

                paystrList.RemoveAt(i);
                paystrList.Insert(i, info);
                break;
            }
        }
    }

    /// <summary>
    /// 更新购买完成支付
    /// </summary>
    /// <param name="order"></param>
    public void UpdatePayStr(string order, int count)
    {
        // copyinfo starts as a default value with a null propid, so an order not in the list
        // returns early. Once the total would pass 2, the entry is marked with count 100 and the
        // row deleted: 1 plus 1 stores 2, while 2 plus 1 deletes.
        paystrInfo copyinfo = new paystrInfo();
        foreach (paystrInfo info in paystrList)
        {
            if (info.orderid == order)
            {
                copyinfo = info;
                break;
            }
        }

        if (string.IsNullOrEmpty(copyinfo.propid))
        {
            return;
        }

        if (copyinfo.count + count > 2)
        {//完成购买 删除记录

            for (int i = 0; i < paystrList.Count; i++)
            {
                paystrInfo info = paystrList[i];
                if (info.orderid == copyinfo.orderid)
                {
                    paystrInfo pinfo = new paystrInfo();
                    pinfo.orderid = copyinfo.orderid;
                    pinfo.propid = copyinfo.propid;
                    pinfo.count = 100;
                    paystrList.RemoveAt(i);
                    paystrList.Insert(i, pinfo);
                    break;
                }
            }

            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "DELETE FROM PayStrList WHERE OrderIDStr=(?)");
            query.Bind(copyinfo.orderid);
            query.Step();
            query.Release();
            db.Close();
        }
        else
        {
            for (int i = 0; i < paystrList.Count; i++)
            {
                if (paystrList[i].orderid == copyinfo.orderid)
                {
                    paystrInfo pinfo = new paystrInfo();
                    pinfo.orderid = copyinfo.orderid;
                    pinfo.propid = copyinfo.propid;
                    pinfo.count = copyinfo.count + count;
                    paystrList.RemoveAt(i);
                    paystrList.Insert(i, pinfo);
                    break;
                }
            }

            db.Open(saveData);
            SQLiteQuery query = new SQLiteQuery(db, "UPDATE PayStrList SET Count=(?) WHERE OrderIDStr=(?)");
            query.Bind(copyinfo.count + count);
            query.Bind(copyinfo.orderid);
            query.Step();
            query.Release();
            db.Close();
        }
    }

    #region httpfunc
    /// <summary>
    /// Reads the bundled template through WWW and spins until the request is done, blocking the
    /// calling thread for the whole read.
    /// </summary>
    private byte[] DatabaseData(string filename)
    {
        byte[] bytes = null;
        string urlstr = BundleDatePath(filename);
        WWW w = new WWW(urlstr);
        do { }
        while (!w.isDone);
        bytes = w.bytes;
        return bytes;
    }

    /// <summary>
    /// Combines the streaming-assets folder with the file name; DatabaseData loads this location.
    /// </summary>
    public string BundleDatePath(string filename)
    {
        string path = string.Empty;
        path = System.IO.Path.Combine(Application.streamingAssetsPath, filename);
        return path;

    }

    /// <summary>
    /// Same root choice as Init: persistendatapath when set, otherwise the platform's persistent
    /// data folder, each followed by "/hylm/".
    /// </summary>
    public string LiveDatabasePath(string filename)
    {
        Debug.Log(persistendatapath + "/hylm/" + filename);
        if (persistendatapath != string.Empty)
        {
            return persistendatapath + "/hylm/" + filename;
        }
        else
        {
            return Application.persistentDataPath + "/hylm/" + filename;
        }
    }



    #endregion

}


/// <summary>
/// Holds a list of LevelSaveCopy records.
/// </summary>
public class copyTest
{
    public List<LevelSaveCopy> levelssaves = new List<LevelSaveCopy>();
}

/// <summary>
/// Has the same id, star and challengeTimes fields as a level record.
/// </summary>
public class LevelSaveCopy
{
    public int id;

    /// <summary>
    /// 结果
    /// </summary>
    public int star;
    /// <summary>
    /// 挑战计数
    /// </summary>
    public int challengeTimes;
}

/// <summary>
/// A value type, so list elements are copies: the update methods build a new value and replace the
/// list entry at its index rather than editing it in place.
/// </summary>
public struct paystrInfo
{
    public string orderid;
    public string propid;
    /// <summary>
    /// Compared with 2 in UpdatePayStr, and set to 100 when the order is finished and its row
    /// removed.
    /// </summary>
    public int count;
    /// <summary>
    /// Set to false for every order loaded from the table and changed only in memory by
    /// UpdatePayStatus.
    /// </summary>
    public bool hasSendMessage;
}
