/*
 * Shows one customer's order as a list of rows, pooling the row objects and reusing them across
 * orders. SetOrder hides every pooled row and clears its recipe and item, then fills rows by
 * index: recipe orders first, item orders after them, instantiating the prefab only when the pool
 * runs short. Completion calls mark one matching unfinished row at a time, and
 * GetCompletedOrderPrices totals the rows marked done.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class OrderListController : MonoBehaviour
{
    [SerializeField] public GameObject orderListObject;

    /// <summary>
    /// The pool only grows; rows beyond the current order's count stay hidden with null recipe and
    /// item.
    /// </summary>
    [SerializeField] private List<OrderUIItem> _spawnedOrderUIItems = new List<OrderUIItem>();

    [SerializeField] public Transform orderContentBox;
    [SerializeField] public GameObject orderUIPrefab;
    [SerializeField] public TMP_Text ordererName;
    [SerializeField] public TMP_Text orderTimeExpire;

    private int lastOrderCount;


    public void SetOrder(CustomerOrder order, string customerName) {
        // Clearing before refilling means a reused row carries no recipe or item from the previous
        // order unless Initialize sets one.
        foreach (var item in _spawnedOrderUIItems)
        {
            item.item = null;
            item.recipe = null;
        }
        DisableOrderUIObjects();

        var orderTypeCount = 0;       
        lastOrderCount = 0;

        var recipeOrders = order.GetRecipeOrders();
        for (int i = 0; i < recipeOrders.Count; i++)
        {
            var recipeOrder = recipeOrders[i];
            if (_spawnedOrderUIItems.Count > i)
            {
                _spawnedOrderUIItems[i].Initialize(recipeOrder.coffeeRecipe, recipeOrder.cupSize);
            }
            else
            {
                var go = Instantiate(orderUIPrefab, orderContentBox);
                var orderUIItem = go.GetComponent<OrderUIItem>();
                orderUIItem.Initialize(recipeOrder.coffeeRecipe, recipeOrder.cupSize);
                _spawnedOrderUIItems.Add(orderUIItem);
            }
            orderTypeCount += 1;
            // One is added per order line, so with three recipes and no items, lastOrderCount is 3.
            lastOrderCount += 1;
        }

        var itemOrder = order.GetItemOrders();
        for (int i = 0; i < itemOrder.Count; i++)
        {
            // Item rows start at index orderTypeCount, after the recipe rows: two recipes and one
            // item give recipe rows 0 and 1 and an item row at 2.
            if (_spawnedOrderUIItems.Count > i + orderTypeCount)
            {
                // Item orders always count as quantity 1.
                _spawnedOrderUIItems[i + orderTypeCount].Initialize(itemOrder[i], 1);
            }
            else
            {
                var go = Instantiate(orderUIPrefab, orderContentBox);
                var orderUIItem = go.GetComponent<OrderUIItem>();
                orderUIItem.Initialize(itemOrder[i], 1);
                _spawnedOrderUIItems.Add(orderUIItem);
            }

            orderTypeCount += 1;
            lastOrderCount += 1;
        }

        var orderName = customerName;
        ordererName.text = orderName;

        orderListObject.SetActive(true);
    }

    public void ResetOrderUIItems() {
        for (int i = 0; i < _spawnedOrderUIItems.Count; i++)
        {
            _spawnedOrderUIItems[i].ResetOrder();
        }
    }

    public int GetOrderCount() {
        return lastOrderCount;
    }

    /// <summary>
    /// Sums over every pooled row: coffee rows are priced by their recipe at the row's cup size,
    /// item rows by the item's price truncated to int.
    /// </summary>
    public int GetCompletedOrderPrices() {
        var price = 0;

        for (int i = 0; i < _spawnedOrderUIItems.Count; i++)
        {
            if (_spawnedOrderUIItems[i].GetCompletionStatus())
            {
                if (_spawnedOrderUIItems[i].orderType == OrderUIItem.OrderType.coffee)
                {
                    price += _spawnedOrderUIItems[i].recipe.GetSizePrice(_spawnedOrderUIItems[i].cupSize);
                }
                else if (_spawnedOrderUIItems[i].orderType == OrderUIItem.OrderType.item)
                {
                    price += (int) _spawnedOrderUIItems[i].item.itemPrice;
                }
            }
        }

        return price;
    }

    /// <summary>
    /// Only the first unfinished row with this recipe and cup size is marked, so an order for two
    /// identical coffees needs two calls.
    /// </summary>
    public void CompleteOrderObject(CoffeeRecipe recipe ,CupSize cupSize) {
        for (int i = 0; i < _spawnedOrderUIItems.Count; i++)
        {
            if (_spawnedOrderUIItems[i].recipe == recipe && _spawnedOrderUIItems[i].cupSize == cupSize && !_spawnedOrderUIItems[i].GetCompletionStatus())
            {
                _spawnedOrderUIItems[i].CompleteOrder();
                return;
            }
        }
    }
    /// <summary>
    /// Matches on the item reference alone and, like the recipe overload, completes at most one row
    /// per call.
    /// </summary>
    public void CompleteOrderObject(InventoryItem item, int amount) {
        foreach (var orderUIItem in _spawnedOrderUIItems)
        {
            if(orderUIItem.item == item && !orderUIItem.GetCompletionStatus())
            {
                orderUIItem.CompleteOrder();
                return;
            }
        }
    }

    public OrderUIItem.OrderType GetOrderType(int orderId) {
        // orderId indexes the pool directly, so it must be below the pool size; a null entry falls
        // back to coffee.
        if (_spawnedOrderUIItems[orderId] != null)
        {
            return _spawnedOrderUIItems[orderId].orderType;
        }
        return OrderUIItem.OrderType.coffee;
    }

    public void ToggleOrderList(bool status) {
        orderListObject.SetActive(status);
        // Rows are hidden whether the list is being shown or hidden.
        DisableOrderUIObjects();
    }

    private void DisableOrderUIObjects() {
        foreach (var orderUIItem in _spawnedOrderUIItems)
        {
            orderUIItem.gameObject.SetActive(false);
        }
    }
}
