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
/// What a Reward gives (stored as these numbers in hylmdata.db). The three typed pieces carry a
/// Quality as id and are display-only: LocalData.GetLevelReward turns them into EquipPiece.
/// </summary>
public enum RewardType
{
    Coin = 1,
    Diamond = 2,
    EquipPiece = 3,
    Equip = 4,
    Hero = 5,
    Power = 6,
    ArmsEquipPiece = 7,
    ArmorEquipPiece = 8,
    OrnamentsEquipPiece = 9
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
/// The stat an equipment addition raises (stored as these numbers in hylmdata.db).
/// </summary>
public enum AdditionType
{
    Att = 1,
    Def = 2,
    Life = 3,
    Speed = 4
}

/// <summary>
/// Skill kinds (stored as these numbers in hylmdata.db): ATTACK is an attack (a normal attack, or a
/// hero's or monster's special attack), the rest are passive or round-start buffs whose strength is
/// the skill's attackpercent.
/// </summary>
public enum SkillType
{
    ATTACK = 1,
    SPUp = 2,
    StartSP = 3,
    CritalUp = 4,
    CritalDmgUp = 5,
    ReduceDmgUp = 6,
    FreeSkillUp = 7,
    ReliveUp = 8,
    PoisonUp = 9,
    AGAIN = 10,
    FINALDmgUp = 11,
    SELFATTUp = 12,
    SELFDEFUp = 13,
    SELFSPEEDUp = 14,
    RoundStartAttUp = 15,
    RoundStartDefUp = 16,
    RoundStartRecoverHp = 17
}

/// <summary>
/// Whom a skill acts on (stored as these numbers in hylmdata.db): one enemy, the enemies of one line
/// (struck column by column, front to back), all enemies, or the own side (RECOVER heals it, SHIELD
/// shields or strengthens it).
/// </summary>
public enum AttackType
{
    SINGLE = 1,
    LINE = 2,
    ALL = 3,
    RECOVER = 4,
    SHIELD = 5
}

/// <summary>
/// Where a unit goes to act (stored as these numbers in hylmdata.db): it stays in its place, or it
/// moves up to its target and back.
/// </summary>
public enum StandPosType
{
    DONTMOVE = 1,
    TARGET = 2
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
