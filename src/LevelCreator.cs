/*
 * Builds and rebuilds a parking level, in the editor and at runtime. Context-menu actions place a
 * car start point, a final point and a chain of bus stop missions on positions drawn from the
 * current LevelMap, and can scatter barrier cars. SaveLevelInfo records the placed objects' poses
 * and bus stop flags into serialized fields, and InstantiateLevel recreates objects from those
 * fields in the same index order. The Check methods find which ParkingLotControl holds the start
 * and final points, then reorder motorGetOnAreaList so that a stop inside the start lot comes
 * first and one inside the final lot comes last. Most steps read startPoint and finalPoint, so
 * those must be placed or restored first.
 */
using System.Collections.Generic;
using UnityEngine;
using ExtensityMethodLibrary;

public class LevelCreator : MonoBehaviour
{
    public GameObject finalPoint;
    /// <summary>
    /// A zero position here marks a level without a final point; SaveLevelInfo writes it and
    /// InstantiateLevel tests for it.
    /// </summary>
    public TransformInfo finalPointInfo;
    public GameObject startPoint;
    public TransformInfo startPointInfo;
    
    /// <summary>
    /// Passed together with startPoint to the map's point filter when drawing mission points.
    /// </summary>
    public float maxDistanceFarFromStartPoint;
    /// <summary>
    /// Number of distinct stops drawn; creation ends with an error when fewer candidates come back
    /// from the filter.
    /// </summary>
    public int missionCount = 4;
    /// <summary>
    /// Stops in route order. Each entry is the BusParkMission child of a spawned mission object,
    /// and that parent carries the ShowBusStop and the pose that gets saved.
    /// </summary>
    public List<BusParkMission> motorGetOnAreaList = new List<BusParkMission>();

    public List<TransformInfo> missionPointInfo = new List<TransformInfo>();

    /// <summary>
    /// Together with parkYoffects, parallel to missionPointInfo: entry i holds the show flag and Y
    /// offset of stop i.
    /// </summary>
    public List<bool> busstopshow = new List<bool>();
    public List<float> parkYoffects = new List<float>();

    public LevelMap currentLevelMap;

    public ParkingLotControl startParkingLot;
    public ParkingLotControl finalParkingLot;
    public ParkingLotControl[] parkingLots;

    public BusParkMission firstStopMission;
    public BusParkMission lastStopMission;

    public List<RandomBarrierCar> barrierCars = new List<RandomBarrierCar>();

    /// <summary>
    /// Passed with the start point and then the final point when filtering the in-lot barrier car
    /// spots.
    /// </summary>
    public float insideStationBarrierMinDistance = 8;
    /// <summary>
    /// Chance per spot of spawning a barrier car, compared with Random.Range(0f, 1f) using &lt;=.
    /// Spots in the start or final lot use insideStationProbability; the rest use
    /// outsideStationProbability.
    /// </summary>
    public float insideStationProbability = 0.45f;
    public float outsideStationProbability = 0.2f;

    [ContextMenu("CreateLevel")]
    void CreateLevel()
    {
        ClearLevel();
        // Order matters: the start point must exist before stops are drawn, because
        // startPoint.transform is the reference that the stop candidates are filtered against.
        CreateCarStart();
        CreateFinalPoint();

        CreateMissionPointAndFinalPoint();
    }

    /// <summary>
    /// Snapshot of the filtered candidates, taken before picked points are removed from
    /// availableMissionList.
    /// </summary>
    public List<MotorMissionPoint> tempAvailableMission = new List<MotorMissionPoint>();

    void CreateMissionPointAndFinalPoint()
    {
        ClearMissionPoints();
        MotorMissionPoint tempMission = null;

        // availableMissionList was last filled by CreateFinalPoint and is overwritten here.
        availableMissionList = currentLevelMap.GetAvailableMotorMissionPointList(currentLevelMap.motorMissionPointList, startPoint.transform,  maxDistanceFarFromStartPoint, 3);
        tempAvailableMission.Clear();
        tempAvailableMission.AddRange(availableMissionList);

        // Old stops were already destroyed by ClearMissionPoints, so on this error the level is
        // left with no stops at all.
        if (availableMissionList.Count<missionCount)
        {
            Debug.LogError("Error Not Enough MissionPoints");
            return;
        }

        for (int i = 0; i < missionCount; i++)
        {
            // Random.Range(int, int) excludes its maximum. With 5 candidates it returns 0 to 499,
            // and the remainder by 5 lands on 0 to 4; for example, 237 gives index 2.
            tempMission = availableMissionList[Random.Range(0, availableMissionList.Count * 100) % availableMissionList.Count];
            GameObject missionObject = CreateMissionPoint(tempMission, currentLevelMap.motorGetOnAreaPrefab,false);
            BusParkMission targetBusMission = missionObject.GetComponentInChildren<BusParkMission>();
            // The stop's busStopObject is snapped to the ground separately, with no upward offset.
            SetToGroundPosiiton(targetBusMission.busStopObject, 0);

            motorGetOnAreaList.Add(targetBusMission);
            missionObject.transform.parent = this.transform;
            missionObject.name = "GetOnMission" + (i+1);

            // Removing each pick keeps all missionCount stops distinct.
            availableMissionList.Remove(tempMission);
        }
    }

    public void CreateParkingLotLastStop()
    {
        if (lastStopMission == null)
        {
            CheckParkingLotLastStop();
        }

        // Checked again because CheckParkingLotLastStop may already have found a stop inside the
        // finish lot; a new one is only made when none exists and the finish lies in a lot.
        if (lastStopMission == null && finalParkingLot != null)
        {
            // Returns null when the lot contains no mission point.
            MotorMissionPoint tempMission = GetParkingLotMotorMissionPoint(finalParkingLot);
            GameObject missionObject = CreateMissionPoint(tempMission, currentLevelMap.motorGetOnAreaPrefab, false);
            BusParkMission targetBusMission = missionObject.GetComponentInChildren<BusParkMission>();
            SetToGroundPosiiton(targetBusMission.busStopObject, 0);

            motorGetOnAreaList.Add(targetBusMission);
            missionObject.transform.parent = this.transform;
            // Named by its position at the end of the list, after the drawn stops.
            missionObject.name = "GetOnMission" + motorGetOnAreaList.Count;

            CheckParkingLotLastStop();
        }
    }

    /// <summary>
    /// Mirror of CreateParkingLotLastStop for the start lot. A new stop goes to index 0 and is
    /// named GetOnMission0, ahead of GetOnMission1 onward.
    /// </summary>
    public void CreateParkingLotFirstStop()
    {
        if (firstStopMission == null)
        {
            CheckParkingLotFirstStop();
        }

        if (firstStopMission == null && startParkingLot != null)
        {
            MotorMissionPoint tempMission = GetParkingLotMotorMissionPoint(startParkingLot);
            GameObject missionObject = CreateMissionPoint(tempMission, currentLevelMap.motorGetOnAreaPrefab,false);
            BusParkMission targetBusMission = missionObject.GetComponentInChildren<BusParkMission>();
            SetToGroundPosiiton(targetBusMission.busStopObject, 0);

            motorGetOnAreaList.Insert(0,targetBusMission);
            missionObject.transform.parent = this.transform;
            missionObject.name = "GetOnMission0";

            CheckParkingLotFirstStop();
        }
    }

    /// <summary>
    /// Collects every map mission point whose transform lies in the given lot, then picks one with
    /// the same modulo scheme; returns null if none qualify.
    /// </summary>
    MotorMissionPoint GetParkingLotMotorMissionPoint(ParkingLotControl targetParkingLot)
    {
        MotorMissionPoint tempMission = null;

        List<MotorMissionPoint> tempList = new List<MotorMissionPoint>();
        List<MotorMissionPoint> tempMissionInPoint = new List<MotorMissionPoint>();
        tempList.AddRange(currentLevelMap.motorMissionPointList);
        for (int i = 0; i < tempList.Count; i++)
        {
            if (targetParkingLot.IsParkAreaInParkingLot(tempList[i].transform))
            {
                tempMissionInPoint.Add(tempList[i]);
            }
        }

        if(tempMissionInPoint.Count>0)
        {
            tempMission = tempMissionInPoint[Random.Range(0, tempMissionInPoint.Count * 100) % tempMissionInPoint.Count];
        }

        return tempMission;
    }

    void CreateCarStart()
    {
        ClearStartPoint();

        allMissionList = currentLevelMap.GetAvailableMotorMissionPointList(currentLevelMap.motorStartPointList, null, float.MaxValue, 0f);
        availableMissionList = new List<MotorMissionPoint>();
        availableMissionList.AddRange(allMissionList);

        // Same modulo pick as the stops. With an empty list, Random.Range(0, 0) returns 0 and the
        // modulo by zero throws, so the map needs at least one start point.
        MotorMissionPoint tempMissionPoint = availableMissionList[Random.Range(0, availableMissionList.Count * 100) % availableMissionList.Count];

        // true places the start at the map's park-area position for that point instead of dropping
        // it to the ground.
        startPoint = CreateMissionPoint(tempMissionPoint,currentLevelMap.carStartPointPrefab,true);
        startPoint.transform.parent = this.transform;
    }

    public List<MotorMissionPoint> allMissionList = new List<MotorMissionPoint>();
    public List<MotorMissionPoint> availableMissionList = new List<MotorMissionPoint>();

    /// <summary>
    /// Like CreateCarStart but drawn from the final point list. The object is named FinalPoint and
    /// is ground-snapped by CreateMissionPoint.
    /// </summary>
    void CreateFinalPoint()
    {
        ClearFinalPoint();
        allMissionList = currentLevelMap.GetAvailableMotorMissionPointList(currentLevelMap.motorMissionFinalPointList, null, float.MaxValue, 0f);
        availableMissionList = new List<MotorMissionPoint>();
        availableMissionList.AddRange(allMissionList);

        MotorMissionPoint tempMissionPoint = availableMissionList[Random.Range(0, availableMissionList.Count * 100) % availableMissionList.Count];
        
        finalPoint = CreateMissionPoint(tempMissionPoint, currentLevelMap.finalPointPrefab,false);
        finalPoint.name= "FinalPoint";
        finalPoint.transform.parent = this.transform;
    }

    void ClearFinalPoint()
    {
        if (finalPoint != null)
        {
            ExtensityMethod.DestroyObject(finalPoint);
        }
    }
    void ClearStartPoint()
    {
        if (startPoint != null)
        {
            ExtensityMethod.DestroyObject(startPoint);
        }
    }

    /// <summary>
    /// Destroys each stop's parent, which is the whole spawned mission object, and then drops null
    /// entries from the list.
    /// </summary>
    void ClearMissionPoints()
    {
        for (int i = 0; i < motorGetOnAreaList.Count; i++)
        {
            if (motorGetOnAreaList[i] != null)
            {
                ExtensityMethod.DestroyObject(motorGetOnAreaList[i].transform.parent.gameObject);
            }
        }
        ExtensityMethod.ClearNullItem<BusParkMission>(ref motorGetOnAreaList);
    }
    
    /// <summary>
    /// Rotation always comes from the point. Position either comes from the map's park-area
    /// conversion, or is the point's own position dropped to the ground plus parkAreaUpOffset.
    /// </summary>
    public GameObject CreateMissionPoint(MotorMissionPoint targetPoint,GameObject targetPrefab,bool useParkAreaPosition)
    {
        GameObject targetObject = Instantiate(targetPrefab);

        targetObject.transform.rotation = targetPoint.transform.rotation;
        if (useParkAreaPosition)
        {
            targetObject.transform.position = currentLevelMap.MissionPointPositionToParkAreaPosition(targetPoint);
        }
        else
        {
            targetObject.transform.position = targetPoint.transform.position;
            SetToGroundPosiiton(targetObject, parkAreaUpOffset);
        }
        

        return targetObject;
    }


    void SetToGroundPosiiton(GameObject targetObject, float upOffset)
    {
        // Example: with the ground found at height 2 and upOffset 0.05, the object ends up at
        // height 2.05.
        targetObject.transform.position = GetGroundPosition(targetObject.transform.position) + upOffset * Vector3.up;
    }


    [ContextMenu("SaveLevelInfo")]
    public void SaveLevelInfo()
    {
        if (startPoint==null)
        {
            // A start point made by InstantiateLevel is named after the prefab, so it can be found
            // by that name as a direct child.
            startPoint = transform.FindChild(currentLevelMap.carStartPointPrefab.name).gameObject;
        }
        startPointInfo.position = startPoint.transform.position;
        startPointInfo.rotation = startPoint.transform.rotation.eulerAngles;

        if (finalPoint == null)
        {
            Transform tempFinalPoint = transform.FindChild(currentLevelMap.finalPointPrefab.name);
            if (tempFinalPoint != null)
            {
                finalPoint = tempFinalPoint.gameObject;
            }
        }

        if (finalPoint != null)
        {
            finalPointInfo.position = finalPoint.transform.position;
            finalPointInfo.rotation = finalPoint.transform.rotation.eulerAngles;
        }
        else
        {
            // The zero pose is what InstantiateLevel reads as no final point.
            finalPointInfo.position = Vector3.zero;
            finalPointInfo.rotation = Vector3.zero;
        }


        missionPointInfo.Clear();

        ExtensityMethod.ClearNullItem<BusParkMission>(ref motorGetOnAreaList);

        // When the list is empty after pruning, stops are recovered from the children, inactive
        // ones included, in hierarchy order.
        if (motorGetOnAreaList.Count<1)
        {
            motorGetOnAreaList.AddRange(transform.GetComponentsInChildren<BusParkMission>(true));
        }

        busstopshow.Clear();
        parkYoffects.Clear();
        if (busstopshow.Count < 1)
        {
            // Flags and offsets are taken from each stop's mission object in route order, the
            // order in which InstantiateLevel reads them back by index.
            ShowBusStop[] tempshowbusstoplist = motorGetOnAreaList.ConvertAll(mission => mission.transform.parent.GetComponent<ShowBusStop>()).ToArray();
            for (int k = 0; k < tempshowbusstoplist.Length; k++)
            {
                busstopshow.Add(tempshowbusstoplist[k].isShow);
                parkYoffects.Add(tempshowbusstoplist[k].Yoffect);
            }
        }

        // The pose saved is that of the parent mission object, which is the object
        // InstantiateMissionPoint recreates from it.
        for (int i=0;i<motorGetOnAreaList.Count;i++)
        {
            Transform tempMissionTransform = motorGetOnAreaList[i].transform.parent;
            TransformInfo tempInfo = new TransformInfo();
            tempInfo.position = tempMissionTransform.position;
            tempInfo.rotation = tempMissionTransform.rotation.eulerAngles;
            missionPointInfo.Add(tempInfo);
        }
    }

    [ContextMenu("ClearLevel")]
    void ClearLevel()
    {
        ClearStartPoint();
        ClearFinalPoint();

        tempAvailableMission.Clear();
        availableMissionList.Clear();
        allMissionList.Clear();
        allFinalPoint.Clear();
        barrierCarAvailableFinalPoints.Clear();
        ClearMissionPoints();
        ClearBarrierCars();
    }

    [ContextMenu("InstantiateLevel")]
    public void InstantiateLevel()
    {
        if (startPoint == null)
        {
            startPoint = InstantiateMissionPoint(startPointInfo, currentLevelMap.carStartPointPrefab);
            startPoint.name = currentLevelMap.carStartPointPrefab.name;
        }
        else
        {
            startPointInfo.LoadInfo(startPoint.transform);
        }

        if (finalPointInfo.position != Vector3.zero)
        {
            if (finalPoint == null)
            {
                finalPoint = InstantiateMissionPoint(finalPointInfo,currentLevelMap.finalPointPrefab);
                finalPoint.name = currentLevelMap.finalPointPrefab.name;
            }
            else
            {
                finalPointInfo.LoadInfo(finalPoint.transform);
            }
        }

        // The final point is hidden only in play mode under free mode; editor use leaves it
        // visible.
        if(Application.isPlaying&&CarParkGameRule.instanse.isFreeMode&&finalPoint != null)
        {
            finalPoint.gameObject.SetActive(false);
        }


        for (int i=0;i< missionPointInfo.Count;i++)
        {
            // A stop is spawned only when slot i is missing or destroyed; a live entry is kept as
            // it is.
            if (motorGetOnAreaList.Count<=i||motorGetOnAreaList[i] == null)
            {
                GameObject missionObject = InstantiateMissionPoint(missionPointInfo[i],currentLevelMap.motorGetOnAreaPrefab);
                BusParkMission targetBusMission = missionObject.GetComponentInChildren<BusParkMission>();
                SetToGroundPosiiton(targetBusMission.busStopObject, 0);
                if (motorGetOnAreaList.Count<=i)
                {
                    motorGetOnAreaList.Add(targetBusMission);
                }
                else
                {
                    motorGetOnAreaList[i] = targetBusMission;
                }
                missionObject.name = "GetOnMission" + (i + 1);

                ShowBusStop show = missionObject.GetComponent<ShowBusStop>();
                // busstopshow and parkYoffects are read at the same index as missionPointInfo. A
                // missing flag is logged with its index, and the stop keeps the prefab's
                // ShowBusStop values.
                if (i< busstopshow.Count)
                {
                    if (parkYoffects.Count>i)
                    {
                        missionObject.GetComponent<ShowBusStop>().Yoffect = parkYoffects[i];
                    }
                    missionObject.GetComponent<ShowBusStop>().isShow = busstopshow[i];
                    show.SetShow(busstopshow[i]);
                }
                else
                {
                    Debug.LogError("站台信息丢失=>"+i);
                }
            }
            // Every stop after the first is deactivated, so only the first stop is active when the
            // level starts.
            if (i > 0)
            {
                motorGetOnAreaList[i].gameObject.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Finds the stop inside the final lot, excluding firstStopMission; with several matches, the
    /// one with the highest index wins. It is moved to the end of the list and deactivated. When
    /// the final point is in no lot, lastStopMission is left unchanged.
    /// </summary>
    void CheckParkingLotLastStop()
    {
        ExtensityMethod.ClearNullItem<BusParkMission>(ref motorGetOnAreaList);

        CheckParkingLots();

        if (finalParkingLot != null)
        {
            lastStopMission = null;
            for (int i = 0; i < motorGetOnAreaList.Count; i++)
            {
                if (finalParkingLot.IsParkAreaInParkingLot(motorGetOnAreaList[i].transform))
                {
                    if (motorGetOnAreaList[i] != firstStopMission)
                    {
                        lastStopMission = motorGetOnAreaList[i];
                    }
                }
            }

            if (lastStopMission != null)
            {
                motorGetOnAreaList.Remove(lastStopMission);
                lastStopMission.gameObject.SetActive(false);
                motorGetOnAreaList.Add(lastStopMission);
            }
        }
        
    }

    /// <summary>
    /// Same scan for the start lot, excluding lastStopMission. The match moves to index 0 but stays
    /// active; for example, [A, B, C] with C in the start lot becomes [C, A, B].
    /// </summary>
    public void CheckParkingLotFirstStop()
    {
        CheckParkingLots();
        ExtensityMethod.ClearNullItem<BusParkMission>(ref motorGetOnAreaList);

        if (startParkingLot != null)
        {
            firstStopMission = null;
            for (int i = 0; i < motorGetOnAreaList.Count; i++)
            {
                if (startParkingLot.IsParkAreaInParkingLot(motorGetOnAreaList[i].transform))
                {
                    if (motorGetOnAreaList[i] != lastStopMission)
                    {
                        firstStopMission = motorGetOnAreaList[i];
                    }
                }
            }

            if (firstStopMission != null)
            {
                motorGetOnAreaList.Remove(firstStopMission);
                motorGetOnAreaList.Insert(0, firstStopMission);
            }
        }
    }

    /// <summary>
    /// Shows every stop's bus stop object, then hides it for each stop that lies in any lot. The
    /// last stop's mission object is deactivated whether or not it is in a lot. Example: with [A,
    /// B, C] and only B in a lot, A and C keep their bus stop objects and C itself is deactivated.
    /// </summary>
    public void CheckParkingLotBusStopState()
    {
        CheckParkingLots();
        ExtensityMethod.ClearNullItem<BusParkMission>(ref motorGetOnAreaList);
        for (int i = 0; i < motorGetOnAreaList.Count; i++)
        {
            motorGetOnAreaList[i].busStopObject.SetActive(true);
        }

        for (int k = 0; k < motorGetOnAreaList.Count; k++)
        {
            for (int i = 0; i < parkingLots.Length; i++)
            {
                if (parkingLots[i] != null && parkingLots[i].IsParkAreaInParkingLot(motorGetOnAreaList[k].transform))
                {
                    motorGetOnAreaList[k].busStopObject.SetActive(false);
                    if (k == motorGetOnAreaList.Count - 1)
                    {
                        motorGetOnAreaList[k].gameObject.SetActive(false);
                    }
                }
            }
        }

        if (motorGetOnAreaList.Count>0)
        {
            motorGetOnAreaList[motorGetOnAreaList.Count-1].gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Uses parkingLots from the last CheckParkingLots call without refreshing it, so that call
    /// must come first. The last stop is reactivated once any non-null lot exists. If the last stop
    /// lies in a lot, that lot becomes finalParkingLot (the later lot in the array wins) and the
    /// parking lot arrow searches for the entrance.
    /// </summary>
    public void CheckParkingLotLastMissionWithLastParkingLot()
    {
        bool isWithFinalParkingLot = false;

        for (int i = 0; i < parkingLots.Length; i++)
        {
            if (parkingLots[i] != null)
            {
                for (int j = 0; j < motorGetOnAreaList.Count;j++)
                {
                    if (motorGetOnAreaList[j] != null)
                    {
                        if (j == motorGetOnAreaList.Count - 1)
                        {
                            motorGetOnAreaList[j].gameObject.SetActive(true);
                        }

                        if (parkingLots[i].IsParkAreaInParkingLot(motorGetOnAreaList[j].transform))
                        {
                            if (j == motorGetOnAreaList.Count - 1)
                            {
                                motorGetOnAreaList[j].gameObject.SetActive(true);
                                isWithFinalParkingLot = true;
                                finalParkingLot = parkingLots[i];
                            }
                        }
                    }
                }
            }
        }

        if (isWithFinalParkingLot)
        {
            CarParkGameRule.instanse.parkingLotArrow.SearchEntrance();
        }

    }

    /// <summary>
    /// Parents the object to this creator and drops it to the ground plus parkAreaUpOffset. A
    /// restored start point is therefore ground-snapped, even though CreateCarStart used the
    /// park-area position.
    /// </summary>
    public GameObject InstantiateMissionPoint(TransformInfo targetInfo, GameObject targetPrefab)
    {
        GameObject targetObject = Instantiate(targetPrefab);

        targetObject.transform.parent = this.transform;
        targetObject.transform.rotation = Quaternion.Euler(targetInfo.rotation);
        targetObject.transform.position = targetInfo.position;
        SetToGroundPosiiton(targetObject, parkAreaUpOffset);
        return targetObject;
    }

    /// <summary>
    /// Splits the map's final points into spots inside the start or final lot and spots outside
    /// them, then spawns a random barrier car on each spot with the matching probability.
    /// </summary>
    public void CreatedBarrierCar()
    {
        ClearBarrierCars();
        allFinalPoint.Clear();
        allFinalPoint.AddRange(currentLevelMap.motorMissionFinalPointList);
        CheckParkingLots();

        barrierCarAvailableFinalPoints.Clear();
        if (startParkingLot!=null)
        {
            for (int i=0;i<allFinalPoint.Count; i++)
            {
                if (startParkingLot.IsParkAreaInParkingLot(allFinalPoint[i].transform)&&!barrierCarAvailableFinalPoints.Contains(allFinalPoint[i]))
                {
                    barrierCarAvailableFinalPoints.Add(allFinalPoint[i]);
                    // RemoveAt shifts later items down, so i steps back to test the item that
                    // moved into slot i.
                    allFinalPoint.RemoveAt(i);
                    i--;
                }
            } 
        }

        if (finalParkingLot != null)
        {
            for (int i = 0; i < allFinalPoint.Count; i++)
            {
                if (finalParkingLot.IsParkAreaInParkingLot(allFinalPoint[i].transform) && !barrierCarAvailableFinalPoints.Contains(allFinalPoint[i]))
                {
                    barrierCarAvailableFinalPoints.Add(allFinalPoint[i]);
                    allFinalPoint.RemoveAt(i);
                    i--;
                }
            }
        }

        TransformInfo tempTransform = new TransformInfo();
        float randomValue;
        for (int i = 0; i < allFinalPoint.Count; i++)
        {
            randomValue = Random.Range(0.0f, 1.0f);
            // Example: with 10 outside spots and probability 0.2, about 2 cars are expected.
            if (randomValue <= outsideStationProbability)
            {
                // tempTransform is one shared instance, overwritten before each spawn.
                tempTransform.SaveInfo(allFinalPoint[i].transform);
                GameObject newObject = InstantiateMissionPoint(tempTransform, currentLevelMap.GetRandomBarrierCarPrefab(false));
                newObject.transform.parent = this.transform;
                // Unity appends (Clone) to instantiated names, so prefab CarA at spot index 2
                // becomes CarA_Far3. The number follows the spot index, which leaves gaps where no
                // car spawned.
                newObject.name = newObject.name.Replace("(Clone)", "_") + "Far" + (i + 1);
                barrierCars.Add(newObject.GetComponent<RandomBarrierCar>());
            }
        }

        if (startPoint!=null)
        {
            // In-lot spots are filtered twice, first against the start point and then against the
            // final point, each time with insideStationBarrierMinDistance.
            barrierCarAvailableFinalPoints = currentLevelMap.GetAvailableMotorMissionPointList(barrierCarAvailableFinalPoints, startPoint.transform, float.MaxValue,insideStationBarrierMinDistance);
        }
        if (finalPoint != null)
        {
            barrierCarAvailableFinalPoints = currentLevelMap.GetAvailableMotorMissionPointList(barrierCarAvailableFinalPoints, finalPoint.transform, float.MaxValue,insideStationBarrierMinDistance);
        }
        if (barrierCarAvailableFinalPoints!=null)
        {
            for (int i = 0; i < barrierCarAvailableFinalPoints.Count; i++)
            {
                randomValue = Random.Range(0.0f, 1.0f);
                if (randomValue <= insideStationProbability)
                {
                    tempTransform.SaveInfo(barrierCarAvailableFinalPoints[i].transform);
                    GameObject newObject = InstantiateMissionPoint(tempTransform, currentLevelMap.GetRandomBarrierCarPrefab(false));
                    newObject.transform.parent = this.transform;
                    newObject.name = newObject.name.Replace("(Clone)", "_") + "Closed" + (i + 1);
                    barrierCars.Add(newObject.GetComponent<RandomBarrierCar>());
                }
            }
        }
    }

    /// <summary>
    /// Destroys each spawned barrier car, then drops null entries from the list.
    /// </summary>
    void ClearBarrierCars()
    {
        for (int i=0;i<barrierCars.Count;i++)
        {
            if (barrierCars[i]!=null)
            {
                ExtensityMethod.DestroyObject(barrierCars[i].gameObject);
            }
        }
        ExtensityMethod.ClearNullItem<RandomBarrierCar>(ref barrierCars);
    }

    /// <summary>
    /// Resets both lots and recomputes them from every ParkingLotControl found in the scene. When
    /// several lots contain a point, the last one in the returned array wins; a null point leaves
    /// its lot null.
    /// </summary>
    void CheckParkingLots()
    {
        startParkingLot = null;
        finalParkingLot = null;
        parkingLots = FindObjectsOfType<ParkingLotControl>();

        if (startPoint != null)
        {
            for (int i = 0; i < parkingLots.Length; i++)
            {
                if (parkingLots[i].IsParkAreaInParkingLot(startPoint.transform))
                {
                    startParkingLot = parkingLots[i];
                }
            }
        }

        if (finalPoint != null)
        {
            for (int i = 0; i < parkingLots.Length; i++)
            {
                if (parkingLots[i].IsParkAreaInParkingLot(finalPoint.transform))
                {
                    finalParkingLot = parkingLots[i];
                }
            }
        }
    }

    /// <summary>
    /// Layer mask used, with groundDetectOffset, by SetGroundPosition.GetGroundPosition for every
    /// ground snap.
    /// </summary>
    public LayerMask groundLayer;
    
    
    public int groundDetectOffset = 1;
    /// <summary>
    /// Height added above the ground when snapping spawned points.
    /// </summary>
    public float parkAreaUpOffset = 0.05f;


    public Vector3 GetGroundPosition(Vector3 sourcePosition)
    {
        return SetGroundPosition.GetGroundPosition(sourcePosition, groundDetectOffset, groundLayer);
    }

    /// <summary>
    /// Working copy of the map's final points; in-lot entries are moved out of it into
    /// barrierCarAvailableFinalPoints.
    /// </summary>
    public List<MotorMissionPoint> allFinalPoint = new List<MotorMissionPoint>();
    public List<MotorMissionPoint> barrierCarAvailableFinalPoints = new List<MotorMissionPoint>();
}
