using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

/// <summary>
/// A unit on the battle grid, the base of Hero and Monster: its stats, skeleton, health and skill
/// bars, the current skill with its targets, and the move-act-return of one round.
/// Damage: attack * attack / (attack + defence), times 1.5 plus critalDmgPer% on a crit, plus the
/// attacker's finalDmgPer%, less the target's reduceDmgPer%; at least 1.
/// Skill points (0..100): +25 for each normal attack, +10 for each hit taken, both times addspspeed
/// and skillUpPer%.
/// </summary>
public class Role : MonoBehaviour
{
    public RoleType type;
    /// <summary>Grid slot, 1 to 9: slots 1-3 the front column, 4-6 the middle, 7-9 the back.</summary>
    public int standindex;
    /// <summary>Movement speed on the way to and from the attack spot.</summary>
    public float speed;
    public Attribute attribute = new Attribute();
    public SkeletonAnimation skeleton;
    public GProgressBar hpslider;
    public GProgressBar spslider;
    /// <summary>Buff icon slots of the health bar.</summary>
    public List<GComponent> bufflist = new List<GComponent>();
    /// <summary>Set when a lethal hit was survived by the revive roll, until the unit stands again.</summary>
    public bool relive;
    /// <summary>The current action is the normal attack, not the special skill.</summary>
    public bool normalattack;
    /// <summary>The current hit may kill (animation events ending in '#' may not).</summary>
    public bool currentskillCanDead = true;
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
    /// <summary>Extra distance kept from this unit by an attacker standing before it.</summary>
    public float sizeOffset;
    /// <summary>The unit's place on the grid.</summary>
    public Vector3 homepos;
    /// <summary>Set while the unit acts (moves, attacks, returns, takes its poison); the battle waits on it.</summary>
    public bool acting;

    /// <summary>Damage of each poison tick.</summary>
    float poisonatt;

    public const string PoisonIcon = "ui://battle/poison";

    public virtual void Start()
    {
    }

    public virtual void FixedUpdate()
    {
        if (talkCom != null && !talkCom.isDisposed)
            talkCom.displayObject.gameObject.transform.position = UIControlG.GetInstance().WorldToUIPoint(transform.FindChild("hp").position);
        // A revived unit lies frozen at the end of "dead" (its event stops the clock); it stands up again.
        if (relive && skeleton.timeScale == 0)
        {
            skeleton.timeScale = 1;
            StartCoroutine(Revive());
        }
    }

    IEnumerator Revive()
    {
        yield return new WaitForSeconds(0.5f);
        attribute.relivecount++;
        relive = false;
        SetAniamtion("idle", true, true);
        if (hpslider != null && !hpslider.isDisposed)
            hpslider.visible = true;
        RefreshSlider(true);
    }

    /// <summary>Sets up the unit for info id at grid slot standindex, where it stands now, with its own
    /// stats and lists (a copy of a prefab must not share them with the prefab's other copies).</summary>
    public virtual void Init(int id, int standindex)
    {
        attribute = new Attribute();
        bufflist = new List<GComponent>();
        targetlist = new List<Role>();
        this.standindex = standindex;
        skeleton = transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        homepos = transform.position;
    }

    /// <summary>Applies a hit to the unit's hp (see the class summary); a living unit flinches.</summary>
    public virtual losehpReturn LoseHp(float att, bool crital, int critalDmgup, int finalDmgup, string hitfx, bool ispoison, bool nodef, bool candead)
    {
        int lastHp = attribute.hp;
        float def = attribute.GetFinalDef();
        float dmg = nodef || att + def <= 0 ? att : att * att / (att + def);
        if (crital)
            dmg *= 1.5f + critalDmgup / 100f;
        dmg *= (1 + finalDmgup / 100f) * Mathf.Max(0, 1 - attribute.reduceDmgPer / 100f);
        attribute.hp = Mathf.Max(0, attribute.hp - Mathf.Max(1, (int)dmg));
        AddSp(10);
        if (attribute.hp > 0)
        {
            SetAniamtion("hurt", true, false);
            AddAniamtion("idle", getAnimationLength("hurt"));
        }
        RefreshSlider(false);
        losehpReturn re = new losehpReturn();
        re.realdmg = lastHp - attribute.hp;
        re.dead = attribute.hp <= 0;
        return re;
    }

    public virtual void Win()
    {
        SetAniamtion("idle", true, true);
    }

    /// <summary>Called once the subclass has chosen currentskill and targetlist: the unit acts if it
    /// has targets, and a normal attack charges the skill bar.</summary>
    public virtual void StartRound()
    {
        acting = targetlist.Count > 0;
        if (acting && normalattack)
            AddSp(25);
        RefreshSlider(false);
    }

    void AddSp(float points)
    {
        attribute.sp = Mathf.Min(100, attribute.sp + (int)(points * attribute.addspspeed * (1 + attribute.skillUpPer / 100f)));
    }

    /// <summary>Shows hp (and sp) on the bars, at once either way (b: at once; nothing is animated
    /// here); the bars may be gone with a dead unit.</summary>
    public void RefreshSlider(bool b)
    {
        if (hpslider == null || hpslider.isDisposed)
            return;
        hpslider.max = attribute.maxhp;
        hpslider.value = attribute.hp;
        if (spslider != null)
        {
            spslider.max = 100;
            spslider.value = attribute.sp;
        }
    }

    /// <summary>Applies the current skill to all targets.</summary>
    public void Attack()
    {
        foreach (Role target in targetlist.ToArray())
            Hit(target);
    }

    /// <summary>Applies the current skill to the targets in one column.</summary>
    public void Attack(BattleColumn column)
    {
        foreach (Role target in targetlist.ToArray())
            if (BattleManager.ColumnOf(target.standindex) == column)
                Hit(target);
    }

    /// <summary>The skill on one target: a heal (RECOVER), a buff (SHIELD: attack up, defence up, or a
    /// shield of the caster's attack as defence), else a hit that may poison.</summary>
    void Hit(Role target)
    {
        if (!target || currentskill == null)
            return;
        float percent = currentskill.attackpercent / 100f;
        switch (currentskill.attacktype)
        {
            case AttackType.RECOVER:
                float heal = currentskill.skilltype == SkillType.RoundStartRecoverHp ? target.attribute.maxhp * percent : attribute.GetFinalAtt() * percent;
                target.attribute.hp = Mathf.Min(target.attribute.maxhp, target.attribute.hp + Mathf.Max(1, (int)heal));
                target.RefreshSlider(false);
                break;
            case AttackType.SHIELD:
                if (currentskill.skilltype == SkillType.RoundStartAttUp)
                    target.attribute.attAdd += (int)(target.attribute.att * percent);
                else if (currentskill.skilltype == SkillType.RoundStartDefUp)
                    target.attribute.defAdd += (int)(target.attribute.def * percent);
                else
                    target.attribute.defAdd += (int)(attribute.GetFinalAtt() * percent);
                target.ShowBuff("ui://Lib/" + currentskill.icon);
                break;
            default:
                float att = attribute.GetFinalAtt() * percent;
                bool crital = UnityEngine.Random.Range(0, 100) < attribute.critalPer;
                losehpReturn re = target.LoseHp(att, crital, attribute.critalDmgPer, attribute.finalDmgPer, null, false, false, currentskillCanDead);
                if (target && !re.dead && re.realdmg > 0 && target.poisonround == 0 && UnityEngine.Random.Range(0, 100) < attribute.poisonPer)
                    target.Poison(att * 0.3f);
                break;
        }
    }

    /// <summary>The target spends its next two turns on a poison tick of the given damage.</summary>
    void Poison(float att)
    {
        poisonround = 2;
        poisonatt = att;
        poison = new GameObject("poison");
        poison.transform.SetParent(transform, false);
        ShowBuff(PoisonIcon);
    }

    /// <summary>Shows a buff icon in the first free slot (once per icon).</summary>
    public void ShowBuff(string icon)
    {
        GComponent free = null;
        foreach (GComponent slot in bufflist)
        {
            if (slot.isDisposed)
                return;
            if (slot.visible && slot.icon == icon)
                return;
            if (!slot.visible && free == null)
                free = slot;
        }
        if (free != null)
        {
            free.icon = icon;
            free.visible = true;
        }
    }

    void HideBuff(string icon)
    {
        foreach (GComponent slot in bufflist)
            if (!slot.isDisposed && slot.icon == icon)
                slot.visible = false;
    }

    public void SetAniamtion(string name, bool restart, bool loop)
    {
        if (!restart && skeleton.state.GetCurrent(0).animation.name == name)
            return;
        skeleton.state.SetAnimation(0, name, loop);
    }

    /// <summary>Queues a looping animation after delay seconds of the current one.</summary>
    public void AddAniamtion(string name, float delay)
    {
        skeleton.state.AddAnimation(0, name, true, delay);
    }

    public float getAnimationLength(string name)
    {
        Spine.Animation anim = skeleton.skeleton.data.FindAnimation(name);
        return anim == null ? 0 : anim.duration;
    }

    /// <summary>The poison tick that replaces a poisoned unit's turn.</summary>
    public IEnumerator BePoisoned()
    {
        acting = true;
        LoseHp(poisonatt, false, 0, 0, null, true, true, true);
        if (poisonround == 0)
            HideBuff(PoisonIcon);
        yield return new WaitForSeconds(0.8f);
        acting = false;
    }

    /// <summary>Moves to the attack spot before the first target (unless DONTMOVE), runs doAttack,
    /// waits for its animation, returns, and acts once more on the AGAIN roll.</summary>
    public IEnumerator attackLogic(Action doAttack, StandPosType pos)
    {
        acting = true;
        bool move = pos != StandPosType.DONTMOVE && targetlist.Count > 0 && targetlist[0];
        if (move)
        {
            Role first = targetlist[0];
            float side = type == RoleType.HERO ? -1 : 1;
            yield return MoveTo(first.transform.position + new Vector3(side * (1.2f + first.sizeOffset), 0, 0));
        }
        doAttack();
        yield return new WaitForSeconds(getAnimationLength(skeleton.state.GetCurrent(0).animation.name));
        if (!normalattack)
        {
            BattleManager.GetInstance().ChangeBGColor(Color.white);
            BattleManager.GetInstance().ChangeSkeletonColor(null, null);
            BattlePanel.GetInstance().SkillMode(false);
        }
        if (move)
            yield return MoveTo(homepos);
        if (againcount == 0 && UnityEngine.Random.Range(0, 100) < attribute.againPer)
        {
            againcount++;
            StartRound();
            yield break;
        }
        acting = false;
    }

    /// <summary>Runs to pos at speed, then stands idle.</summary>
    public IEnumerator MoveTo(Vector3 pos)
    {
        SetAniamtion("run", false, true);
        while (Vector3.Distance(transform.position, pos) > 0.01f)
        {
            Vector3 left = pos - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = left.magnitude <= step ? pos : transform.position + left.normalized * step;
            yield return null;
        }
        SetAniamtion("idle", false, true);
    }

    /// <summary>Waits until the current animation has played, then ends the action.</summary>
    public IEnumerator waitActionOver()
    {
        yield return new WaitForSeconds(getAnimationLength(skeleton.state.GetCurrent(0).animation.name));
        acting = false;
    }
}
