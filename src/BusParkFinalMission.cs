/*
 * Runs in two phases chosen by gettingOff. First it waits for the bus to park here; then it waits
 * for every passenger to get off, posts BusPeopleGoOffOver and disables itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The final point: once the bus parks here, the passengers on board walk off.
/// </summary>
public class BusParkFinalMission : MonoBehaviour
{
    /// <summary>
    /// Null until the bus parks. It holds a copy because the rule's getOffList is cleared at once.
    /// </summary>
    List<DancePeople> gettingOff;

    void Update()
    {
        CarParkGameRule rule = CarParkGameRule.instanse;
        if (gettingOff == null)
        {
            if (BusParkMission.IsBusParked(transform))
            {
                gettingOff = new List<DancePeople>(rule.busRoadInfo.getOffList);
                rule.busRoadInfo.getOffList.Clear();
                NotificationCenter.DefaultCenter.PostNotification(this, "ParkComplete_Final");
                rule.busPeopleGooffFlag = true;
                UITween.ShowTween("OpenBackDoor");
                for (int i = 0; i < gettingOff.Count; i++)
                {
                    gettingOff[i].WalkToTarget(rule.busRoadInfo.getOffPoints, false, true);
                }
            }
        }
        else if (gettingOff.TrueForAll(p => p.HasGetOff()))
        {
            enabled = false;
            NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoOffOver");
        }
    }
}
