// Stand-in for UnityEngine.Events (UnityAction) and UnityEngine.UI (imported by the game, nothing used).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    /// <summary>Placeholder so that `using UnityEngine.UI;` resolves.</summary>
    public sealed class UnityUIPlaceholder { }
}
