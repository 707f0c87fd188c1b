/*
 * Exercises LevelCreator outside play mode. Editor boots Shop, clears Application.isPlaying and
 * instantiates the scene's map. It gives the map one start point at the origin, one final point at
 * z 100 and the given mission points, and allows stops up to 80 from the start. Tests send the
 * editor's CreateLevel and ClearLevel messages by name, then save and rebuild the level and check
 * where stops, lots and barrier cars end up. Positions are compared through Flat because heights
 * can differ: the final point sits at y 0.05 when created, yet is compared at ground level after a
 * rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using Map;
using UnityEngine;
using Xunit;

/// <summary>
/// LevelCreator's menus as the editor runs them: not playing, on a small map made here.
/// </summary>
public class LevelEditorTests : GameTest
{
    static MotorMissionPoint Point(float x, float z)
    {
        // A bare GameObject carrying a MotorMissionPoint, placed on the ground plane at (x, 0, z).
        MotorMissionPoint point = new GameObject("Point").AddComponent<MotorMissionPoint>();
        point.transform.position = new Vector3(x, 0, z);
        return point;
    }

    static LevelCreator Editor(params MotorMissionPoint[] missionPoints)
    {
        Scenes.Boot("Shop");
        // Cleared after booting so the creator runs outside play mode. The free-mode test sets it
        // back to true before rebuilding.
        Application.isPlaying = false;
        LevelMap map = Object.Instantiate(Scenes.map);
        map.motorStartPointList.Add(Point(0, 0));
        map.motorMissionFinalPointList.Add(Point(0, 100));
        map.motorMissionPointList.AddRange(missionPoints);
        LevelCreator creator = new GameObject("Level").AddComponent<LevelCreator>();
        creator.currentLevelMap = map;
        creator.maxDistanceFarFromStartPoint = 80;
        return creator;
    }

    static ParkingLotControl Lot(float z)
    {
        // A lot centred on the z axis at z, with its entrance 10 units nearer the origin; for the
        // lot at 100 the entrance is at z 90.
        ParkingLotControl lot = new GameObject("Lot").AddComponent<ParkingLotControl>();
        lot.transform.position = new Vector3(0, 0, z);
        lot.entrance = new GameObject("Entrance").transform;
        lot.entrance.position = new Vector3(0, 0, z - 10);
        return lot;
    }

    static Vector3 Flat(Vector3 v)
    {
        return new Vector3(v.x, 0, v.z);
    }

    [Fact]
    public void ALevelIsCreatedSavedClearedAndRebuiltInTheSamePlaces()
    {
        // There are five candidates but missionCount is 3. The sorted z values show that the stops
        // picked are those at 30, 50 and 70, and not the points at z 1 or z 95.
        LevelCreator creator = Editor(Point(20, 30), Point(-20, 50), Point(10, 70), Point(-3, 1), Point(0, 95));
        creator.missionCount = 3;
        creator.SendMessage("CreateLevel");
        Assert.Equal(new Vector3(-3, 0, 0), creator.startPoint.transform.position);
        Assert.Equal(new Vector3(0, 0.05f, 100), creator.finalPoint.transform.position);
        Vector3[] stops = creator.motorGetOnAreaList.Select(s => Flat(s.transform.position)).ToArray();
        Assert.Equal(new[] { 30f, 50f, 70f }, stops.Select(s => s.z).OrderBy(z => z));

        // SaveLevelInfo has to run before ClearLevel, because InstantiateLevel rebuilds the level
        // from what was saved.
        creator.SaveLevelInfo();
        creator.SendMessage("ClearLevel");
        Assert.Empty(creator.motorGetOnAreaList);
        Assert.True(creator.startPoint == null && creator.finalPoint == null);
        Assert.Empty(creator.GetComponentsInChildren<BusParkMission>(true));

        creator.InstantiateLevel();
        // Rebuilt stops keep their order and flat positions, and only the first of them is left
        // active.
        Assert.Equal(stops, creator.motorGetOnAreaList.Select(s => Flat(s.transform.position)));
        Assert.Equal(new Vector3(-3, 0, 0), Flat(creator.startPoint.transform.position));
        Assert.Equal(new Vector3(0, 0, 100), Flat(creator.finalPoint.transform.position));
        Assert.False(creator.motorGetOnAreaList[1].gameObject.activeSelf);
    }

    [Fact]
    public void MissionPointsAreFilteredByTheirDistanceFromTheCenter()
    {
        LevelCreator creator = Editor();
        List<MotorMissionPoint> points = new List<MotorMissionPoint> { Point(0, 1), Point(0, 5), Point(0, 10), Point(0, 20) };
        Transform center = points[0].transform;
        // The center is at z 1, so the four points lie 0, 4, 9 and 19 away. Only those at 4 and 9
        // fall within the bounds 3 and 9, which shows that a distance of exactly 9 is kept.
        List<MotorMissionPoint> near = creator.currentLevelMap.GetAvailableMotorMissionPointList(points, center, 9, 3);
        Assert.Equal(new[] { points[1], points[2] }, near);
        // A null center with zero bounds returns every point in order, as a new list rather than
        // the argument itself.
        List<MotorMissionPoint> all = creator.currentLevelMap.GetAvailableMotorMissionPointList(points, null, 0, 0);
        Assert.Equal(points, all);
        Assert.NotSame(points, all);
    }

    [Fact]
    public void AParkingLotHoldsThePointsInsideItsTurnedArea()
    {
        ParkingLotControl lot = Lot(0);
        lot.size = new Vector3(4, 10, 30);
        // A 90-degree turn about y lays the lot's 30-long side along x, giving half-extents of 15
        // on x and 2 on z. So (12, 1) is inside and (1, 12) is outside.
        lot.transform.rotation = Quaternion.Euler(0, 90, 0);
        Assert.True(lot.IsParkAreaInParkingLot(Point(12, 1).transform));
        Assert.False(lot.IsParkAreaInParkingLot(Point(1, 12).transform));
    }

    [Fact]
    public void StopsInTheParkingLotsBecomeTheFirstAndLastAndLoseTheirBusStops()
    {
        LevelCreator creator = Editor(Point(20, 30), Point(-20, 50), Point(-3, 1), Point(0, 95));
        ParkingLotControl startLot = Lot(0);
        ParkingLotControl finalLot = Lot(100);
        creator.missionCount = 2;
        creator.SendMessage("CreateLevel");
        // The lots at z 0 and z 100 take an extra first and last stop, giving four in all. The
        // last of them stays inactive until it is checked against the final lot.
        creator.CreateParkingLotFirstStop();
        creator.CreateParkingLotLastStop();
        List<BusParkMission> stops = creator.motorGetOnAreaList;
        Assert.Equal(4, stops.Count);
        Assert.Same(creator.firstStopMission, stops[0]);
        Assert.True(startLot.IsParkAreaInParkingLot(stops[0].transform));
        Assert.Same(creator.lastStopMission, stops[3]);
        Assert.True(finalLot.IsParkAreaInParkingLot(stops[3].transform));
        Assert.False(stops[3].gameObject.activeSelf);

        creator.CheckParkingLotBusStopState();
        // Stops inside a lot hide their bus-stop object, while the two middle stops keep theirs.
        Assert.Equal(new[] { false, true, true, false }, stops.Select(s => s.busStopObject.activeSelf));

        // The last-mission check reads the rule singleton and its arrow, so a rule is made here
        // with this creator and an arrow at z 40.
        CarParkGameRule.instanse = new GameObject("Rule").AddComponent<CarParkGameRule>();
        CarParkGameRule.instanse.levelCreator = creator;
        ParkingLotArrow arrow = CarParkGameRule.instanse.parkingLotArrow = new GameObject("Arrow").AddComponent<ParkingLotArrow>();
        arrow.transform.position = new Vector3(0, 0, 40);
        creator.CheckParkingLotLastMissionWithLastParkingLot();
        Assert.True(stops[3].gameObject.activeSelf);
        Assert.Same(finalLot, creator.finalParkingLot);
        Assert.Same(finalLot.entrance, arrow.target);
        // The arrow at z 40 targets the final lot's entrance at z 90, which lies straight along
        // +z.
        Assert.Equal(Vector3.forward, arrow.transform.forward);

        creator.SaveLevelInfo();
        creator.SendMessage("ClearLevel");
        creator.InstantiateLevel();
        // The bus-stop states survive a save, a clear and a rebuild.
        Assert.Equal(new[] { false, true, true, false }, creator.motorGetOnAreaList.Select(s => s.busStopObject.activeSelf));
    }

    [Fact]
    public void ALevelOutsideTheLotsAndWithoutAFinishKeepsItsStopsInFreeMode()
    {
        LevelCreator creator = Editor(Point(20, 30), Point(-20, 50));
        creator.missionCount = 2;
        creator.SendMessage("CreateLevel");
        creator.CreateParkingLotFirstStop();
        creator.CreateParkingLotLastStop();
        // With no lots in the scene, the first-stop and last-stop calls add nothing and the two
        // stops remain.
        Assert.Equal(2, creator.motorGetOnAreaList.Count);

        Object.DestroyImmediate(creator.finalPoint);
        creator.SaveLevelInfo();
        creator.SendMessage("ClearLevel");
        creator.finalPoint = null;
        // With play mode on and the rule in free mode, rebuilding a level saved without a final
        // point leaves finalPoint null and keeps both stops.
        Application.isPlaying = true;
        CarParkGameRule.instanse = new GameObject("Rule").AddComponent<CarParkGameRule>();
        CarParkGameRule.instanse.isFreeMode = true;
        creator.InstantiateLevel();
        Assert.Null(creator.finalPoint);
        Assert.Equal(2, creator.motorGetOnAreaList.Count);
    }

    [Fact]
    public void BarrierCarsStandInTheLotsAwayFromTheStartAndFinal()
    {
        LevelCreator creator = Editor(Point(20, 30), Point(-20, 50));
        Lot(0);
        Lot(100);
        creator.missionCount = 2;
        creator.SendMessage("CreateLevel");
        // Four more final points: (8, 8) by the start lot, (-2, 2) close to the start point, (8,
        // 106) by the final lot and (50, 50) outside both. Probabilities of 1 inside and 0 outside
        // make placement certain, and cars appear only at (8, 8) and (8, 106).
        creator.currentLevelMap.motorMissionFinalPointList.AddRange(new[] { Point(8, 8), Point(-2, 2), Point(8, 106), Point(50, 50) });
        creator.insideStationProbability = 1;
        creator.outsideStationProbability = 0;
        creator.CreatedBarrierCar();
        Assert.Equal(new[] { new Vector3(8, 0, 8), new Vector3(8, 0, 106) }, creator.barrierCars.Select(c => Flat(c.transform.position)));
        Assert.StartsWith("BarrierCar_Closed", creator.barrierCars[0].name);

        // ClearLevel also empties barrierCars.
        creator.SendMessage("ClearLevel");
        Assert.Empty(creator.barrierCars);
    }
}
