using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

/// <summary>
/// Runs a battle: spawns the heroes and monster waves, orders the rounds, picks attack targets and
/// reports the result. A plain singleton, so it outlives the battle scene (the menus read
/// currentlevel after returning).
/// </summary>
public class BattleManager
{
    static BattleManager _instance;
    public static BattleManager GetInstance()
    {
        if (_instance == null)
            _instance = new BattleManager();
        return _instance;
    }

    public BattleType battletype;
    /// <summary>The level being (or last) fought.</summary>
    public LevelInfo currentlevel;

    /// <summary>Loads the battle scene and fights the level's monster waves with the team.</summary>
    public void StartBattle(LevelInfo level)
    {
        throw new System.NotImplementedException("issue 5");
    }

    /// <summary>Fights the tutorial battle after the opening cutscene.</summary>
    public void StartGuideBattle()
    {
        throw new System.NotImplementedException("issue 10");
    }

    public void HeroDead(Hero hero)
    {
        throw new System.NotImplementedException("issue 5");
    }

    public void MonsterDead(Monster monster)
    {
        throw new System.NotImplementedException("issue 5");
    }

    /// <summary>Slow motion when a boss dies.</summary>
    public void Slow()
    {
        throw new System.NotImplementedException("issue 5");
    }

    /// <summary>Makes a speech bubble with the text.</summary>
    public GComponent InitTalk01(string text)
    {
        throw new System.NotImplementedException("issue 5");
    }

    /// <summary>The units a skill of the attacker's side hits; may be empty.</summary>
    public List<Role> GetAttackTarget(RoleType attacker, SkillInfo skill)
    {
        throw new System.NotImplementedException("issue 5");
    }

    /// <summary>Tints the battle background (dimmed during a special attack).</summary>
    public void ChangeBGColor(Color color)
    {
        throw new System.NotImplementedException("issue 5");
    }

    /// <summary>Highlights the caster and its targets against the dimmed others.</summary>
    public void ChangeSkeletonColor(Role caster, List<Role> targets)
    {
        throw new System.NotImplementedException("issue 5");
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
