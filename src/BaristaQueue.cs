/*
 * Manages one checkout line. Customers are held both in the baristaQueue list and in the
 * spawnPositions slots, and each change to the slots is followed by ReOrderQueue so the list
 * follows slot order. The customer in slot 0 supplies the active order, which goes to the assigned
 * barista through the ActiveOrder setter; for the queue with orderIndex 0 it also goes to the
 * customer manager's player-order UI. Assigning or removing a barista unlocks or locks the line,
 * and locking hands every queued customer to the customer manager to be moved to another queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class BaristaQueue
{
    /// <summary>
    /// Zero marks the queue whose active order and delivered-order UI also go through the customer
    /// manager; any other value turns off the cafe PC's POS stand when a barista is assigned.
    /// </summary>
    public int orderIndex;
    public List<Customer> baristaQueue = new();
    private bool _isQueueUnlocked;
    public TargetPositions[] spawnPositions;
    private List<Customer> targetedCustomers = new();

    /// <summary>
    /// Counts queued customers plus those in targetedCustomers; GetCustomersToMove uses this as the
    /// current crowd size.
    /// </summary>
    public int GetQueueCrowd()
    {
        return baristaQueue.Count + targetedCustomers.Count;
    }

    /// <summary>
    /// Takes customers off the back of the line until the crowd would match targetCrowd. For
    /// example, 3 queued, 1 targeted and a target of 2 gives 2 customers, the last two in line. A
    /// target at or above the crowd returns an empty list, and removed customers keep their
    /// TargetPosition here.
    /// </summary>
    public List<Customer> GetCustomersToMove(int targetCrowd)
    {
        var list = new List<Customer>();
        var number = GetQueueCrowd() - targetCrowd;
        for (var j = 0; j < number; j++)
        {
            list.Add(baristaQueue[baristaQueue.Count - 1]);
            baristaQueue.RemoveAt(baristaQueue.Count - 1);
        }

        return list;
    }

    private CustomerOrder _activeOrder;

    public CustomerOrder ActiveOrder
    {
        get => _activeOrder;
        set
        {
            // The barista only hears about real changes, and only while one is assigned; a barista
            // assigned later is not sent the current order by this setter.
            if (assignedBarista && (_activeOrder != value))
            {
                assignedBarista.AcceptOrder(value);
            }

            _activeOrder = value;
        }
    }

    public StaffAI.StaffAIController assignedBarista;
    public GameObject cafePC;

    /// <summary>
    /// A null barista is stored but leaves the queue status and the POS stand alone.
    /// </summary>
    public void AssignBarista(StaffAI.StaffAIController barista)
    {
        assignedBarista = barista;
        if (assignedBarista)
        {
            if (orderIndex != 0)
            {
                if (cafePC.GetComponent<CafeScreen>())
                    cafePC.GetComponent<CafeScreen>().SetPosStandActivate(false);
            }

            SetQueueStatus(true);
        }
    }

    public void RemoveAssignedBarista()
    {
        if (cafePC.GetComponent<CafeScreen>())
            cafePC.GetComponent<CafeScreen>().SetPosStandActivate(true);
        assignedBarista = null;
        // Locking through SetQueueStatus also dismisses every queued customer.
        SetQueueStatus(false);
    }

    public CheckoutSign checkoutSign;
    public Transform baristaPosition;

    public void SetQueueStatus(bool status)
    {
        _isQueueUnlocked = status;
        if (checkoutSign)
            checkoutSign.SetSignStatus(status);

        // Locking a queue hands its customers to the customer manager; unlocking leaves them in
        // place.
        if (!_isQueueUnlocked)
        {
            DismissCustomers();
        }
    }

    public bool GetQueueStatus()
    {
        return _isQueueUnlocked;
    }

    public void ToggleQueueStatus()
    {
        SetQueueStatus(!_isQueueUnlocked);
    }

    public bool AddCustomerToQueue(Customer customer)
    {
        // The queue is full when no spawn position reports isFull as false, so capacity follows
        // the free slots, not the list length.
        if (IsQueueFull())
        {
            Debug.Log("Queue is full");
            return false;
        }

        baristaQueue.Add(customer);
        // Takes the first free slot in array order.
        customer.TargetPosition = GetEmptyTargetPosition();
        return true;
    }

    /// <summary>
    /// The return values are dropped, so customers that do not fit are neither queued nor reported.
    /// </summary>
    public void AddCustomersToQueue(List<Customer> customers)
    {
        foreach (var customer in customers)
        {
            AddCustomerToQueue(customer);
        }
    }

    public void RemoveCustomerFromQueue(Customer customer)
    {
        if (baristaQueue.Contains(customer))
        {
            // Only the front customer's departure cancels the barista's work and clears the active
            // order; the field is set directly so the ActiveOrder setter does not send null to the
            // barista.
            if (GetCustomerByQueueIndex(0) == customer)
            {
                if (assignedBarista)
                {
                    assignedBarista.CancelOrder();
                }

                if (orderIndex == 0)
                {
                    MainSystemController.MainController.customerManager.DisableDeliveredOrderUI();
                }

                _activeOrder = null;
            }


            baristaQueue.Remove(customer);
            // Unlinks the slot and the customer both ways before ReOrderCustomers shifts the rest
            // forward.
            customer.TargetPosition.AssignedCustomer = null;
            customer.TargetPosition = null;
            ReOrderCustomers();
        }
    }

    private TargetPositions GetEmptyTargetPosition()
    {
        foreach (var p in spawnPositions)
        {
            if (!p.isFull)
            {
                return p;
            }
        }

        return null;
    }

    /// <summary>
    /// Walks the slots once from the front: whenever slot i is not full and slot i+1 holds a
    /// customer, that customer is retargeted to slot i. Then the list is rebuilt from the slots and
    /// the front customer's order is made active, either now or, if that customer is still moving,
    /// when its move completes.
    /// </summary>
    public void ReOrderCustomers()
    {
        for (var i = 0; i < spawnPositions.Length; i++)
        {
            var p = spawnPositions[i];
            if (!p.isFull && spawnPositions.Length > (i + 1))
            {
                if (spawnPositions[i + 1].AssignedCustomer != null)
                {
                    spawnPositions[i + 1].AssignedCustomer.TargetPosition = p;
                }
            }
        }

        _ = spawnPositions[0].AssignedCustomer;

        ReOrderQueue();

        if (spawnPositions[0].AssignedCustomer != null)
        {
            if (spawnPositions[0].AssignedCustomer.customerStatus == Customer.CustomerStatus.Moving)
            {
                // Defers activation until the customer reaches the counter.
                spawnPositions[0].AssignedCustomer.moveCompletionAction += AssignActiveCustomerOrder;
            }
            else
            {
                AssignActiveCustomerOrder(spawnPositions[0].AssignedCustomer);
            }
        }
    }

    public void AssignActiveCustomerOrder(Customer customer)
    {
        // Returns early when this order is already active, so running ReOrderCustomers again does
        // not restart the delivery timer.
        if (ActiveOrder == customer.CustomerOrder)
            return;
        customer.StartDeliverTimeExpire();
        AssignActiveCustomerOrder(customer.CustomerOrder);

        if (orderIndex == 0)
        {
            MainSystemController.MainController.customerManager.SetActivePlayerOrder(customer);
        }
    }

    private void StopAllCustomersTimer(Customer exclude = null)
    {
        foreach (var customer in baristaQueue)
        {
            if (exclude == customer)
                continue;
            customer.StopDeliverTimeExpire();
        }
    }

    private void AssignActiveCustomerOrder(CustomerOrder order)
    {
        ActiveOrder = order;
    }

    /// <summary>
    /// Rebuilds baristaQueue as a new list in slot order, skipping empty slots; anyone still
    /// holding the old list keeps a stale copy.
    /// </summary>
    public void ReOrderQueue()
    {
        var tempList = new List<Customer>();

        for (var i = 0; i < spawnPositions.Length; i++)
        {
            if (spawnPositions[i].AssignedCustomer != null)
            {
                tempList.Add(spawnPositions[i].AssignedCustomer);
            }
        }

        baristaQueue = tempList;
    }

    private bool IsQueueFull()
    {
        // TargetPositions is a Unity object, so a null result converts to false here and the queue
        // reads as full.
        return !GetEmptyTargetPosition();
    }

    public void ClearQueue(CustomerManager.QueueClearType type)
    {
        // Do not clear the queue if it is already empty or the queue is not unlocked.
        if (baristaQueue.Count == 0 || _isQueueUnlocked == false)
            return;

        // Walks from the back because each removal rebuilds baristaQueue and shifts later entries,
        // while lower indices stay valid.
        for (var i = (baristaQueue.Count - 1); i >= 0; i--)
        {
            // Keep the first customer in line when clearing upon delivery.
            if (type == CustomerManager.QueueClearType.UponDelivery && i == 0)
                continue;

            var customer = baristaQueue[i];
            RemoveCustomerFromQueue(baristaQueue[i]);
            customer.StopDeliverTimeExpire();
            // Cuts the customer's link to this queue once it has been removed.
            customer.BaristaQueue = null;

            if (type == CustomerManager.QueueClearType.Immediately)
            {
                customer.DestroyImmediately();
            }
            else
            {
                // Integer Range excludes the upper bound 5, so about one departing customer in
                // five starts running.
                if (UnityEngine.Random.Range(0, 5) == 0)
                {
                    customer._CustomerAnimationController.StartRunAnimation();
                }

                customer.LeaveShop(type, true);
            }
        }
    }

    public Customer GetCustomerByQueueIndex(int index)
    {
        if (baristaQueue.Count == 0 || index >= baristaQueue.Count)
        {
            return null;
        }
        else
        {
            return baristaQueue[index];
        }
    }

    /// <summary>
    /// While the queue is unlocked, the front customer counts as being served, so without
    /// includeActiveCustomer at least two customers are needed; a locked queue counts anyone.
    /// </summary>
    public bool HasCustomerInQueue(bool includeActiveCustomer = false)
    {
        if (!includeActiveCustomer && _isQueueUnlocked)
            return baristaQueue.Count > 1;
        return baristaQueue.Count > 0;
    }


    public void DismissCustomers()
    {
        // Works on a copy so the customer manager can take the customers while this list is
        // cleared; only the front customer's delivery timer is stopped here.
        var temp = baristaQueue.ToList();
        if (temp.Count > 0)
        {
            temp[0].StopDeliverTimeExpire();
        }

        MainSystemController.MainController.customerManager.MoveCustomersToNewQueue(temp);
        baristaQueue.Clear();
    }
}
