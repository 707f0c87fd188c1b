using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the bus: who is getting in, who is on board to get off, and the walk points in and out.
/// </summary>
public class BusRoadInfo : MonoBehaviour
{
    public List<DancePeople> getOffList = new List<DancePeople>();
    public List<DancePeople> currentGetInList = new List<DancePeople>();
    public int inverseGetInPointCount;
    public Transform[] getInPoints;
    public Transform[] getOffPoints;
}
