/// <summary>
/// When the tablet is not enabled, interacting opens the coffee recipes popup through the popup
/// canvas controller on the game UI.
/// </summary>
public class RecipeBook : InteractableItem
{
    public StickyNotes stickyNote;

    public override void interactObject()
    {
        if (!MainSystemController.MainController.utilityController.isTabletEnable)
        {
            MainSystemController.MainController._gameUIController.GetComponent<PopupCanvasUIController>().OpenCoffeeRecipes();
        }
    }
}
