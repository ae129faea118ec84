/*
 * A placeable spot that characters can be assigned to, with isFull marking it as occupied. The
 * AssignedCustomer setter keeps isFull in step: null frees the spot and any customer fills it.
 * isThisPlaceAllowed reports a spot as usable only if it is free, active and either a non-customer
 * or a car parking position whose unlock level has been reached; every other type returns false.
 * In the editor, a red wire sphere of radius 0.5 marks the spot.
 */
using UnityEngine;

public class TargetPositions : MonoBehaviour {
    public enum TargetPositionType { CustomerTargetPos, NonCustomerTargetPos, CarParkingTargetPos, PlayerHomeTargetPos, PoliceTargetPos, ChairTargetPos, TableTargetPos};
    public bool isTargetPositionActive = true;
    private int _positionIndex;
    public bool isFull;
    public int allowedAvailabilityLevel;
    public TargetPositionType targetPositionType;
    Customer _assignedCustomer;
    public int GetPositionIndex() {
        return _positionIndex;
    }

    public Customer AssignedCustomer {
        get {
            return _assignedCustomer;
        }

        // isFull follows the assigned value here, but code such as PoliceManager.MovePolices
        // writes isFull directly without an assigned customer.
        set {
            if (value == null) {
                isFull = false;
            }
            else {
                isFull = true;
            }

            _assignedCustomer = value;
        }
    }

    public bool isThisPlaceAllowed() {
        if (isFull || !isTargetPositionActive) return false;
        
        if(targetPositionType == TargetPositionType.NonCustomerTargetPos) {
            // The spot becomes usable once the unlocked stage count reaches
            // allowedAvailabilityLevel. With a level of 2, two unlocked stages allow it and one
            // does not.
            if (MainSystemController.MainController.environmentUpgradeSystem.GetUnlockedCafeStageCount() >= allowedAvailabilityLevel) {
                return true;
            }            
        }
        else if (targetPositionType == TargetPositionType.CarParkingTargetPos) {
            if (MainSystemController.MainController.environmentUpgradeSystem.GetUnlockedCarParkingStageCount() >= allowedAvailabilityLevel) {
                return true;
            }
        }

        return false;
    }
    
    public void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, .5f);
    }
}
