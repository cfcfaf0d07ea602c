using System;
using FairyGUI;

/// <summary>
/// The battle overlay: the boss health bar, the dimmed skill mode and the skill banner. Health bars of
/// the units are added to it.
/// </summary>
public class BattlePanel : GPanelBase
{
    static BattlePanel _instance;
    public static BattlePanel GetInstance()
    {
        if (_instance == null)
            _instance = new BattlePanel();
        return _instance;
    }

    /// <summary>The boss's health bar while a boss is alive.</summary>
    public GProgressBar bossHp;
    public SkillPanel skillpanel;

    /// <summary>Enters or leaves the special-attack look.</summary>
    public void SkillMode(bool b)
    {
        throw new NotImplementedException("issue 5");
    }
}

/// <summary>
/// The banner that announces a special attack: the caster's icon and the skill name, on the player's
/// or the enemy's side.
/// </summary>
public class SkillPanel : GPanelBase
{
    public void Refresh(string icon, bool isPlayerSide, string skillName)
    {
        throw new NotImplementedException("issue 5");
    }
}

/// <summary>
/// The overlay of the opening cutscene: the story text, the skip and continue buttons, the dialogue
/// and the skill banner of the tutorial battle.
/// </summary>
public class GuideBattlePanel : GPanelBase
{
    static GuideBattlePanel _instance;
    public static GuideBattlePanel GetInstance()
    {
        if (_instance == null)
            _instance = new GuideBattlePanel();
        return _instance;
    }

    public GObject wordsText;
    /// <summary>The skip button.</summary>
    public GObject closebtn;
    /// <summary>Runs on the skip button.</summary>
    public Action backaction;
    /// <summary>Set when the dialogue has come in (transition "t2").</summary>
    public bool dialogOver;
    public SkillPanel skillpanel;

    /// <summary>Shows the overlay; onBack runs on the skip button.</summary>
    public void Refresh(int mode, Action onBack)
    {
        throw new NotImplementedException("issue 10");
    }

    /// <summary>Hides the skip button.</summary>
    public void visclosebtn()
    {
        throw new NotImplementedException("issue 10");
    }

    /// <summary>Shows a continue button that runs onOk once.</summary>
    public void showOkBtn(Action onOk)
    {
        throw new NotImplementedException("issue 10");
    }
}
