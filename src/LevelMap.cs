using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map a level is drawn from: its point lists and the prefabs placed on them.
/// </summary>
public class LevelMap : MonoBehaviour
{
    public List<MotorMissionPoint> motorMissionPointList = new List<MotorMissionPoint>();
    public List<MotorMissionPoint> motorStartPointList = new List<MotorMissionPoint>();
    public List<MotorMissionPoint> motorMissionFinalPointList = new List<MotorMissionPoint>();

    public GameObject motorGetOnAreaPrefab;
    public GameObject carStartPointPrefab;
    public GameObject finalPointPrefab;
    public PeoplePrefabLoader peoplePrefabLoader;

    public GameObject[] barrierCarPrefabs;
    public GameObject[] bigBarrierCarPrefabs;

    // The park area lies this far from its mission point, in the point's own space.
    public Vector3 parkAreaOffset = new Vector3(-3, 0, 0);

    /// <summary>
    /// A new list of the points between minDistance and maxDistance of center; every point when
    /// center is null.
    /// </summary>
    public List<MotorMissionPoint> GetAvailableMotorMissionPointList(List<MotorMissionPoint> points, Transform center, float maxDistance, float minDistance)
    {
        List<MotorMissionPoint> available = new List<MotorMissionPoint>();
        for (int i = 0; i < points.Count; i++)
        {
            if (center == null)
            {
                available.Add(points[i]);
                continue;
            }
            float distance = Vector3.Distance(points[i].transform.position, center.position);
            if (distance >= minDistance && distance <= maxDistance)
            {
                available.Add(points[i]);
            }
        }
        return available;
    }

    public Vector3 MissionPointPositionToParkAreaPosition(MotorMissionPoint point)
    {
        return point.transform.TransformPoint(parkAreaOffset);
    }

    public GameObject GetRandomBarrierCarPrefab(bool isBig)
    {
        GameObject[] prefabs = isBig ? bigBarrierCarPrefabs : barrierCarPrefabs;
        return prefabs[Random.Range(0, prefabs.Length)];
    }
}
