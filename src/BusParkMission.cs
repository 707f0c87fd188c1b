using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bus stop on the route. While active it waits for the bus to park in its area, then walks its
/// passengers into the bus and destroys itself once all of them have got on.
/// </summary>
public class BusParkMission : MonoBehaviour
{
    public GameObject busStopObject;
    public List<DancePeople> people = new List<DancePeople>();
    public float peopleSpacing = 0.8f;
    public bool isGettingIn;

    public static float parkDistance = 1.5f;
    public static float parkAngle = 20f;

    /// <summary>
    /// The bus is parked when it stands within parkDistance of the area and heads its way.
    /// </summary>
    public static bool IsBusParked(Transform area)
    {
        CarParkGameRule rule = CarParkGameRule.instanse;
        if (rule == null || rule.userCar == null)
        {
            return false;
        }
        Transform bus = rule.userCar.transform;
        return Vector3.Distance(bus.position, area.position) <= parkDistance && Quaternion.Angle(bus.rotation, area.rotation) <= parkAngle;
    }

    public List<DancePeople> CreatePeople(PeoplePrefabLoader loader, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject person = Instantiate(loader.peoplePrefabs[Random.Range(0, loader.peoplePrefabs.Length)]);
            person.transform.position = busStopObject.transform.position + busStopObject.transform.right * (i * peopleSpacing);
            person.transform.rotation = busStopObject.transform.rotation;
            people.Add(person.GetComponent<DancePeople>());
        }
        return people;
    }

    void Update()
    {
        CarParkGameRule rule = CarParkGameRule.instanse;
        if (!isGettingIn)
        {
            if (IsBusParked(transform))
            {
                isGettingIn = true;
                rule.currentParkingMission = this;
                NotificationCenter.DefaultCenter.PostNotification(this, "ParkComplete");
                UITween.ShowTween("OpenBusDoor");
                MasterAudio.PlaySound("dooropen");
                rule.busRoadInfo.currentGetInList.AddRange(people);
                for (int i = 0; i < people.Count; i++)
                {
                    people[i].WalkToTarget(rule.busRoadInfo.getInPoints, true, true);
                }
            }
        }
        else if (people.TrueForAll(p => p.HasGetOn()))
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoInOver");
            Destroy(gameObject);
        }
    }

    public void SkipGetIn()
    {
        for (int i = 0; i < people.Count; i++)
        {
            people[i].SkipWalk();
        }
    }
}
