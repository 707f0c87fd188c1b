/*
 * Holds the passenger prefabs; Scenes gives it a single one.
 */
using UnityEngine;

public class PeoplePrefabLoader : MonoBehaviour
{
    public GameObject[] peoplePrefabs;
}
