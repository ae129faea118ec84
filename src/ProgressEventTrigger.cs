/*
 * Plain data object pairing an event name with an integer amount.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class ProgressEventTrigger
{
    public string eventName;
    public int amount;
    public ProgressEventTrigger(string eventName,int amount)
    {
        this.eventName = eventName;
        this.amount = amount;
    }
}
