/*
 * Fills a wall menu row once at Start with the recipe name and its four cup-size prices, each
 * followed by a dollar sign.
 */
using TMPro;
using UnityEngine;

public class CafeWallMenuUIItem : MonoBehaviour
{
    public CoffeeRecipe _CoffeeRecipe;

    public TMP_Text coffeeName;
    public TMP_Text miniPrice;
    public TMP_Text smallPrice;
    public TMP_Text mediumPrice;
    public TMP_Text largePrice;
    void Start()
    {
        coffeeName.text=_CoffeeRecipe.name;
        miniPrice.text=_CoffeeRecipe.GetSizePrice(CupSize.shortCup)+"$";
        smallPrice.text=_CoffeeRecipe.GetSizePrice(CupSize.tallCup)+"$";
        mediumPrice.text=_CoffeeRecipe.GetSizePrice(CupSize.grandeCup)+"$";
        largePrice.text=_CoffeeRecipe.GetSizePrice(CupSize.ventiCup)+"$";

        // A size priced at zero renders as "0$" and is shown as a padded dash instead.
        if(miniPrice.text=="0$"){miniPrice.text=" -";}
        if(smallPrice.text=="0$"){smallPrice.text="  -"; }
        if(mediumPrice.text=="0$"){mediumPrice.text=" -"; }
        if(largePrice.text=="0$"){largePrice.text="  -"; }
    }

    void Update()
    {
        
    }
}
