// The engine's part of the start: Unity's scenes and prefabs are not rebuilt as files. This builds,
// in code, only the objects and references that each scene's components use, registers the
// prefabs that Resources.Load asks for, and runs the frames. Art is a blank placeholder. The tests
// reuse it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using Map;

public static class Scenes
{
    /// <summary>
    /// Every frame advances 0.05 seconds, so Run(3) is 60 frames and RunUntil's 60-second limit is
    /// 1200 frames.
    /// </summary>
    public const float Frame = 0.05f;
    /// <summary>
    /// Tween fills this and each Build empties it first, so it holds only the current scene's
    /// tweens, keyed by name; a later tween with the same name replaces the earlier one.
    /// </summary>
    public static Dictionary<string, UITween> tweens = new Dictionary<string, UITween>();
    /// <summary>
    /// Make uses this as the parent when none is given. Prefab and Build move it, so objects made
    /// without a parent after Prefab(x) become children of x, and RegisterPrefabs depends on that
    /// order.
    /// </summary>
    static Transform root;
    /// <summary>
    /// Kept from RegisterPrefabs so that Build can give it to the level list in LevelSelect.
    /// </summary>
    static GameObject levelIconPrefab;
    public static LevelMap map;

    /// <summary>
    /// Random is seeded with 1 so that runs repeat. Build reads levelIconPrefab, so prefabs are
    /// registered before the first load; doing so also creates Main through Main.Sington() if it is
    /// not there yet. The last call runs one frame with no time passing.
    /// </summary>
    public static void Boot(string firstScene = "Cover")
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Engine.sceneBuilder = Build;
        RegisterPrefabs();
        Application.LoadLevel(firstScene);
        Engine.RunFrame(0);
    }

    /// <summary>
    /// The 0.001 margin keeps float rounding from adding a frame at the end: Run(0.1f) runs two
    /// frames, Run(3) runs sixty, and zero or less runs none.
    /// </summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += Frame)
        {
            Engine.RunFrame(Frame);
        }
    }

    /// <summary>
    /// Checks done before each frame and once more at the end, so a condition met on the last frame
    /// still gives true. If it already holds, no frame runs at all.
    /// </summary>
    public static bool RunUntil(Func<bool> done, float maxSeconds = 60)
    {
        for (float t = 0; t < maxSeconds && !done(); t += Frame)
        {
            Engine.RunFrame(Frame);
        }
        return done();
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// Stands the bus where the player would park it: the vehicle stand-in does not drive.
    /// </summary>
    public static void DriveTo(Transform area)
    {
        Transform bus = CarParkGameRule.instanse.userCar.transform;
        bus.position = area.position;
        bus.rotation = area.rotation;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent == null ? root : parent;
        g.transform.localPosition = position;
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static UITween Tween(string name, Transform parent, bool show = false)
    {
        GameObject g = Make(name, parent);
        // In Unity a component added to an inactive object gets Awake only when the object is
        // activated, so UITween wakes with tweenName and isShow already set.
        g.SetActive(false);
        UITween tween = g.AddComponent<UITween>();
        tween.tweenName = name;
        tween.isShow = show;
        g.SetActive(true);
        tweens[name] = tween;
        return tween;
    }

    /// <summary>
    /// Gives each empty engine-typed field (objects, UI parts, art) an object of its own under the
    /// component, three for an array.
    /// </summary>
    static T Wire<T>(T component) where T : Component
    {
        // A field counts when its type, or its element type for arrays, has a namespace starting
        // with UnityEngine and derives from UnityEngine.Object. For example, a null Text field
        // priceText gets a child priceText holding a Text, and an empty GameObject[] x gets
        // children x0, x1 and x2.
        foreach (FieldInfo f in component.GetType().GetFields())
        {
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // The namespace null check comes first because types outside any namespace have a null
            // Namespace, and StartsWith on it would throw.
            if (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine") || !typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                continue;
            }
            // The cast makes == use Unity's comparison, so a destroyed object also counts as
            // empty.
            if (!f.FieldType.IsArray && (UnityEngine.Object)f.GetValue(component) == null)
            {
                f.SetValue(component, Part(f.Name, t, component.transform));
            }
            else if (f.FieldType.IsArray && ((Array)f.GetValue(component)).Length == 0)
            {
                Array parts = Array.CreateInstance(t, 3);
                for (int i = 0; i < 3; i++)
                {
                    parts.SetValue(Part(f.Name + i, t, component.transform), i);
                }
                f.SetValue(component, parts);
            }
        }
        return component;
    }

    /// <summary>
    /// Non-component types such as Sprite are created bare with Activator and only named. A
    /// GameObject, or a Transform (which cannot be added as a component), comes from a new child.
    /// Any other component is added to a new child through AddComponent&lt;T&gt;, built by
    /// reflection because the type is known only at run time.
    /// </summary>
    static object Part(string name, Type type, Transform parent)
    {
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
        {
            UnityEngine.Object art = (UnityEngine.Object)Activator.CreateInstance(type);
            art.name = name;
            return art;
        }
        GameObject g = Make(name, parent);
        if (type == typeof(GameObject))
        {
            return g;
        }
        if (type == typeof(Transform))
        {
            return g.transform;
        }
        return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(g, null);
    }

    /// <summary>
    /// Besides creating the prefab, this moves root onto it, so the next Make and Add calls without
    /// a parent build inside it.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject prefab = Engine.Prefab(name);
        root = prefab.transform;
        return prefab;
    }

    static void RegisterPrefabs()
    {
        foreach (string tip in new[] { "Tip1", "Tip2", "Tip1-2" })
        {
            Engine.Register(tip, Prefab(tip));
        }

        foreach (string key in Main.Sington().GetKeysBySchema("Item"))
        {
            GDEItemData item;
            Main.Sington().GetGameDate().TryGetCustom(key, out item);
            if (item.icon != string.Empty)
            {
                Engine.Register("Icon/" + item.icon, new Sprite { name = item.icon });
            }
        }

        levelIconPrefab = Prefab("LevelIcon");
        Wire(levelIconPrefab.AddComponent<LevelIcon>());

        foreach (string car in Main.Sington().GetKeysBySchema("Car"))
        {
            // Each car key becomes a prefab registered as Bus/<key>. The camera targets, road
            // info, arrow list and dashboard below are made without a parent, so root places them
            // under this bus.
            GameObject bus = Prefab(car);
            bus.AddComponent<RCCCarControllerV2>();
            bus.AddComponent<Rigidbody>();
            Wire(bus.AddComponent<ShowDrive>());
            Make("CameraTarget", null, new Vector3(0, 1.5f, 0));
            Make("CameraTarget2", null, new Vector3(0, 1.5f, 2));
            BusRoadInfo road = Add<BusRoadInfo>("BusRoadInfo");
            // The boarding path runs in order from outside the front door, to the door, to the
            // seat; the get-off path runs from the back door to outside it. Positions are local to
            // BusRoadInfo.
            road.getInPoints = new[] { Make("DoorOutside", road.transform, new Vector3(1.8f, 0, 3)).transform, Make("Door", road.transform, new Vector3(1.2f, 0, 3)).transform, Make("Seat", road.transform, new Vector3(0, 0, 2)).transform };
            road.getOffPoints = new[] { Make("BackDoor", road.transform, new Vector3(1.2f, 0, -3)).transform, Make("BackDoorOutside", road.transform, new Vector3(3, 0, -3)).transform };
            Add<ArrowPositionList>("ArrowPositionList");
            Add<VehicleDetailControl>("Dashboard");
            bus.tag = "Player";
            Engine.Register("Bus/" + car, bus);
        }

        GameObject person = Prefab("Passenger");
        person.AddComponent<Animator>();
        person.AddComponent<DancePeople>();
        Wire(person.AddComponent<RandomObjectInHand>());
        PeoplePrefabLoader loader = Prefab("PeoplePrefabLoader").AddComponent<PeoplePrefabLoader>();
        loader.peoplePrefabs = new[] { person };

        GameObject area = Prefab("GetOnArea");
        ShowBusStop show = area.AddComponent<ShowBusStop>();
        // The stop object sits 3 units to the side of the area, and the ParkArea's busStopObject
        // points at the same object.
        show.busStop = Make("BusStop", null, new Vector3(3, 0, 0));
        Add<BusParkMission>("ParkArea").busStopObject = show.busStop;

        GameObject barrierCar = Prefab("BarrierCar");
        barrierCar.AddComponent<RandomBarrierCar>();

        map = Prefab("LevelMap").AddComponent<LevelMap>();
        map.motorGetOnAreaPrefab = area;
        map.carStartPointPrefab = Prefab("CarStartPoint");
        map.finalPointPrefab = Prefab("FinalPoint");
        map.finalPointPrefab.AddComponent<BusParkFinalMission>();
        map.peoplePrefabLoader = loader;
        map.barrierCarPrefabs = new[] { barrierCar };
        map.bigBarrierCarPrefabs = new[] { barrierCar };

        foreach (string key in Main.Sington().GetKeysBySchema("LevelData"))
        {
            LevelCreator level = Prefab(key).AddComponent<LevelCreator>();
            level.currentLevelMap = map;
            // For a key such as Level1, Substring(5) skips the five letters of Level and reads the
            // level record again. The stop count is the length of its peopleCount list; a key not
            // of that form makes int.Parse throw.
            int stops = Main.Sington().GetNowLevelData(int.Parse(key.Substring(5))).peopleCount.Count;
            for (int i = 1; i <= stops; i++)
            {
                // Stops lie 40 units apart along z: with two stops they are at 40 and 80, and the
                // final point is at 120.
                level.missionPointInfo.Add(new TransformInfo { position = new Vector3(0, 0, 40 * i) });
                level.busstopshow.Add(true);
                level.parkYoffects.Add(0);
            }
            level.finalPointInfo.position = new Vector3(0, 0, 40 * (stops + 1));
            Engine.Register("Level/" + key, level.gameObject);
        }
    }

    /// <summary>
    /// Boot sets this as Engine.sceneBuilder. The root stays inactive while the scene is built and
    /// is activated only at the end, so components wake after their references are wired. An
    /// unknown scene name gives an empty root.
    /// </summary>
    static void Build(string scene)
    {
        tweens.Clear();
        root = new GameObject(scene).transform;
        root.gameObject.SetActive(false);
        switch (scene)
        {
            case "Cover":
                Tween("Cover", root);
                Tween("Setting", root);
                Tween("FreeModePanel", root);
                Wire(Add<Cover>("Cover"));
                break;
            case "Help":
                Tween("Help", root);
                Add<HelpUI>("HelpUI");
                break;
            case "LevelSelect":
                Tween("DayTime", root, true);
                Tween("CanHitAnim", root);
                Tween("DotHitAnim", root);
                LevelSelect select = Wire(Add<LevelSelect>("LevelSelect"));
                select.maker = Add<LevelListMaker>("LevelList");
                select.maker.iconPrefab = levelIconPrefab;
                select.pageSelect = Add<SelectType1>("Pages");
                break;
            case "Loading":
                Loading loading = Add<Loading>("Loading");
                Wire(loading.gameObject.AddComponent<LoadingAnimate>()).loading = loading;
                loading.gameObject.AddComponent<LoadAD>().loadAdSceneNames = new[] { "LevelSelect" };
                break;
            case "Garage":
                Wire(Add<InfoWindowsCtrl>("InfoWindowsCtrl")).window.SetActive(false);
                Wire(Add<WatchAdToUnlockItem>("WatchAdToUnlockItem")).window.SetActive(false);
                foreach (string key in Main.Sington().GetKeysBySchema("Item"))
                {
                    ItemBuyButton item = Wire(Add<ItemBuyButton>(key));
                    // Keys starting with Tyre become wheels, which also get watchToUnlock; all
                    // others are paint.
                    item.type = key.StartsWith("Tyre") ? ItemBuyButton.ItemType.wheel : ItemBuyButton.ItemType.paint;
                    item.watchToUnlock = item.type == ItemBuyButton.ItemType.wheel;
                    GDEItemData data;
                    Main.Sington().GetGameDate().TryGetCustom(key, out data);
                    item.LoadData(data);
                }
                break;
            case "ingameDay":
                BuildRound();
                break;
        }
        root.gameObject.SetActive(true);
    }

    static void BuildRound()
    {
        Add<SoundsStmosphere>("SoundsStmosphere");
        SmoothFollow follow = Add<SmoothFollow>("Camera");
        // The index sets each camera's framing: Camera1 gets distance 4 and height 2, and
        // Camera_Final (index 4) gets distance 8 and height 6.
        follow.cameraSettings = new[] { "Camera1", "Camera2", "Camera3", "Camera4", "Camera_Final", "Camera_SquareOutsidePoint0", "Camera_SquareOutsidePoint1", "Camera_SquareOutsidePoint2" }
            .Select((n, i) => new SmoothFollow.CameraSetting { cameraName = n, distance = 4 + i, height = 2 + i }).ToArray();
        ChangeCamera opening = follow.gameObject.AddComponent<ChangeCamera>();
        opening.SquareOusideTarget = Make("FootballSquare", null, new Vector3(30, 0, 30)).transform;

        CarParkUICtrl ui = Wire(Add<CarParkUICtrl>("UI"));
        // These tweens sit under the UI, while the pause, fail and win tweens sit under their
        // panels. The panels are then hidden, but their tweens stay in the tweens dictionary,
        // where the program looks up winOverButton.
        foreach (string name in new[] { "BestStar1", "BestStar2", "BestStar3", "ShowInfo", "UIDashboard", "OpenBusDoor", "OpenBackDoor", "ShowCompleteAnim", "FreeUIanim" })
        {
            Tween(name, ui.transform);
        }
        Tween("Pause", ui.pause.transform);
        Tween("Fail", ui.fail.transform);
        foreach (string name in new[] { "win", "winOver", "winOverButton", "Star1", "Star2", "Star3", "FreeHitText", "ToBuyNewCar" })
        {
            Tween(name, ui.win.transform);
        }
        ui.pause.SetActive(false);
        ui.win.SetActive(false);
        ui.fail.SetActive(false);
        ui.skipButton.gameObject.SetActive(false);

        // Rule and UI are wired to each other by hand, together with the opening camera change and
        // the three cameras in cameraList.
        CarParkGameRule rule = Wire(Add<CarParkGameRule>("CarParkGameRule"));
        rule.followCamera = follow;
        rule.uiCtrl = ui;
        ui.gameRule = rule;
        rule.changeCamera_Start = opening;
        rule.cameraList = new[] { "Camera1", "Camera3", "Camera4" };
        rule.parkingLotArrow = Add<ParkingLotArrow>("ParkingLotArrow");
        rule.blackcloth = Tween("BlackCloth", root);
        rule.blackcloth.gameObject.SetActive(false);

        GoUpTriger ride = Add<GoUpTriger>("GoUpTriger");
        ride.car = Make("RideCar", null, new Vector3(10, 0, 0));
        ride.car.AddComponent<VehicleController>();

        HandUP crowd = Add<HandUP>("Crowd");
        for (int i = 0; i < 3; i++)
        {
            GameObject dancer = Make("Dancer" + i, crowd.transform, new Vector3(i, 0, 0));
            dancer.AddComponent<Animator>();
            dancer.AddComponent<DancePeople>();
        }

        Wire(Add<FoodSpuareMatChange>("FootballSquareScreen"));
        Wire(Add<LampCull>("Lamp"));
        Add<Light>("Light").gameObject.AddComponent<LightChange>();
    }
}
