/*
 * Runs an in-game clock that moves from a start time at a speed set by a real-time day length. It
 * passes the minute of day to the light manager and raises events for time updates, new days and
 * new hours. One Initialize overload must run first: it assigns the light manager and the active
 * flag, and Update does nothing while that flag is false. Day numbers count whole days since the
 * fixed start time, so a day rolls over at 08:00 rather than at midnight.
 */
using UnityEngine;
using System;

public class CafeTimeSystem : MonoBehaviour
{
    // Public
    public float dayLenght = 2;
    public Action<int> DayFinishAction;
    public Action<int,string> TimeUpdate;
    public LightManager lightManager;
    public Action<int> NewDayAction;
    public Action<int> NewHourAction;

    // Private
    private DateTime _cafeTimeStart = new DateTime(2022, 1, 1, 8, 0, 0);
    private int _dayCount;
    private int _hourCount;
    private float _timer;
    private float _lightUpdateCounter;
    private bool _isTimeActive;

    #region New Time System
    public void Initialize(DateTime startDate, bool isTimeActive, LightManager lightManager)
    {
        _isTimeActive = isTimeActive;
        this.lightManager = lightManager;
        _cafeTime = startDate;
        _dayCount = GetDayCount();
        _hourCount = _cafeTime.Hour;
        
        // The light manager takes minutes since midnight, so 08:30 becomes 510.
        lightManager.InitializeDay((_cafeTime.Hour * 60) + _cafeTime.Minute, true);
    }

    public void Initialize(bool isTimeActive, LightManager lightManager)
    {
        _isTimeActive = isTimeActive;
        this.lightManager = lightManager;
        _cafeTime = _cafeTimeStart;
        _dayCount = GetDayCount();
        _hourCount = _cafeTime.Hour;
        
        lightManager.InitializeDay((_cafeTime.Hour * 60) + _cafeTime.Minute, true);
    }

    /// <summary>
    /// Jumps the clock and resets the lighting. Hour and day events are raised by the next Update
    /// batch that sees the change, and a new day fires once even if several days were skipped.
    /// </summary>
    public void AddHours(int hours)
    {
        _cafeTime = _cafeTime.AddHours(hours);
        lightManager.InitializeDay((_cafeTime.Hour * 60) + _cafeTime.Minute, true);
    }

    private DateTime _cafeTime;

    public void Update()
    {
        if (!_isTimeActive)
        {
            return;
        }
        // maxTime is the real seconds one in-game day lasts: dayLenght minutes after the tutorial,
        // 100 minutes before it, and dayLenght again in test mode. ratio is in-game minutes per
        // real second, so with dayLenght 2 it is 1440/120 = 12.
        float maxTime = (MainSystemController.MainController.cafeController.isTutorialCompleted ? dayLenght : 100) * 60;
        if (MainSystemController.MainController.saveSystem.isTestMode == true) //test mode
            maxTime = dayLenght * 60;
        float ratio = 1440f / maxTime;

        _lightUpdateCounter += Time.deltaTime;
        // Time advances in batches of just over 0.11 s. At ratio 12, a 0.12 s batch adds 1.44
        // in-game minutes.
        if (_lightUpdateCounter > .11f)
        {
            _cafeTime = _cafeTime.AddMinutes(ratio * _lightUpdateCounter);
            lightManager.SetTimeofDay((_cafeTime.Hour * 60) + _cafeTime.Minute);
            // The day number passed to listeners is one-based.
            TimeUpdate?.Invoke(GetDayCount() + 1, GetTime());
            _lightUpdateCounter = 0;
            if (GetDayCount() > _dayCount)
            {
                _dayCount = GetDayCount();
                NewDayAction?.Invoke(_dayCount);
            }
            if(_hourCount != _cafeTime.Hour)
            {
                _hourCount = _cafeTime.Hour;
                NewHourAction?.Invoke(_hourCount);
            }
        }
    }

    public string GetTime()
    {
        int hour = _cafeTime.Hour;
        int minute = _cafeTime.Minute;
        return $"{hour.ToString("D2")}:{minute.ToString("D2")}";
    }

    public long GetTimeTicks()
    {
        return _cafeTime.Ticks;
    }

    public int GetDayCount()
    {
        return (_cafeTime - _cafeTimeStart).Days;
    }

    /// <summary>
    /// Only the new-day and new-hour listeners are cleared, so their subscribers must subscribe
    /// again after the component is re-enabled. TimeUpdate keeps its handlers.
    /// </summary>
    void OnDisable()
    {
        NewDayAction = null;
        NewHourAction = null;
    }
    #endregion
}
