/*
 * Holds one combatant's combat stats and the passive skills it has unlocked. An Init overload
 * fills base hp, att, def and speed from GameManager's computed attribute for a hero (by info or
 * by save) or a monster, resets sp to zero and gathers non-ATTACK skills into skilllist.
 * ResetSkillPer then rebuilds the percentage bonuses from that list plus team-wide bonuses, and
 * the GetFinal methods combine base values, flat adds and those percentages. Init has to run
 * before ResetSkillPer so that skilllist is filled.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Attribute {
    public int hp;
    public int maxhp;
    public int sp;
    public float speed = 1;
    public float addspspeed = 1;
    public int lv;
    public int step;
    public int att;
    public int def;
    public bool boss;

    public int fightpower;


    public int poisonPer;
    public int attPer;
    public int defPer;
    public int speedPer;
    public int critalPer;
    public int critalDmgPer;
    public int reduceDmgPer;
    public int skillUpPer;
    public int freeskillPer;
    public int relivePer;
    public int relivecount;
    public int finalDmgPer;
    public int attAdd;
    public int defAdd;
    public bool startSp;
    public int againPer;
    public int dps;

    public List<SkillInfo> skilllist = new List<SkillInfo>();

    /// <summary>
    /// Level and step come from GameManager's attribute for the hero id, so the skill unlock check
    /// in LoadSkill uses those values.
    /// </summary>
    public void Init(HeroInfo info) {
        Attribute attr = GameManager.GetInstance().GetHeroAttribute(info.id);
        hp = maxhp = attr.maxhp;
        att = attr.att;
        def = attr.def;
        speed = attr.speed;
        this.step = attr.step;
        this.lv = attr.lv;
        sp = 0;
        LoadSkill(info.id, step, lv);

    }

    /// <summary>
    /// Unlike the HeroInfo overload, step and level come from the save itself, while hp, att, def
    /// and speed come from GameManager's computation over the save.
    /// </summary>
    public void Init(HeroSave save) {
        Attribute attr = GameManager.GetInstance().GetHeroAttribute(save);
        hp = maxhp = attr.maxhp;
        att = attr.att;
        def = attr.def;
        speed = attr.speed;
        this.step = save.step;
        this.lv = save.lv;
        sp = 0;
        LoadSkill(save.id, step, lv);

    }

    /// <summary>
    /// Keeps each listed hero skill whose unlockstep and unlocklv are both reached, skipping ATTACK
    /// skills; the parameters shadow the fields of the same names.
    /// </summary>
    private void LoadSkill(int id,int step,int lv) {
        HeroInfo info = GameManager.GetInstance().localdata.GetHeroInfo(id);
        for (int j = 0; j < info.skilllist.Count; j++) {
            SkillInfo skillInfo = GameManager.GetInstance().localdata.GetSkillInfo(info.skilllist[j]);
            if (step >= skillInfo.unlockstep && lv >= skillInfo.unlocklv) {

                if (skillInfo.skilltype != SkillType.ATTACK) {
                    skilllist.Add(skillInfo);
                    switch (skillInfo.skilltype) {
                        case SkillType.SPUp:
                            // Each SPUp skill overwrites addspspeed rather than stacking:
                            // attackpercent 20 gives 1 * (1 + 0.2) = 1.2, and a later SPUp skill
                            // replaces that value.
                            addspspeed = 1 * (1 + ((skillInfo.attackpercent) / 100f));
                            break;
                        case SkillType.StartSP:
                            startSp = true;
                            break;
                    }
                }
            }


        }
    }

    /// <summary>
    /// Monster skills have no unlock check; every non-ATTACK skill in the monster's list is kept,
    /// and SPUp and StartSP get no special handling here.
    /// </summary>
    public void Init(MonsterInfo info, int lv,int step) {
        this.lv = lv;
        this.step = step;
        Attribute attr = GameManager.GetInstance().GetMonsterAttribute(info, lv, step);
        hp = maxhp = attr.maxhp;
        att = attr.att;
        def = attr.def;
        speed = attr.speed;
        sp = 0;
        for (int j = 0; j < info.skilllist.Count; j++) {
            SkillInfo skillInfo = GameManager.GetInstance().localdata.GetSkillInfo(info.skilllist[j]);
            if (skillInfo.skilltype != SkillType.ATTACK) {
                skilllist.Add(skillInfo);
            }
        }
    }

    /// <summary>
    /// Zeroes the percentage bonuses and re-sums them from skilllist, so repeated calls do not
    /// double count; the all* arguments are added on top afterwards. Skill types outside the
    /// switch, such as SPUp or StartSP, add nothing here, and relivecount, attAdd, defAdd and dps
    /// are left as they are.
    /// </summary>
    public void ResetSkillPer(int allattup,int alldefup,int allspeedup,int allskillup) {
        poisonPer = 0;
        attPer = 0;
        defPer = 0;
        speedPer = 0;
        critalPer = 0;
        critalDmgPer = 0;
        reduceDmgPer = 0;
        skillUpPer = 0;
        freeskillPer = 0;
        relivePer = 0;
        againPer = 0;
        finalDmgPer = 0;
        for (int j = 0; j < skilllist.Count; j++) {
            switch (skilllist[j].skilltype) {
                case SkillType.CritalUp:
                    critalPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.CritalDmgUp:
                    critalDmgPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.ReduceDmgUp:
                    reduceDmgPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.FreeSkillUp:
                    freeskillPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.ReliveUp:
                    relivePer += (skilllist[j].attackpercent);
                    break;
                case SkillType.PoisonUp:
                    poisonPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.AGAIN:
                    againPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.FINALDmgUp:
                    finalDmgPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.SELFATTUp:
                    attPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.SELFDEFUp:
                    defPer += (skilllist[j].attackpercent);
                    break;
                case SkillType.SELFSPEEDUp:
                    speedPer += (skilllist[j].attackpercent);
                    break;
            }

        }
        attPer += allattup;
        defPer += alldefup;
        speedPer += allspeedup;
        // No skill type in the switch adds to skillUpPer, so after this call it equals allskillup.
        skillUpPer += allskillup;
    }


    public float GetHpPercent() {
        return (float)hp / maxhp;
    }

    /// <summary>
    /// The percentage applies only to base att, not attAdd: att 100, attAdd 20 and attPer 50 give
    /// 120 + 50 = 170.
    /// </summary>
    public float GetFinalAtt() {
        return (att + attAdd) + (att) * (attPer) / 100f;
    }

    public float GetFinalDef() {
        return (def + defAdd) + (def) * (defPer) / 100f;
    }

    /// <summary>
    /// With speed 1.5 and speedPer 20 the result is 1.5 + 0.3 = 1.8.
    /// </summary>
    public float GetFinalSpeed() {
        return (speed) + (speed) * (speedPer) / 100f;
    }


}
