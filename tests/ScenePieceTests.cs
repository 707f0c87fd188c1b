/*
 * Checks small scene behaviours inside a running round: a passenger walking a path onto the bus,
 * the crowd waving once when the bus enters its trigger, the food-square screen, lamp culling,
 * objects held in hand, the cycling light colour and the body swap between cameras. It also checks
 * saving and loading a transform pose outside a round. Trigger and visibility callbacks are
 * invoked by name with SendMessage instead of through physics or rendering.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScenePieceTests : GameTest
{
    static Transform WalkPoint(string name, float y, float z)
    {
        // A named point at height y along z. The second point in the walk is both named UphillWalk
        // and higher than the first.
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(0, y, z);
        return point;
    }

    [Fact]
    public void PassengersWalkUphillToTheLastPointAndPlayOneGetOnSound()
    {
        Round();
        DancePeople walker = Scenes.Find<HandUP>().GetComponentsInChildren<DancePeople>()[0];
        Transform[] points = { WalkPoint("Walk", 0, 2), WalkPoint("UphillWalk", 0.5f, 4), WalkPoint("Walk", 1, 6) };
        // The walker starts on the first point in IdleWalk and turns to UphillWalk while heading
        // for the second. After getting on and 0.6 s more, it stands idle at the last point with
        // its scale shrunk to 0.01, and exactly one GetOn sound has played.
        walker.WalkToTarget(points, true, true);
        Assert.Equal(points[0].position, walker.transform.position);
        Assert.Equal("IdleWalk", walker.GetComponent<Animator>().state);
        Assert.True(Scenes.RunUntil(() => walker.nowPoint == 1));
        Assert.Equal("UphillWalk", walker.GetComponent<Animator>().state);
        Assert.True(Scenes.RunUntil(() => walker.HasGetOn()));
        Scenes.Run(0.6f);
        Assert.Equal(points[2].position, walker.transform.position);
        Assert.Equal(0.01f, walker.transform.localScale.x);
        Assert.Equal("IdleStand", walker.GetComponent<Animator>().state);
        Assert.Single(MasterAudio.playing, s => s.StartsWith("GetOn"));
    }

    [Fact]
    public void TheCrowdWavesOnceWhenTheBusArrives()
    {
        CarParkGameRule rule = Round();
        HandUP crowd = Scenes.Find<HandUP>();
        Collider bus = rule.userCar.gameObject.AddComponent<Collider>();
        // The first entry raises handUpCount hands, the first person's among them, each with one
        // _Hello sound. A second entry adds no sounds, and leaving keeps HandUpFlag set.
        crowd.SendMessage("OnTriggerEnter", bus);
        DancePeople[] people = crowd.GetComponentsInChildren<DancePeople>();
        Assert.Equal(crowd.handUpCount, people.Count(p => p.GetComponent<Animator>().state == "HandUp"));
        Assert.Equal("HandUp", people[0].GetComponent<Animator>().state);
        Assert.Equal(crowd.handUpCount, MasterAudio.playing.Count(s => s.EndsWith("_Hello")));
        crowd.SendMessage("OnTriggerEnter", bus);
        Assert.Equal(crowd.handUpCount, MasterAudio.playing.Count(s => s.EndsWith("_Hello")));
        crowd.SendMessage("OnTriggerExit", bus);
        Assert.True(crowd.HandUpFlag);
    }

    [Fact]
    public void ScenePiecesRunOnTheirOwn()
    {
        CarParkGameRule rule = Round();
        FoodSpuareMatChange screen = Scenes.Find<FoodSpuareMatChange>();
        // The screen's main texture is one of its first two textures.
        Assert.Contains(screen.FootBallSpuareMat.textures["_MainTex"], screen.textures.Take(2));
        LampCull lamp = Scenes.Find<LampCull>();
        // The lamp's light follows visibility: off at the start, on when visible and off again
        // when not.
        Assert.False(lamp.light.enabled);
        lamp.SendMessage("OnBecameVisible");
        Assert.True(lamp.light.enabled);
        lamp.SendMessage("OnBecameInvisible");
        Assert.False(lamp.light.enabled);
        // Every passenger shows exactly one of its in-hand objects.
        Assert.All(rule.peopleList, p => Assert.Single(p.GetComponent<RandomObjectInHand>().inHandObjects, o => o.activeSelf));

        Light light = Scenes.Find<LightChange>().GetComponent<Light>();
        // The light starts red, is blue after 0.95 s and is red again a second later.
        Assert.True(light.color.r > 0.8f && light.color.b < 0.2f);
        Scenes.Run(0.95f);
        Assert.True(light.color.b > 0.8f && light.color.r < 0.2f);
        Scenes.Run(1);
        Assert.True(light.color.r > 0.8f && light.color.b < 0.2f);

        // Camera4 shows only Firstbody, while Camera1 shows only allbody.
        rule.ChangeCameraByName("Camera4");
        Assert.True(rule.userCardrive.Firstbody.activeSelf && !rule.userCardrive.allbody.activeSelf);
        rule.ChangeCameraByName("Camera1");
        Assert.True(rule.userCardrive.allbody.activeSelf && !rule.userCardrive.Firstbody.activeSelf);
    }

    [Fact]
    public void APoseIsSavedAndLoadedBack()
    {
        Scenes.Boot("Shop");
        Transform source = new GameObject("Source").transform;
        source.position = new Vector3(1, 2, 3);
        source.rotation = Quaternion.Euler(10, 200, 30);
        TransformInfo info = new TransformInfo();
        // SaveInfo and LoadInfo carry world position and rotation to another transform. The
        // rotations are compared by the angle between them.
        info.SaveInfo(source);
        Transform target = new GameObject("Target").transform;
        info.LoadInfo(target);
        Assert.Equal(source.position, target.position);
        Assert.Equal(0, Quaternion.Angle(source.rotation, target.rotation));
    }
}
