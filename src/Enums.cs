/// <summary>
/// Hero and equipment grade, lowest to highest. The numbers are fixed: controllers take (int)quality as
/// a page, B..S map to frames 4 - (int)quality, and the fx path appends the name ("hylm/fx/lightS").
/// </summary>
public enum Quality
{
    B = 1,
    A = 2,
    S = 3
}

/// <summary>
/// What a Reward gives. The three typed pieces carry a Quality as id and are display-only.
/// </summary>
public enum RewardType
{
    Coin,
    Diamond,
    EquipPiece,
    Equip,
    Hero,
    Power,
    ArmsEquipPiece,
    ArmorEquipPiece,
    OrnamentsEquipPiece
}

/// <summary>
/// How a reward came about, which decides the pop-up that shows it.
/// </summary>
public enum RewardActionType
{
    Get,
    GetNew,
    HeroUpStep,
    NewHeroSkill,
    EquipPieceCompose,
    EquipUpStep
}

/// <summary>
/// Equipment kind. Arms and Armor equal their slot (1, 2); Ornaments fill slots 3 and 4.
/// </summary>
public enum EquipType
{
    Arms = 1,
    Armor = 2,
    Ornaments = 3
}

/// <summary>
/// The stat an equipment addition raises.
/// </summary>
public enum AdditionType
{
    Att,
    Def,
    Life,
    Speed
}

/// <summary>
/// Skill kinds: ATTACK is a hero's or monster's special attack, the rest are passive or round-start buffs.
/// </summary>
public enum SkillType
{
    ATTACK,
    SPUp,
    StartSP,
    CritalUp,
    CritalDmgUp,
    ReduceDmgUp,
    FreeSkillUp,
    ReliveUp,
    PoisonUp,
    AGAIN,
    FINALDmgUp,
    SELFATTUp,
    SELFDEFUp,
    SELFSPEEDUp,
    RoundStartAttUp,
    RoundStartDefUp,
    RoundStartRecoverHp
}

/// <summary>
/// What a skill does to its targets (the values the code names).
/// </summary>
public enum AttackType
{
    RECOVER,
    SHIELD
}

/// <summary>
/// Where a unit goes to act (the values the code names).
/// </summary>
public enum StandPosType
{
    DONTMOVE
}

/// <summary>
/// A column of the 3x3 battle grid, seen from the enemy.
/// </summary>
public enum BattleColumn
{
    FRONT,
    MIDDLE,
    BACK
}

/// <summary>
/// Kind of battle: a stage level, an arena fight against an AI team, or the opening tutorial battle.
/// </summary>
public enum BattleType
{
    NORMAL,
    AI,
    GUIDE
}

/// <summary>
/// Side of a unit in battle; AI is the arena opponent's heroes.
/// </summary>
public enum RoleType
{
    HERO,
    MONSTER,
    AI
}

/// <summary>
/// Guide stage forced from the inspector. The stage numbers are written into guide[0] as they are;
/// NormalGuide means "follow the save".
/// </summary>
public enum GuideType
{
    Story = 0,
    Name = 1,
    Battle = 2,
    Summon = 3,
    Train = 4,
    UnlockDic = 5,
    UnlockShop = 6,
    NormalGuide
}

/// <summary>
/// Feature announced by UnlockPanel.
/// </summary>
public enum UnlockType
{
    Dic,
    Shop,
    Gift,
    Arena,
    Equip
}

/// <summary>
/// What a hero list is chosen for: the team, a training slot, or the direction-choose panel.
/// </summary>
public enum ChooseHeroType
{
    TEAM,
    TRAIN,
    DIRCHOOSE
}
