using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

/// <summary>
/// A unit on the battle grid, the base of Hero and Monster: its stats, skeleton, health and skill
/// bars, the current skill with its targets, and the move-act-return of one round.
/// </summary>
public class Role : MonoBehaviour
{
    public RoleType type;
    /// <summary>Grid slot, 1 to 9.</summary>
    public int standindex;
    /// <summary>Movement speed on the way to and from the attack spot.</summary>
    public float speed;
    public Attribute attribute;
    public SkeletonAnimation skeleton;
    public GProgressBar hpslider;
    public GProgressBar spslider;
    /// <summary>Buff icon slots of the health bar.</summary>
    public List<GComponent> bufflist = new List<GComponent>();
    /// <summary>Set when a lethal hit was survived by the revive roll.</summary>
    public bool relive;
    /// <summary>The current action is the normal attack, not the special skill.</summary>
    public bool normalattack;
    /// <summary>The current hit may kill (animation events ending in '#' may not).</summary>
    public bool currentskillCanDead;
    /// <summary>Dies without being removed from the field.</summary>
    public bool deadNotDestroy;
    public SkillInfo currentskill;
    public List<Role> targetlist = new List<Role>();
    public int poisonround;
    public int againcount;
    /// <summary>The poison effect object shown while poisoned.</summary>
    public GameObject poison;
    /// <summary>The speech bubble shown on a win.</summary>
    public GComponent talkCom;
    public float sizeOffset;

    public virtual void Start()
    {
        throw new NotImplementedException("issue 5");
    }

    public virtual void FixedUpdate()
    {
        throw new NotImplementedException("issue 5");
    }

    /// <summary>Sets up the unit for info id at grid slot standindex.</summary>
    public virtual void Init(int id, int standindex)
    {
        throw new NotImplementedException("issue 5");
    }

    /// <summary>Applies a hit to the unit's hp.</summary>
    public virtual losehpReturn LoseHp(float att, bool crital, int critalDmgup, int finalDmgup, string hitfx, bool ispoison, bool nodef, bool candead)
    {
        throw new NotImplementedException("issue 5");
    }

    public virtual void Win()
    {
        throw new NotImplementedException("issue 5");
    }

    public virtual void StartRound()
    {
        throw new NotImplementedException("issue 5");
    }

    public void RefreshSlider(bool b)
    {
        throw new NotImplementedException("issue 5");
    }

    /// <summary>Applies the current skill to all targets.</summary>
    public void Attack()
    {
        throw new NotImplementedException("issue 5");
    }

    /// <summary>Applies the current skill to the targets in one column.</summary>
    public void Attack(BattleColumn column)
    {
        throw new NotImplementedException("issue 5");
    }

    public void SetAniamtion(string name, bool restart, bool loop)
    {
        throw new NotImplementedException("issue 5");
    }

    public void AddAniamtion(string name, float delay)
    {
        throw new NotImplementedException("issue 5");
    }

    public float getAnimationLength(string name)
    {
        throw new NotImplementedException("issue 5");
    }

    /// <summary>The poison tick that replaces a poisoned unit's turn.</summary>
    public IEnumerator BePoisoned()
    {
        throw new NotImplementedException("issue 5");
    }

    /// <summary>Moves to the attack spot (unless DONTMOVE), runs doAttack, then returns.</summary>
    public IEnumerator attackLogic(Action doAttack, StandPosType pos)
    {
        throw new NotImplementedException("issue 5");
    }

    /// <summary>Waits until the current action has finished.</summary>
    public IEnumerator waitActionOver()
    {
        throw new NotImplementedException("issue 5");
    }
}
