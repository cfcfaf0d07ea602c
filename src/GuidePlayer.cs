using UnityEngine;

/// <summary>
/// An actor of the opening cutscene, put on a hero or monster prefab instance in place of its Hero or
/// Monster component: plays its animations, talks and is removed when the cutscene ends.
/// </summary>
public class GuidePlayer : MonoBehaviour
{
    /// <summary>Grid slot, 1 to 9.</summary>
    public int posindex;

    /// <summary>Sets up the actor; side is 0 for heroes and 1 for monsters.</summary>
    public void Init(Transform root, int side, int x)
    {
        throw new System.NotImplementedException("issue 10");
    }

    public void PlayRun()
    {
        throw new System.NotImplementedException("issue 10");
    }

    public void PlayIdle()
    {
        throw new System.NotImplementedException("issue 10");
    }

    public void PlayAttack2()
    {
        throw new System.NotImplementedException("issue 10");
    }

    /// <summary>Shows a speech bubble with the text.</summary>
    public void Talk(string text)
    {
        throw new System.NotImplementedException("issue 10");
    }

    /// <summary>Looks surprised for the given seconds.</summary>
    public void Surprise(float seconds)
    {
        throw new System.NotImplementedException("issue 10");
    }

    /// <summary>Removes the actor.</summary>
    public void Dispose()
    {
        throw new System.NotImplementedException("issue 10");
    }
}
