/*
 * Holds an achievement row prefab, a parent transform and a list of row items.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementUIController : MonoBehaviour
{
    public GameObject achievementUIPrefab;
    public Transform achievementListParent;

    private List<AchievementUIItem> uiItems;
}
