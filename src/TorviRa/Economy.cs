/*
 * Holds the player's currency in static state and announces every change through events.
 * Initialize must run first: it sets the balance, marks the system ready, fires
 * CurrencyUpdateAction and stores the discount skills. Before that, SetCurrency, AddToCurrency and
 * SpendCurrency are refused with a logged error. Each change fires CurrencyUpdateAction with the
 * new balance, and adds and spends also fire their own action with the amount and play a sound.
 */
using System;
using UnityEngine;

namespace TorviRa
{
    public static class Economy
    {
        private static float currency = 0f;
        private static bool isInitialized = false;
        private static Skill[] _discountSkills;
        public static Action<float> CurrencyUpdateAction;
        public static Action<float> CurrencyAddAction;
        public static Action<float> CurrencySpentAction;
        public static float fakeReviewPrice = 100f;
        private static MoneyGainNotif _moneyGainNotif;

        public static void Initialize(float currencyAmount, Skill[] discountSkills)
        {
            currency = currencyAmount;
            isInitialized = true;
            CurrencyUpdateAction?.Invoke(currency);
            _discountSkills = discountSkills;
        }

        public static void SetCurrency(float amount)
        {
            if (CheckInitializeStatus())
            {
                currency = amount;
                CurrencyUpdateAction?.Invoke(currency);
            }
        }

        public static void AddToCurrency(float amount)
        {
            if (CheckInitializeStatus())
            {
                currency += amount;
                CurrencyUpdateAction?.Invoke(currency);
                if (CurrencyAddAction != null)
                {
                    CurrencyAddAction.Invoke(amount);
                }

                MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CashEarned",1f);
                // Reports the earned amount to achievements rounded up to an int, so 12.3 becomes
                // 13.
                CustomEventSystem.TriggerAchivementEvent("money_earned", Mathf.CeilToInt(amount));
            }
        }

        public static float GetCurrency()
        {
            return currency;
        }

        public static bool SpendCurrency(float amount)
        {
            if (CheckInitializeStatus())
            {
                // A balance exactly equal to the amount is enough. When the balance is short it
                // stays unchanged, and the player gets a toast, an info message and a sound.
                if (GetCurrency() >= amount)
                {
                    currency -= amount;
                    CurrencyUpdateAction?.Invoke(currency);
                    if (CurrencySpentAction != null)
                        CurrencySpentAction.Invoke(amount);
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("CashSpent",1f);
                    return true;
                }
                else
                {
                    ToastMessageSystem.SendToastWithTranslation("UI Text", "NotEnoughMoney", 1f, false);
                    ToastMessageSystem.SendInfoWithTranslation("UI Text","NotEnoughMoney",1f,false,true,false,false,"");
                    MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("DisplacementSound",1f);
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //method for Calculate Discount
        public static float CalculateDiscountedPrice(float price)
        {
            float discountedPrice = price;

            foreach (var skill in _discountSkills)
            {
                if (skill.isUnlocked)
                {
                    // Each unlocked skill multiplies the running price by its value: with 100 and
                    // a value of 0.9, the line computes 100 - (100 - 90) = 90, and a second such
                    // skill gives 81.
                    discountedPrice -= discountedPrice - discountedPrice * skill.GetSkillValue();
                }
                
            }

            return discountedPrice;
        }

        /// <summary>
        /// Shared guard for the methods that change the balance; CalculateDiscountedPrice and
        /// GetCurrency don't use it.
        /// </summary>
        private static bool CheckInitializeStatus()
        {
            if (!isInitialized)
                Debug.LogError("Economy System Not Initialized Yet");
            return isInitialized;
        }
    }
}
