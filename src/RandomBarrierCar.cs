/*
 * An empty component; Scenes adds it to the barrier car prefab.
 */
using UnityEngine;

public class RandomBarrierCar : MonoBehaviour
{
}
