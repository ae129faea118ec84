/*
 * Shows a wall menu entry for each coffee recipe whose status reports true, or a placeholder when
 * none do. It refreshes whenever the cafe controller raises RecipeStatusUpdated while this object
 * is enabled.
 */
using UnityEngine;

public class CafeWallMenuController : MonoBehaviour
{
    public CafeWallMenuUIItem[] _cafeWallMenuUIItems;
    public GameObject NoCoffeeObj;
    private bool _started;
    void Start()
    {
        MainSystemController.MainController.cafeController.RecipeStatusUpdated+=CafeWallMenuUpdate;
        _started = true;
    }

    void OnEnable()
    {
        // The first OnEnable runs before Start, which subscribes on its own, so this guard keeps
        // the handler from being added twice.
        if(_started)
        {
            MainSystemController.MainController.cafeController.RecipeStatusUpdated+=CafeWallMenuUpdate;
        }
    }

    void OnDisable()
    {
        MainSystemController.MainController.cafeController.RecipeStatusUpdated-=CafeWallMenuUpdate;
    }
    void Update()
    {

    }

    public void CafeWallMenuUpdate()
    {
        NoCoffeeObj.SetActive(false);
        int _newRecipeCount = 0;
        // Items are only switched on here, so an entry already shown stays visible.
        for (int i = 0; i < _cafeWallMenuUIItems.Length; i++)
        {
            // Recipe Unlocked
            if(_cafeWallMenuUIItems[i]._CoffeeRecipe.GetRecipeStatus()==true)
            {
                _cafeWallMenuUIItems[i].gameObject.SetActive(true);
                _newRecipeCount+=1;
            }
        }

        if(_newRecipeCount==0)
        {
            NoCoffeeObj.SetActive(true);
        }
    }
    
    public void LoadFakeCoffeeList()
    {
        StopCoroutine("CafeWallMenuUpdaterNum");

        NoCoffeeObj.SetActive(false);
        // Needs at least five menu items.
        for (int i = 0; i < 5; i++)
        {
            _cafeWallMenuUIItems[i].gameObject.SetActive(true);
        }
    }
}
