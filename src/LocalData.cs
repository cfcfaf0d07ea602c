using System.Collections.Generic;

/// <summary>
/// The game's fixed data (heroes, equipment, skills, monsters, levels, chapters, maps, catalogue,
/// arena ranks and AI players, tips), read from the local database at start, with look-ups and the
/// training formulas.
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

    /// <summary>Loads every table from the database file in StreamingAssets.</summary>
    public void Init(string dbfile)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>Null when there is no such hero.</summary>
    public HeroInfo GetHeroInfo(int id)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>A new list, which the caller may change.</summary>
    public List<HeroInfo> GetHeroInfoByQuality(Quality quality)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public EquipInfo GetEquipInfo(int id)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public List<EquipInfo> GetEquipInfoByQuality(Quality quality)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public List<EquipInfo> GetEquipInfoListByTypeAndQuality(EquipType type, Quality quality)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public ChapterInfo GetChapterInfo(int id)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public LevelInfo GetLevelInfo(int id)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public MapSceneInfo GetMapSceneInfo(int id)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public MonsterInfo GetMonsterInfo(int id)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public MonsterTeamInfo GetMonsterTeam(int id)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public SkillInfo GetSkillInfo(int id)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>The catalogue text of a hero.</summary>
    public DicInfo GetDicInfoByHeroID(int heroid)
    {
        throw new System.NotImplementedException("issue 3");
    }

    public RankInfo GetRankInfo(int rank)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>One roll of a level's drops.</summary>
    public List<Reward> GetLevelReward(int levelid)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>{next level id, its chapter id, its map id} after levelid; [0] &lt;= 0 when there is none.</summary>
    public int[] GetNextLevel(int levelid)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>Training minutes from level lv to targetlv.</summary>
    public float GetHeroUpdateTime(int lv, int targetlv)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>The level reached from lv towards targetlv after the given training minutes.</summary>
    public int GetHeroLvByTime(int lv, int targetlv, float minutes)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>Diamonds to finish training from lv to targetlv at once.</summary>
    public int GetTrainPrice(int lv, int targetlv)
    {
        throw new System.NotImplementedException("issue 3");
    }

    /// <summary>A random loading tip.</summary>
    public string GetTips()
    {
        throw new System.NotImplementedException("issue 3");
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

    /// <summary>The stat it raises.</summary>
    public EquipAdditionInfo GetAdditionInfo()
    {
        throw new System.NotImplementedException("issue 3");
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
    /// <summary>Monster team ids, one a wave; 0 or less for none.</summary>
    public List<int> roundlist = new List<int>();
    public List<RewardChance> rewardChanceList = new List<RewardChance>();
}

/// <summary>A possible drop of a level.</summary>
public class RewardChance
{
    public Reward reward;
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
