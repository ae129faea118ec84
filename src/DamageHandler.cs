/*
 * Holds a character's health and handles incoming hits. DamageTaken plays a hurt sound that
 * matches the gender flag. For customers it may also write a review and release the customer's
 * parking spot, then it applies the damage through SetHealth. When health reaches zero or below,
 * SetHealth calls Died, which sets isDead and passes the death on to CustomerAnimationController.
 */
using UnityEngine;

public class DamageHandler : MonoBehaviour {
    public CharType _charType;
    public bool isGenderMale = true;
    public int health = 1000;
    public bool isDead = false;
    public bool canRecieveDamage = true;

    public GameObject[] KickPunchColliderObjects;
    /// <summary>
    /// The argument is subtracted from health, not assigned to it. From 1000, two hits of 400 leave
    /// 200, and a third leaves -200, which triggers Died.
    /// </summary>
    public void SetHealth(int damage) {
        health -= damage;
        
        if (health <= 0) {
            Died();
        }
    }
    public void Died() {
        isDead = true;
        // Customer and non-customer characters both use CustomerAnimationController.Died(false);
        // other CharType values only set isDead.
        if(_charType == CharType.customer) {
            GetComponent<CustomerAnimationController>().Died(false);                      
        }
        else if (_charType == CharType.nonCustomer) {
            GetComponent<CustomerAnimationController>().Died(false);
        }

    }

    public void DamageTaken(int damage, int damageTakenPView = 0) {
        if (_charType == CharType.customer) {
            if (isGenderMale)
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("maleHurt", 1);
            else
            if (!isGenderMale)
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("femaleHurt", 1);

            // rCheck is the percent chance that a review gets written. It starts at 100 and is
            // multiplied by the skill value of each unlocked fighter skill. With one skill at 0.5
            // it becomes 50; with both skills at 0.5 it becomes 25.
            float rCheck = 100;
            bool una = true;
            if (MainSystemController.MainController._animationController._playerMovement.Fighter.isUnlocked) {
                rCheck *= MainSystemController.MainController._animationController._playerMovement.Fighter.GetSkillValue();
                una = false;
            }
            if (MainSystemController.MainController._animationController._playerMovement.Fighter2.isUnlocked) {
                rCheck *= MainSystemController.MainController._animationController._playerMovement.Fighter2.GetSkillValue();
                una = false;
            }
            // When neither fighter skill is unlocked, the review is written on every hit.
            if (una) {
                MainSystemController.MainController.reviewSystem.WriteReview(false, 0, false);
            }
            else {
                // Random.Range over floats gives a value in [0, 100], so the review is written
                // when that roll falls below rCheck.
                if(Random.Range(0.0f, 100.0f) < rCheck) {
                    MainSystemController.MainController.reviewSystem.WriteReview(false, 0, false);
                }
            }

            // When the customer has a parked car, that car's Customer component and its target
            // position index are passed on, so its parking spot is cleared at once.
            if(GetComponent<Customer>().parkedCar != null) {
                MainSystemController.MainController.carParkingManager.ClearParkingCarDataInstant(GetComponent<Customer>().parkedCar.GetComponent<Customer>(), GetComponent<Customer>().parkedCar.GetComponent<Customer>().customerManagerTargetPositionIndex, 0);
            }

            // Damage is applied after the review and parking steps, so those steps run even on the
            // hit that kills the customer.
            SetHealth(damage);
        }
        else if (_charType == CharType.nonCustomer) {
            if (isGenderMale)
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("maleHurt", 1);
            else
            if(!isGenderMale)
                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("femaleHurt", 1);
                    
            SetHealth(damage);
        }
    }
}
