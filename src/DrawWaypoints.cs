using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class DrawWaypoints : MonoBehaviour
{
    public Color WayColor;
    public Color SelectedWayColor;
    [HideInInspector]
    public List<Transform> WayPoints = new List<Transform>();

    void OnDrawGizmos()
    {
        gameObject.GetComponentsInChildren(true, WayPoints);

        WayPoints.Remove(transform);

        DrawGizmos(false);
    }

    void OnDrawGizmosSelected() => DrawGizmos(true);

    private void DrawGizmos(bool selected)
    {
        if (WayPoints.Count <= 0)
        {
            return;
        }

        Gizmos.color = selected ? SelectedWayColor : WayColor;

        var previousPosition = WayPoints[0].position;
        for (var i = 1; i < WayPoints.Count; i++)
        {
            var currentPosition = WayPoints[i].position;

            Gizmos.DrawLine(previousPosition, currentPosition);
            previousPosition = currentPosition;
        }
    }
}
