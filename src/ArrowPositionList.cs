/*
 * An empty component in the Map namespace, with no fields or behavior.
 */
using UnityEngine;

namespace Map
{
    public class ArrowPositionList : MonoBehaviour
    {
    }
}
