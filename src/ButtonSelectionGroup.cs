/*
 * Keeps one highlighted button in a group. Start wires every button's click to selectButton and
 * highlights the first interactable button. OnEnable clears all the highlights and does the same
 * each time the group is shown, and Unity runs it before Start on the first activation.
 */
using UnityEngine;

public class ButtonSelectionGroup : MonoBehaviour
{
   public SelectionButton[] buttonGroup;

   private void Start()
   {
      foreach (SelectionButton selectionButton in buttonGroup)
      {
         // Since C# 5 each foreach pass has its own variable, so every lambda passes its own
         // button.
         selectionButton._button.onClick.AddListener(() => selectButton(selectionButton));
      }

      foreach (SelectionButton selectionButton in buttonGroup)
      {
        if (selectionButton._button.interactable)
        {
           selectionButton.select();
           return;
        }
      }
   }

   private void OnEnable()
   {
      deselectAll();
      foreach (SelectionButton selectionButton in buttonGroup)
      {
         if (selectionButton._button.interactable)
         {
            selectionButton.select();
            return;
         }
      }
   }

   public void selectButton(SelectionButton _selected)
   {
      deselectAll();
      _selected.select();
      // The click sound plays only when a sound system is present; the selection changes either
      // way.
      if (MainSystemController.MainController._SoundSystem != null)
      {
         MainSystemController.MainController._SoundSystem.ButtonClickPlay();
      }
   }

   private void deselectAll()
   {
      foreach (SelectionButton selectionButton in buttonGroup)
      {
         selectionButton.deselect();
      }
   }
}
