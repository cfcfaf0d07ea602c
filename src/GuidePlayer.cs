using FairyGUI;
using UnityEngine;

/// <summary>
/// An actor of the opening cutscene, put on a hero or monster prefab instance in place of its Hero or
/// Monster component: plays its skeleton's animations, talks in a bubble and is removed when the
/// cutscene ends.
/// </summary>
public class GuidePlayer : MonoBehaviour
{
    /// <summary>Grid slot, 1 to 9.</summary>
    public int posindex;
    SkeletonAnimation skeleton;
    GComponent talkCom;

    /// <summary>Sets up the actor standing idle; side 0 (heroes) faces right, 1 (monsters) left; x shifts it along x.</summary>
    public void Init(Transform root, int side, int x)
    {
        skeleton = root.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        if (side == 1)
        {
            Vector3 s = skeleton.transform.localScale;
            skeleton.transform.localScale = new Vector3(-Mathf.Abs(s.x), s.y, s.z);
        }
        root.position += new Vector3(x, 0, 0);
        PlayIdle();
    }

    public void PlayRun()
    {
        skeleton.state.SetAnimation(0, "run", true);
    }

    public void PlayIdle()
    {
        skeleton.state.SetAnimation(0, "idle", true);
    }

    /// <summary>The second attack once, then idle.</summary>
    public void PlayAttack2()
    {
        skeleton.state.SetAnimation(0, "attack2", false);
        skeleton.state.AddAnimation(0, "idle", true, 0);
    }

    /// <summary>Shows a speech bubble with the text over the actor for a few seconds.</summary>
    public void Talk(string text)
    {
        Bubble(text, 3);
    }

    /// <summary>Looks surprised (a "！" bubble) for the given seconds.</summary>
    public void Surprise(float seconds)
    {
        Bubble("！", seconds);
    }

    void Bubble(string text, float seconds)
    {
        ClearTalk();
        talkCom = UIPackage.CreateObject("Lib", "talk01").asCom;
        GRoot.inst.AddChild(talkCom);
        talkCom.text = text;
        talkCom.displayObject.gameObject.transform.position = UIControlG.GetInstance().WorldToUIPoint(transform.FindChild("hp").position);
        talkCom.displayObject.gameObject.AddComponent<WaitDispose>().StartDispose(talkCom, seconds);
    }

    void ClearTalk()
    {
        if (talkCom != null && !talkCom.isDisposed)
            talkCom.Dispose();
        talkCom = null;
    }

    /// <summary>Removes the actor and its bubble.</summary>
    public void Dispose()
    {
        ClearTalk();
        Destroy(gameObject);
    }
}
