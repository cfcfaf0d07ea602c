using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial battle that follows the opening cutscene, in the scene it loaded: six strong heroes
/// (their stats from a HeroSave through LoadAIAttribute, since Hero.Init leaves them out in GUIDE
/// battles) against the demon king, under GuideBattlePanel (its skill banner; no BattlePanel,
/// stamina, stars or rewards). However it ends, the guide moves to stage 1 and the main menu opens,
/// where CheckGuide goes on with the story (Guide01).
/// </summary>
public partial class BattleManager
{
    /// <summary>The guide's heroes: slot, hero id, level, stars.</summary>
    static readonly int[][] guideHeroes = {
        new int[] { 4, 2, 50, 1 }, new int[] { 5, 1, 50, 1 }, new int[] { 6, 3, 50, 1 },
        new int[] { 7, 12, 50, 1 }, new int[] { 8, 5, 50, 1 }, new int[] { 9, 9, 50, 1 } };
    /// <summary>The demon king: slot, monster id, level, stars.</summary>
    static readonly int[] guideBoss = { 8, 33, 1, 1 };

    /// <summary>Fights the tutorial battle after the opening cutscene.</summary>
    public void StartGuideBattle()
    {
        battletype = BattleType.GUIDE;
        if (!mono)
            mono = new GameObject("BattleManager").AddComponent<MonoComponent>();
        herolist.Clear();
        enemylist.Clear();
        units.Clear();
        deadcount = 0;
        bg = GameObject.Find("bg");
        heropos = Slots("heropos");
        monsterpos = Slots("monsterpos");
        AudioManager.GetInstance().ChangeBGM("11_dungeon_boss_bgm_loop");
        // The units' bars come from package battle, which BattlePanel would have added.
        FairyGUI.UIPackage.AddPackage("ui/battle");
        foreach (int[] h in guideHeroes)
        {
            Hero hero = Spawn("hylm/hero0", h[1], heropos[h[0] - 1]).GetComponent<Hero>();
            hero.type = RoleType.HERO;
            hero.Init(h[1], h[0]);
            HeroSave save = new HeroSave();
            save.id = h[1];
            save.lv = h[2];
            save.step = h[3];
            hero.LoadAIAttribute(save);
            hero.attribute.ResetSkillPer(0, 0, 0, 0);
            hero.EnterScene();
            herolist.Add(hero);
        }
        Monster boss = Spawn("hylm/monster0", guideBoss[1], monsterpos[guideBoss[0] - 1]).GetComponent<Monster>();
        boss.type = RoleType.MONSTER;
        boss.Init(guideBoss[1], guideBoss[0]);
        boss.LoadAIAttribute(guideBoss[2], guideBoss[3]);
        boss.attribute.ResetSkillPer(0, 0, 0, 0);
        boss.EnterScene(1);
        enemylist.Add(boss);
        mono.StartCoroutine(GuideFight());
    }

    IEnumerator GuideFight()
    {
        yield return null;
        List<Coroutine> walks = new List<Coroutine>();
        foreach (Role r in units)
            walks.Add(r.StartCoroutine(r.MoveTo(r.homepos)));
        foreach (Coroutine walk in walks)
            yield return walk;
        foreach (Role r in units)
            ShowBar(r);
        yield return Turns();
        foreach (Role r in (herolist.Count > 0 ? herolist : enemylist).ToArray())
            if (r)
                r.Win();
        yield return new WaitForSeconds(1.5f);
        GuideBattleOver();
    }

    /// <summary>Clears the field, sets guide stage 1 and goes back to the main menu.</summary>
    void GuideBattleOver()
    {
        ClearField();
        GuideBattlePanel.GetInstance().Show(false);
        SaveData save = GameManager.GetInstance().savedata;
        save.SetGuide((int)GuideType.Name, save.account.guide[1], save.account.guide[2], save.account.guide[3]);
        MainMenu.GetInstance().backtype = BackMainType.GUIDE;
        LoadingPanel.GetInstance().UnloadScene(() => MainMenu.GetInstance().Show(true));
    }
}
