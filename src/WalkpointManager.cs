/*
 * Publishes the active children of walkParent as static walk points, and the first child of
 * lookParent as the static look point.
 */
using System.Collections.Generic;
using UnityEngine;

public class WalkpointManager : MonoBehaviour
{
    [SerializeField] private Transform walkParent;
    [SerializeField] private Transform lookParent;

    public static List<Transform> walkPoints = new List<Transform>();
    public static Transform lookPoint = null;
    private void Awake()
    {
        // The static list outlives instances, so clearing first drops points from any earlier
        // load.
        walkPoints.Clear();

        for (int i = 0; i < walkParent.childCount; i++)
        {
            if (walkParent.GetChild(i).gameObject.activeSelf) { walkPoints.Add(walkParent.GetChild(i)); }
        }

        lookPoint = lookParent.GetChild(0);
    }
}
