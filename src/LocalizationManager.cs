using UnityEngine;
using UnityEngine.Localization;

/// <summary>
/// Localized texts that scripts read by field instead of by key, all from the "UI Text" table.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public LocalizedString _Game_Start_Ready_Text = new LocalizedString("UI Text", "GameStartReady");
    public LocalizedString _Game_Start_NotReady_Text = new LocalizedString("UI Text", "GameStartNotReady");
    public LocalizedString _eating_Text = new LocalizedString("UI Text", "Eating");
    public LocalizedString _drinking_Text = new LocalizedString("UI Text", "Drinking");
    public LocalizedString _dropping_Text = new LocalizedString("UI Text", "Dropping");
    public LocalizedString _collected_Text = new LocalizedString("UI Text", "Collected");
    public LocalizedString _crafting_Text = new LocalizedString("UI Text", "Crafting");
    public LocalizedString _quest_Completed_Text = new LocalizedString("UI Text", "quest_comleted");
}
