// Stand-in for Spine-Unity's SkeletonAnimation component (global namespace, as the game uses it
// without imports). A placeholder prefab names it as `SkeletonAnimation=<path>`; the skeleton
// placeholder at Resources/<path> (format: see Spine.cs) gives its animations, events and skins.
// It advances every frame by Time.deltaTime * timeScale * state.TimeScale.
using Spine;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour, IPlaceholderData
{
    public Spine.AnimationState state;
    public Skeleton skeleton;
    public float timeScale = 1;
    public string initialSkinName = "default";
    public Material customMat;
    SkeletonData data = new SkeletonData();
    string source = "(none)";

    public SkeletonAnimation() { Reset(); }

    public MeshRenderer meshRenderer
    {
        get { return GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>(); }
    }

    public void Load(string arg)
    {
        source = arg;
        TextAsset asset = Resources.Load(arg) as TextAsset;
        if (asset == null) Debug.LogWarning("SkeletonAnimation: no skeleton placeholder at Resources/" + arg);
        data = asset == null ? new SkeletonData() : SkeletonData.Parse(asset.text, arg);
        Reset();
    }

    /// <summary>Rebuilds the skeleton and a fresh AnimationState (handlers on the old one are dropped)
    /// with initialSkinName and the initial animation.</summary>
    public void Reset()
    {
        skeleton = new Skeleton(data);
        state = new Spine.AnimationState(data);
        if (initialSkinName != "default" && !data.skins.Contains(initialSkinName))
            Debug.LogWarning("SkeletonAnimation " + source + ": no skin \"" + initialSkinName + "\"");
        if (data.initial != null) state.SetAnimation(0, data.initial, data.loopDefault.Contains(data.initial));
    }

    /// <summary>A fresh state for each live copy (Instantiate copies the fields, then wakes the copy).</summary>
    void Awake() { Reset(); }

    void Update() { Update(Time.deltaTime); }

    public void Update(float deltaTime) { state.Update(deltaTime * timeScale); }
}
