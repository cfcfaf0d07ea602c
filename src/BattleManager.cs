using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FairyGUI;

/// <summary>
/// Runs a battle: spawns the heroes and monster waves, orders the rounds, picks attack targets and
/// reports the result. A plain singleton, so it outlives the battle scene (the menus read
/// currentlevel after returning).
/// The grid: slot 1..9 is column (slot-1)/3 (0 front, 1 middle, 2 back) and row (slot-1)%3; the
/// scene places each side's slots under "heropos" and "monsterpos".
/// </summary>
public partial class BattleManager
{
    static BattleManager _instance;
    public static BattleManager GetInstance()
    {
        if (_instance == null)
            _instance = new BattleManager();
        return _instance;
    }

    /// <summary>The battle scene, loaded additively through LoadingPanel.</summary>
    public const string SceneName = "battle05";
    /// <summary>A wave not won within this many turns is lost.</summary>
    const int MaxTurns = 30;
    /// <summary>The longest wait for one unit's action, in game seconds.</summary>
    const float MaxActionTime = 20f;

    public BattleType battletype;
    /// <summary>The level being (or last) fought.</summary>
    public LevelInfo currentlevel;
    /// <summary>The standing units of the player's side and of the other side (monsters or an arena team).</summary>
    public List<Role> herolist = new List<Role>();
    public List<Role> enemylist = new List<Role>();
    /// <summary>Heroes fallen in this battle.</summary>
    public int deadcount;
    /// <summary>The AI player of an arena fight.</summary>
    public AiInfo opponent;

    List<Role> units = new List<Role>();
    List<Vector3> heropos, monsterpos;
    GameObject bg;
    MonoComponent mono;

    /// <summary>Loads the battle scene and fights the level's monster waves with the team.</summary>
    public void StartBattle(LevelInfo level)
    {
        battletype = BattleType.NORMAL;
        currentlevel = level;
        MainMenu.GetInstance().Show(false);
        LoadingPanel.GetInstance().LoadScene(SceneName, Begin);
    }

    /// <summary>
    /// An arena fight: the team against the heroes of an AI player (its rank's team, at the other
    /// side's slots). Until the result is in, the save marks the fight as running, so quitting
    /// the game mid-fight costs a star at the next start (SaveData.Init).
    /// </summary>
    public void StartAIBattle(AiInfo ai)
    {
        battletype = BattleType.AI;
        opponent = ai;
        GameManager.GetInstance().savedata.SetAIBattling(true);
        MainMenu.GetInstance().Show(false);
        LoadingPanel.GetInstance().LoadScene(SceneName, Begin);
    }

    /// <summary>The scene is in: the panel, the team at its slots, then the fight.</summary>
    void Begin()
    {
        if (!mono)
            mono = new GameObject("BattleManager").AddComponent<MonoComponent>();
        herolist.Clear();
        enemylist.Clear();
        units.Clear();
        deadcount = 0;
        bg = GameObject.Find("bg");
        heropos = Slots("heropos");
        monsterpos = Slots("monsterpos");
        BattlePanel.GetInstance().Show(true);
        AudioManager.GetInstance().ChangeBGM("10_dungeon_bgm_loop");
        SaveData save = GameManager.GetInstance().savedata;
        for (int i = 0; i < save.account.teamlist.Count && i < 9; i++)
        {
            int id = save.account.teamlist[i];
            if (id <= 0 || save.GetHeroSave(id) == null)
                continue;
            Hero hero = Spawn("hylm/hero0", id, heropos[i]).GetComponent<Hero>();
            hero.type = RoleType.HERO;
            hero.Init(id, i + 1);
            hero.attribute.ResetSkillPer(0, 0, 0, 0);
            hero.EnterScene();
            herolist.Add(hero);
        }
        mono.StartCoroutine(Fight());
    }

    static List<Vector3> Slots(string root)
    {
        Transform t = GameObject.Find(root).transform;
        List<Vector3> list = new List<Vector3>();
        for (int i = 1; i <= 9; i++)
            list.Add(t.FindChild(i.ToString()).position);
        return list;
    }

    /// <summary>A unit's prefab at pos (the first one when the id has none).</summary>
    GameObject Spawn(string prefix, int id, Vector3 pos)
    {
        Object prefab = Resources.Load(prefix + id);
        if (prefab == null)
            prefab = Resources.Load(prefix + "1");
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.position = pos;
        units.Add(go.GetComponent<Role>());
        return go;
    }

    /// <summary>The AI player's heroes (side AI), their stats from the team data rather than the save.</summary>
    List<Role> SpawnAITeam()
    {
        List<Role> list = new List<Role>();
        HeroSave[] team = GameManager.GetInstance().localdata.GetAITeam(opponent.rank) ?? new HeroSave[0];
        for (int i = 0; i < team.Length && i < 9; i++)
        {
            if (team[i] == null)
                continue;
            Hero hero = Spawn("hylm/hero0", team[i].id, monsterpos[i]).GetComponent<Hero>();
            hero.type = RoleType.AI;
            hero.Init(team[i].id, i + 1);
            hero.LoadAIAttribute(team[i]);
            hero.attribute.ResetSkillPer(0, 0, 0, 0);
            hero.EnterScene();
            list.Add(hero);
        }
        enemylist.AddRange(list);
        return list;
    }

    List<Role> SpawnWave(int teamid, int wave)
    {
        List<Role> list = new List<Role>();
        MonsterTeamInfo team = GameManager.GetInstance().localdata.GetMonsterTeam(teamid);
        for (int i = 0; team != null && i < team.monsterIdLvList.Count && i < 9; i++)
        {
            MonsterIdLv m = team.monsterIdLvList[i];
            if (m.id <= 0)
                continue;
            Monster monster = Spawn("hylm/monster0", m.id, monsterpos[i]).GetComponent<Monster>();
            monster.type = RoleType.MONSTER;
            monster.Init(m.id, i + 1);
            monster.LoadAIAttribute(m.lv, m.step);
            monster.attribute.ResetSkillPer(0, 0, 0, 0);
            monster.EnterScene(wave);
            list.Add(monster);
        }
        enemylist.AddRange(list);
        return list;
    }

    /// <summary>The waves in turn (an arena fight has one: the AI player's team): the newcomers walk
    /// in, their bars show, then the turns until a side falls.</summary>
    IEnumerator Fight()
    {
        bool ai = battletype == BattleType.AI;
        List<int> teams = ai ? new List<int> { 0 } : currentlevel.roundlist.FindAll(id => id > 0);
        int wave = 0;
        foreach (int teamid in teams)
        {
            wave++;
            if (ai)
                BattlePanel.GetInstance().gcom.GetChild("round").text = "对手：" + opponent.name;
            else
                BattlePanel.GetInstance().SetRound(wave, teams.Count);
            List<Role> comers = wave == 1 ? new List<Role>(herolist) : new List<Role>();
            comers.AddRange(ai ? SpawnAITeam() : SpawnWave(teamid, wave));
            yield return null;
            List<Coroutine> walks = new List<Coroutine>();
            foreach (Role r in comers)
                walks.Add(r.StartCoroutine(r.MoveTo(r.homepos)));
            foreach (Coroutine walk in walks)
                yield return walk;
            foreach (Role r in comers)
                ShowBar(r);
            yield return Turns();
            if (herolist.Count == 0 || enemylist.Count > 0)
                break;
        }
        yield return new WaitForSeconds(1.5f);
        Finish(herolist.Count > 0 && enemylist.Count == 0);
    }

    static void ShowBar(Role r)
    {
        if (!r || r.hpslider == null || r.hpslider.isDisposed)
            return;
        r.hpslider.visible = true;
        r.hpslider.text = r is Hero ? ((Hero)r).info.name : ((Monster)r).info.name;
    }

    bool Fighting { get { return herolist.Count > 0 && enemylist.Count > 0; } }

    /// <summary>Standing on the field and not waiting to revive.</summary>
    bool Ready(Role r)
    {
        return r && !r.relive && (herolist.Contains(r) || enemylist.Contains(r));
    }

    /// <summary>Each turn: the round-start skills, then one action per unit, fastest first.</summary>
    IEnumerator Turns()
    {
        for (int turn = 1; Fighting && turn <= MaxTurns; turn++)
        {
            foreach (Role r in Order())
            {
                int count = r.attribute.skilllist.Count(s => s.skilltype == SkillType.RoundStartAttUp
                    || s.skilltype == SkillType.RoundStartDefUp || s.skilltype == SkillType.RoundStartRecoverHp);
                for (int n = 1; n <= count && Fighting && Ready(r); n++)
                {
                    r.acting = false;
                    if (r is Hero)
                        ((Hero)r).CheckRoundStartSkill(n);
                    else
                        ((Monster)r).CheckRoundStartSkill(n);
                    yield return WaitAction(r);
                }
            }
            foreach (Role r in Order())
            {
                // A unit getting up again is no target yet: the others wait for it.
                for (float until = Time.time + 5; Time.time < until && herolist.Concat(enemylist).Any(u => u && u.relive); )
                    yield return null;
                if (!Fighting)
                    break;
                if (!Ready(r))
                    continue;
                if (r is Hero)
                    ((Hero)r).CheckStartRound();
                else
                    ((Monster)r).CheckStartRound();
                yield return WaitAction(r);
            }
        }
    }

    /// <summary>Fastest first; on a tie the player's side, then by slot.</summary>
    List<Role> Order()
    {
        return herolist.Concat(enemylist).OrderByDescending(r => r.attribute.GetFinalSpeed())
            .ThenBy(r => r.type == RoleType.HERO ? 0 : 1).ThenBy(r => r.standindex).ToList();
    }

    IEnumerator WaitAction(Role r)
    {
        float end = Time.time + MaxActionTime;
        while (r && r.acting && Time.time < end)
            yield return null;
        if (r && r.acting)
        {
            Debug.LogWarning("战斗：行动超时 " + r.name);
            r.StopAllCoroutines();
            r.acting = false;
        }
    }

    /// <summary>Stars (3 with no hero fallen, 2 with one, else 1), the save and the rewards of a win; the result.</summary>
    void Finish(bool win)
    {
        int stars = win ? Mathf.Max(1, 3 - deadcount) : 0;
        foreach (Role r in (win ? herolist : enemylist).ToArray())
            if (r)
                r.Win();
        if (battletype == BattleType.AI)
        {
            ArenaResult(win);
            return;
        }
        MainMenu.GetInstance().backtype = win ? BackMainType.LEVELWIN : BackMainType.LEVELLOSE;
        List<Reward> rewards = new List<Reward>();
        List<RewardProcess> process = new List<RewardProcess>();
        if (win)
        {
            GameManager.GetInstance().savedata.UpdateLevelSave(currentlevel.id, stars);
            rewards = GameManager.GetInstance().localdata.GetLevelReward(currentlevel.id);
            process = GameManager.GetInstance().ToGetReward(rewards, true);
        }
        BattlePanel.GetInstance().ShowResult(win, stars, rewards, () => ShowProcess(process, () => End(win)));
    }

    /// <summary>
    /// After the result, the pieces made full, the equipment composed or stepped up, as the ten-draw shows
    /// them (the result already lists the drops); then next.
    /// </summary>
    static void ShowProcess(List<RewardProcess> process, System.Action next)
    {
        if (process.Count == 0)
        {
            next();
            return;
        }
        ShowAllRewardManager.GetInstance().SetOverCallBack(next);
        ShowAllRewardManager.GetInstance().BeginShow(process, false, null, true);
    }

    /// <summary>
    /// The arena result: a star won or lost (the rank follows at full or no stars), the highest rank
    /// reached kept, the fight no longer marked as running; the result shows the rank and its stars,
    /// and the main menu goes back to the arena.
    /// </summary>
    void ArenaResult(bool win)
    {
        SaveData save = GameManager.GetInstance().savedata;
        int rank = save.account.rank;
        if (win)
            save.AddRankStar();
        else
            save.MinusRankStar();
        while (save.account.highestRank < save.account.rank)
            save.SetHighestRank();
        save.SetAIBattling(false);
        MainMenu.GetInstance().backtype = win ? BackMainType.AIWIN : BackMainType.AILOSE;
        BattlePanel.GetInstance().ShowResult(win, save.account.rankstar, new List<Reward>(), () => End(win));
        string name = GameManager.GetInstance().localdata.GetRankInfo(save.account.rank).name;
        BattlePanel.GetInstance().gcom.GetChild("result").asCom.GetChild("reward").text =
            save.account.rank > rank ? "晋升为" + name : save.account.rank < rank ? "降为" + name : "段位：" + name;
    }

    /// <summary>Puts the clock back to normal and removes every unit with its bars and words.</summary>
    void ClearField()
    {
        Time.timeScale = 1;
        foreach (Role r in units)
        {
            if (!r)
                continue;
            if (r.hpslider != null && !r.hpslider.isDisposed)
                r.hpslider.Dispose();
            if (r.talkCom != null && !r.talkCom.isDisposed)
                r.talkCom.Dispose();
            Object.Destroy(r.gameObject);
        }
        units.Clear();
        herolist.Clear();
        enemylist.Clear();
    }

    /// <summary>Clears the field and goes back to the main menu (an offer follows a won level, unless a guide or
    /// an unlock opened there).</summary>
    void End(bool win)
    {
        ClearField();
        BattlePanel.GetInstance().Show(false);
        LoadingPanel.GetInstance().UnloadScene(() =>
        {
            MainMenu.GetInstance().Show(true);
            if (win && battletype == BattleType.NORMAL && !MainMenu.GetInstance().guiding)
                GameManager.GetInstance().CheckSend(true);
        });
    }

    public void HeroDead(Hero hero)
    {
        if (herolist.Remove(hero))
            deadcount++;
        else
            enemylist.Remove(hero);   // an arena opponent
    }

    public void MonsterDead(Monster monster)
    {
        enemylist.Remove(monster);
    }

    /// <summary>Slow motion when a boss dies.</summary>
    public void Slow()
    {
        Time.timeScale = 0.3f;
        mono.StartCoroutine(SlowOver());
    }

    IEnumerator SlowOver()
    {
        yield return new WaitForSeconds(0.6f);
        Time.timeScale = 1;
    }

    /// <summary>Makes a speech bubble with the text on the battle panel.</summary>
    public GComponent InitTalk01(string text)
    {
        GComponent talk = UIPackage.CreateObject("Lib", "talk01").asCom;
        if (BattlePanel.GetInstance().gcom != null)
            BattlePanel.GetInstance().gcom.AddChild(talk);
        else
            GRoot.inst.AddChild(talk);
        talk.text = text;
        return talk;
    }

    public static BattleColumn ColumnOf(int standindex)
    {
        return (BattleColumn)((standindex - 1) / 3);
    }

    /// <summary>
    /// The units a skill of the attacker's side acts on; may be empty. SINGLE: the first standing
    /// enemy by slot (so the front column first); LINE: the enemies in that one's row, front to back;
    /// ALL: every enemy; RECOVER: the wounded of the own side; SHIELD: the whole own side.
    /// </summary>
    public List<Role> GetAttackTarget(RoleType attacker, SkillInfo skill)
    {
        List<Role> own = Standing(attacker == RoleType.HERO ? herolist : enemylist);
        List<Role> foes = Standing(attacker == RoleType.HERO ? enemylist : herolist);
        if (skill == null)
            return new List<Role>();
        switch (skill.attacktype)
        {
            case AttackType.RECOVER:
                return own.FindAll(r => r.attribute.hp < r.attribute.maxhp);
            case AttackType.SHIELD:
                return own;
            case AttackType.ALL:
                return foes;
            case AttackType.LINE:
                return foes.Count == 0 ? foes : foes.FindAll(r => (r.standindex - 1) % 3 == (foes[0].standindex - 1) % 3);
            default:
                return foes.Count == 0 ? foes : new List<Role> { foes[0] };
        }
    }

    static List<Role> Standing(List<Role> side)
    {
        return side.Where(r => r && !r.relive).OrderBy(r => r.standindex).ToList();
    }

    /// <summary>Tints the battle background (dimmed during a special attack).</summary>
    public void ChangeBGColor(Color color)
    {
        if (bg)
            Tint(bg.GetComponent<MeshRenderer>(), color);
    }

    /// <summary>Highlights the caster and its targets against the dimmed others; a null caster lights all.</summary>
    public void ChangeSkeletonColor(Role caster, List<Role> targets)
    {
        Color dim = new Color(0.3137255f, 0.3137255f, 0.3137255f);
        foreach (Role r in herolist.Concat(enemylist))
            if (r && r.skeleton)
                Tint(r.skeleton.meshRenderer, caster == null || r == caster || (targets != null && targets.Contains(r)) ? Color.white : dim);
    }

    static void Tint(Renderer renderer, Color color)
    {
        if (renderer == null)
            return;
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        block.SetColor("_Color", color);
        renderer.SetPropertyBlock(block);
    }
}

/// <summary>
/// What a LoseHp call did: the hp actually lost and whether the unit died.
/// </summary>
public class losehpReturn
{
    public int realdmg;
    public bool dead;
}
