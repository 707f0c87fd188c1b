using System.Collections.Generic;
using UnityEngine;

public class LevelListMaker : MonoBehaviour
{
    public GameObject iconPrefab;

    /// <summary>
    /// Makes count level icons under this object, in order.
    /// </summary>
    public List<GameObject> MakeList(int count)
    {
        List<GameObject> icons = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject icon = Instantiate(iconPrefab);
            icon.transform.parent = transform;
            icons.Add(icon);
        }
        return icons;
    }
}
