/*
 * A designer-created asset that gives one staff tier its index, experience level, salary and task
 * time.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Staff Property Set", menuName = "BraraTra/Staff")]
public class StaffPropertySet : ScriptableObject
{
    public int index;
    public enum StaffExperience
    {
        Novice,
        Intermediate,
        Expert
    };

    public StaffExperience Experience;
    public int salary;
    public float taskTime;
}
