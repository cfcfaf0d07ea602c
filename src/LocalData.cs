using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's fixed data (heroes, equipment, skills, monsters, levels, chapters, maps, catalogue,
/// arena ranks and AI players, tips, training), read from the local database at start, with look-ups
/// and the training formulas. The tables are described in StreamingAssets/hylmdata.sql.
/// </summary>
public class LocalData
{
    /// <summary>Ids 1..N in order.</summary>
    public List<HeroInfo> herolist = new List<HeroInfo>();
    public List<EquipInfo> equiplist = new List<EquipInfo>();
    public List<MonsterInfo> monsterlist = new List<MonsterInfo>();
    /// <summary>Ids 1..N in order.</summary>
    public List<ChapterInfo> chapters = new List<ChapterInfo>();
    /// <summary>Ids 1..N in order.</summary>
    public List<LevelInfo> levels = new List<LevelInfo>();
    /// <summary>Ids 1..N in order.</summary>
    public List<MapSceneInfo> mapscenes = new List<MapSceneInfo>();
    /// <summary>Arena ranks; rank r is ranks[r-1].</summary>
    public List<RankInfo> ranks = new List<RankInfo>();
    /// <summary>Arena AI players, from the highest rank down.</summary>
    public List<AiInfo> ais = new List<AiInfo>();

    Dictionary<int, SkillInfo> skills = new Dictionary<int, SkillInfo>();
    Dictionary<int, MonsterTeamInfo> teams = new Dictionary<int, MonsterTeamInfo>();
    /// <summary>The arena team of each rank: a hero (id, lv, step) or null for each of the 9 slots.</summary>
    Dictionary<int, HeroSave[]> aiteams = new Dictionary<int, HeroSave[]>();
    Dictionary<int, DicInfo> dics = new Dictionary<int, DicInfo>();
    List<string> tips = new List<string>();
    /// <summary>Training bands: from level lv on (up to the next band), minutes and diamonds per level.</summary>
    List<int[]> trainbands = new List<int[]>();

    static readonly string[] AdditionNames = { "", "攻击", "防御", "生命", "速度" };

    /// <summary>Loads every table from the database file in StreamingAssets.</summary>
    public void Init(string dbfile)
    {
        SQLiteDB db = new SQLiteDB();
        db.Open(Application.streamingAssetsPath + "/" + dbfile);

        SQLiteQuery q = new SQLiteQuery(db, "SELECT * FROM Skill");
        while (q.Step())
        {
            SkillInfo s = new SkillInfo();
            s.name = q.GetString("Name");
            s.icon = q.GetString("Icon");
            s.note = q.GetString("Note");
            s.skilltype = (SkillType)q.GetInteger("SkillType");
            s.attacktype = (AttackType)q.GetInteger("AttackType");
            s.attackpercent = q.GetInteger("AttackPercent");
            s.unlocklv = q.GetInteger("UnlockLv");
            s.unlockstep = q.GetInteger("UnlockStep");
            s.soundonce = q.GetString("SoundOnce");
            s.standpostype = (StandPosType)q.GetInteger("StandPosType");
            skills[q.GetInteger("ID")] = s;
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Hero ORDER BY ID");
        while (q.Step())
        {
            HeroInfo h = new HeroInfo();
            h.id = q.GetInteger("ID");
            h.name = q.GetString("Name");
            h.icon = q.GetString("Icon");
            h.quality = (Quality)q.GetInteger("Quality");
            h.skilllist.Add(q.GetInteger("Skill1"));
            h.skilllist.Add(q.GetInteger("Skill2"));
            h.skilllist.Add(q.GetInteger("Skill3"));
            h.normalattack = q.GetInteger("NormalAttack");
            h.skillsound = q.GetString("SkillSound");
            h.titletext = q.GetString("TitleText");
            h.note = q.GetString("Note");
            h.att = q.GetInteger("Att"); h.lvatt = q.GetInteger("LvAtt"); h.stepatt = q.GetInteger("StepAtt");
            h.def = q.GetInteger("Def"); h.lvdef = q.GetInteger("LvDef"); h.stepdef = q.GetInteger("StepDef");
            h.hp = q.GetInteger("HP"); h.lvhp = q.GetInteger("LvHP"); h.stephp = q.GetInteger("StepHP");
            h.speed = Float(q, "Speed"); h.lvspeed = Float(q, "LvSpeed"); h.stepspeed = Float(q, "StepSpeed");
            herolist.Add(h);
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Equip ORDER BY ID");
        while (q.Step())
        {
            EquipInfo e = new EquipInfo();
            e.id = q.GetInteger("ID");
            e.name = q.GetString("Name");
            e.icon = q.GetString("Icon");
            e.note = q.GetString("Note");
            e.quality = (Quality)q.GetInteger("Quality");
            e.equiptype = (EquipType)q.GetInteger("EquipType");
            e.needpiece = q.GetInteger("NeedPiece");
            e.att = q.GetInteger("Att");
            e.addition.addtype = (AdditionType)q.GetInteger("AddType");
            e.addition.addvalue = q.GetInteger("AddValue");
            e.addition.stepvalue = q.GetInteger("StepValue");
            e.addition.des = AdditionNames[(int)e.addition.addtype];
            equiplist.Add(e);
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Monster ORDER BY ID");
        while (q.Step())
        {
            MonsterInfo m = new MonsterInfo();
            m.id = q.GetInteger("ID");
            m.name = q.GetString("Name");
            m.icon = q.GetString("Icon");
            m.note = q.GetString("Note");
            m.boss = q.GetInteger("Boss") != 0;
            if (q.GetInteger("Skill") > 0)
                m.skilllist.Add(q.GetInteger("Skill"));
            m.normalattack = q.GetInteger("NormalAttack");
            m.attackanim = q.GetString("AttackAnim");
            m.skillanim = q.GetString("SkillAnim");
            m.deadsound = q.GetString("DeadSound");
            m.movespeed = Float(q, "MoveSpeed");
            m.sizeoffset = Float(q, "SizeOffset");
            m.att = q.GetInteger("Att"); m.lvatt = q.GetInteger("LvAtt"); m.stepatt = q.GetInteger("StepAtt");
            m.def = q.GetInteger("Def"); m.lvdef = q.GetInteger("LvDef"); m.stepdef = q.GetInteger("StepDef");
            m.hp = q.GetInteger("HP"); m.lvhp = q.GetInteger("LvHP"); m.stephp = q.GetInteger("StepHP");
            m.speed = Float(q, "Speed"); m.lvspeed = Float(q, "LvSpeed"); m.stepspeed = Float(q, "StepSpeed");
            monsterlist.Add(m);
        }
        q.Release();

        // A team has a slot for each of the 9 grid positions; positions without a row stay empty (id 0).
        q = new SQLiteQuery(db, "SELECT * FROM MonsterTeam");
        while (q.Step())
        {
            int id = q.GetInteger("TeamID");
            MonsterTeamInfo team;
            if (!teams.TryGetValue(id, out team))
            {
                team = new MonsterTeamInfo();
                for (int i = 0; i < 9; i++)
                    team.monsterIdLvList.Add(new MonsterIdLv());
                teams[id] = team;
            }
            MonsterIdLv slot = team.monsterIdLvList[q.GetInteger("Pos") - 1];
            slot.id = q.GetInteger("MonsterID");
            slot.lv = q.GetInteger("Lv");
            slot.step = q.GetInteger("Step");
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM MapScene ORDER BY ID");
        while (q.Step())
        {
            MapSceneInfo map = new MapSceneInfo();
            map.id = q.GetInteger("ID");
            map.name = q.GetString("Name");
            mapscenes.Add(map);
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Chapter ORDER BY ID");
        while (q.Step())
        {
            ChapterInfo c = new ChapterInfo();
            c.id = q.GetInteger("ID");
            c.name = q.GetString("Name");
            c.head = q.GetInteger("Head");
            for (int i = 0; i < 3; i++)
                c.rewardlist.Add(new List<Reward>());
            chapters.Add(c);
            GetMapSceneInfo(q.GetInteger("MapSceneID")).ChapterList.Add(c);
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM ChapterBox ORDER BY ChapterID, Box");
        while (q.Step())
            GetChapterInfo(q.GetInteger("ChapterID")).rewardlist[q.GetInteger("Box") - 1].Add(ReadReward(q));
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Level ORDER BY ID");
        while (q.Step())
        {
            LevelInfo l = new LevelInfo();
            l.id = q.GetInteger("ID");
            l.name = q.GetString("Name");
            l.des = q.GetString("Des");
            l.roundlist.Add(q.GetInteger("Round1"));
            l.roundlist.Add(q.GetInteger("Round2"));
            l.roundlist.Add(q.GetInteger("Round3"));
            levels.Add(l);
            GetChapterInfo(q.GetInteger("ChapterID")).LevelList.Add(l);
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM LevelReward ORDER BY LevelID, Pos");
        while (q.Step())
        {
            RewardChance rc = new RewardChance();
            rc.reward = ReadReward(q);
            rc.chance = q.GetInteger("Chance");
            GetLevelInfo(q.GetInteger("LevelID")).rewardChanceList.Add(rc);
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Dic");
        while (q.Step())
        {
            DicInfo d = new DicInfo();
            d.attackType = q.GetString("AttackType");
            d.damageType = q.GetString("DamageType");
            d.story1 = q.GetString("Story1");
            d.story2 = q.GetString("Story2");
            d.story3 = q.GetString("Story3");
            dics[q.GetInteger("HeroID")] = d;
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Rank ORDER BY ID");
        while (q.Step())
        {
            RankInfo r = new RankInfo();
            r.name = q.GetString("Name");
            ranks.Add(r);
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM AI ORDER BY Rank DESC, ID");
        while (q.Step())
        {
            AiInfo ai = new AiInfo();
            ai.id = q.GetInteger("ID");
            ai.name = q.GetString("Name");
            ai.rank = q.GetInteger("Rank");
            ais.Add(ai);
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM AITeam");
        while (q.Step())
        {
            int rank = q.GetInteger("Rank");
            if (!aiteams.ContainsKey(rank))
                aiteams[rank] = new HeroSave[9];
            HeroSave hero = new HeroSave();
            hero.id = q.GetInteger("HeroID");
            hero.lv = q.GetInteger("Lv");
            hero.step = q.GetInteger("Step");
            aiteams[rank][q.GetInteger("Pos") - 1] = hero;
        }
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Tip ORDER BY ID");
        while (q.Step())
            tips.Add(q.GetString("Text"));
        q.Release();

        q = new SQLiteQuery(db, "SELECT * FROM Train ORDER BY Lv");
        while (q.Step())
            trainbands.Add(new int[] { q.GetInteger("Lv"), q.GetInteger("Minutes"), q.GetInteger("Price") });
        q.Release();

        db.Close();
    }

    /// <summary>A REAL column (the wrapper reads text and integers only).</summary>
    static float Float(SQLiteQuery q, string column)
    {
        return float.Parse(q.GetString(column), CultureInfo.InvariantCulture);
    }

    static Reward ReadReward(SQLiteQuery q)
    {
        return new Reward((RewardType)q.GetInteger("RewardType"), q.GetInteger("RewardID"), q.GetInteger("Count"));
    }

    /// <summary>Null when there is no such hero.</summary>
    public HeroInfo GetHeroInfo(int id)
    {
        return herolist.Find(h => h.id == id);
    }

    /// <summary>A new list, which the caller may change.</summary>
    public List<HeroInfo> GetHeroInfoByQuality(Quality quality)
    {
        return herolist.FindAll(h => h.quality == quality);
    }

    public EquipInfo GetEquipInfo(int id)
    {
        return equiplist.Find(e => e.id == id);
    }

    /// <summary>A new list.</summary>
    public List<EquipInfo> GetEquipInfoByQuality(Quality quality)
    {
        return equiplist.FindAll(e => e.quality == quality);
    }

    /// <summary>A new list.</summary>
    public List<EquipInfo> GetEquipInfoListByTypeAndQuality(EquipType type, Quality quality)
    {
        return equiplist.FindAll(e => e.equiptype == type && e.quality == quality);
    }

    public ChapterInfo GetChapterInfo(int id)
    {
        return chapters.Find(c => c.id == id);
    }

    public LevelInfo GetLevelInfo(int id)
    {
        return levels.Find(l => l.id == id);
    }

    public MapSceneInfo GetMapSceneInfo(int id)
    {
        return mapscenes.Find(m => m.id == id);
    }

    public MonsterInfo GetMonsterInfo(int id)
    {
        return monsterlist.Find(m => m.id == id);
    }

    public MonsterTeamInfo GetMonsterTeam(int id)
    {
        MonsterTeamInfo team;
        return teams.TryGetValue(id, out team) ? team : null;
    }

    public SkillInfo GetSkillInfo(int id)
    {
        SkillInfo skill;
        return skills.TryGetValue(id, out skill) ? skill : null;
    }

    /// <summary>The catalogue text of a hero.</summary>
    public DicInfo GetDicInfoByHeroID(int heroid)
    {
        DicInfo dic;
        return dics.TryGetValue(heroid, out dic) ? dic : null;
    }

    /// <summary>The arena team of the AI players of a rank (9 slots, null where empty); null when it has none.</summary>
    public HeroSave[] GetAITeam(int rank)
    {
        HeroSave[] team;
        return aiteams.TryGetValue(rank, out team) ? team : null;
    }

    /// <summary>Rank r (1-based); null outside 1..ranks.Count.</summary>
    public RankInfo GetRankInfo(int rank)
    {
        return rank >= 1 && rank <= ranks.Count ? ranks[rank - 1] : null;
    }

    /// <summary>
    /// One roll of a level's drops: each chance is rolled on its own (percent). A typed piece
    /// (ArmsEquipPiece etc., id = Quality) becomes pieces of one random equipment of that type and
    /// quality. The rewards are new objects, which the caller may change.
    /// </summary>
    public List<Reward> GetLevelReward(int levelid)
    {
        List<Reward> list = new List<Reward>();
        LevelInfo level = GetLevelInfo(levelid);
        if (level == null)
            return list;
        foreach (RewardChance rc in level.rewardChanceList)
        {
            if (Random.Range(0, 100) >= rc.chance)
                continue;
            Reward r = rc.reward;
            if (r.type == RewardType.ArmsEquipPiece || r.type == RewardType.ArmorEquipPiece || r.type == RewardType.OrnamentsEquipPiece)
            {
                EquipType type = r.type == RewardType.ArmsEquipPiece ? EquipType.Arms
                    : r.type == RewardType.ArmorEquipPiece ? EquipType.Armor : EquipType.Ornaments;
                List<EquipInfo> pool = GetEquipInfoListByTypeAndQuality(type, (Quality)r.id);
                if (pool.Count > 0)
                    list.Add(new Reward(RewardType.EquipPiece, pool[Random.Range(0, pool.Count)].id, r.count));
            }
            else
            {
                list.Add(new Reward(r.type, r.id, r.count));
            }
        }
        return list;
    }

    /// <summary>
    /// {level id, its chapter id, its map id} of the newest level open after the highest cleared
    /// level levelid: the level after it (in the next chapter or map at a chapter's or a map's end),
    /// the first level for 0 (nothing cleared), and the last level itself once that is cleared, so
    /// that the player's progress always names a real level. {0, 0, 0} when there are no levels.
    /// </summary>
    public int[] GetNextLevel(int levelid)
    {
        if (levels.Count == 0)
            return new int[] { 0, 0, 0 };
        int index = levels.FindIndex(l => l.id == levelid) + 1;
        LevelInfo next = levels[Mathf.Min(index, levels.Count - 1)];
        ChapterInfo chapter = chapters.Find(c => c.LevelList.Contains(next));
        MapSceneInfo map = mapscenes.Find(m => m.ChapterList.Contains(chapter));
        return new int[] { next.id, chapter.id, map.id };
    }

    /// <summary>The training band of level lv: {first level, minutes per level, diamonds per level}.</summary>
    int[] TrainBand(int lv)
    {
        int[] band = trainbands[0];
        foreach (int[] b in trainbands)
            if (b[0] <= lv)
                band = b;
        return band;
    }

    /// <summary>Training minutes from level lv to targetlv.</summary>
    public float GetHeroUpdateTime(int lv, int targetlv)
    {
        float minutes = 0;
        for (int l = lv; l < targetlv; l++)
            minutes += TrainBand(l)[1];
        return minutes;
    }

    /// <summary>The level reached from lv towards targetlv after the given training minutes.</summary>
    public int GetHeroLvByTime(int lv, int targetlv, float minutes)
    {
        while (lv < targetlv && minutes >= TrainBand(lv)[1])
        {
            minutes -= TrainBand(lv)[1];
            lv++;
        }
        return lv;
    }

    /// <summary>Diamonds to finish training from lv to targetlv at once.</summary>
    public int GetTrainPrice(int lv, int targetlv)
    {
        int price = 0;
        for (int l = lv; l < targetlv; l++)
            price += TrainBand(l)[2];
        return price;
    }

    /// <summary>A random loading tip.</summary>
    public string GetTips()
    {
        return tips.Count == 0 ? string.Empty : tips[Random.Range(0, tips.Count)];
    }
}

/// <summary>A hero: names, grade, skills and stats (stat = base + lv * per level + (step - 1) * per step).</summary>
public class HeroInfo
{
    public int id;
    public string name;
    public string icon;
    public Quality quality;
    /// <summary>Skill ids.</summary>
    public List<int> skilllist = new List<int>();
    /// <summary>Skill id of the normal attack.</summary>
    public int normalattack;
    /// <summary>"0" for none.</summary>
    public string skillsound;
    public string titletext;
    public string note;
    public int att, lvatt, stepatt;
    public int def, lvdef, stepdef;
    public int hp, lvhp, stephp;
    public float speed, lvspeed, stepspeed;
}

/// <summary>An equipment item.</summary>
public class EquipInfo
{
    public int id;
    public string name;
    public string icon;
    public string note;
    public Quality quality;
    public EquipType equiptype;
    /// <summary>Pieces needed to compose it.</summary>
    public int needpiece;
    public int att;

    /// <summary>Set by LocalData.Init.</summary>
    internal EquipAdditionInfo addition = new EquipAdditionInfo();

    /// <summary>The stat it raises.</summary>
    public EquipAdditionInfo GetAdditionInfo()
    {
        return addition;
    }
}

/// <summary>The stat an equipment raises: addvalue at step 1, plus stepvalue for each further step.</summary>
public class EquipAdditionInfo
{
    public AdditionType addtype;
    public int addvalue;
    public int stepvalue;
    /// <summary>The stat's label.</summary>
    public string des;
}

/// <summary>A skill: a special attack, a passive or a round-start buff.</summary>
public class SkillInfo
{
    public string name;
    public string icon;
    public string note;
    public SkillType skilltype;
    public AttackType attacktype;
    /// <summary>Strength in percent.</summary>
    public int attackpercent;
    public int unlocklv;
    public int unlockstep;
    /// <summary>Sound played when it is used; "0" for none.</summary>
    public string soundonce;
    public StandPosType standpostype;
}

/// <summary>A monster: names, skills, animations and stats (the same stat fields as HeroInfo).</summary>
public class MonsterInfo
{
    public int id;
    public string name;
    public string icon;
    public string note;
    public bool boss;
    /// <summary>Skill ids.</summary>
    public List<int> skilllist = new List<int>();
    /// <summary>Skill id of the normal attack.</summary>
    public int normalattack;
    /// <summary>"0" for the default animation or no sound.</summary>
    public string attackanim, skillanim, deadsound;
    public float movespeed;
    public float sizeoffset;
    public int att, lvatt, stepatt;
    public int def, lvdef, stepdef;
    public int hp, lvhp, stephp;
    public float speed, lvspeed, stepspeed;
}

/// <summary>A monster at a level and step in a team slot.</summary>
public class MonsterIdLv
{
    /// <summary>0 or less for an empty slot.</summary>
    public int id;
    public int lv;
    public int step;
}

/// <summary>One wave of monsters, one entry per grid slot.</summary>
public class MonsterTeamInfo
{
    public List<MonsterIdLv> monsterIdLvList = new List<MonsterIdLv>();
}

/// <summary>A stage level.</summary>
public class LevelInfo
{
    public int id;
    public string name;
    public string des;
    /// <summary>Monster team ids of the three waves; 0 or less for none.</summary>
    public List<int> roundlist = new List<int>();
    public List<RewardChance> rewardChanceList = new List<RewardChance>();
}

/// <summary>A possible drop of a level.</summary>
public class RewardChance
{
    public Reward reward;
    /// <summary>Drop chance in percent.</summary>
    public int chance;
}

/// <summary>A chapter of a map: its levels and the three star boxes.</summary>
public class ChapterInfo
{
    public int id;
    public string name;
    /// <summary>Monster id shown as the chapter's art.</summary>
    public int head;
    public List<LevelInfo> LevelList = new List<LevelInfo>();
    /// <summary>The rewards of each star box; an empty list means no box.</summary>
    public List<List<Reward>> rewardlist = new List<List<Reward>>();
}

/// <summary>A map and its chapters.</summary>
public class MapSceneInfo
{
    public int id;
    public string name;
    public List<ChapterInfo> ChapterList = new List<ChapterInfo>();
}

/// <summary>A hero's catalogue text.</summary>
public class DicInfo
{
    public string attackType;
    public string damageType;
    public string story1, story2, story3;
}

/// <summary>An arena rank.</summary>
public class RankInfo
{
    public string name;
}

/// <summary>An arena AI player.</summary>
public class AiInfo
{
    public int id;
    public string name;
    public int rank;
}
