// Stand-in for the UI kit's CleanButton (Ricimi).
namespace Ricimi
{
    /// <summary>
    /// The kit's button: a plain button, clickable while interactable.
    /// </summary>
    public class CleanButton : UnityEngine.UI.Button
    {
    }
}
