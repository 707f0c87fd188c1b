/*
 * An empty component in the Map namespace, with no members.
 */
using UnityEngine;

namespace Map
{
    public class SpecialArea : MonoBehaviour
    {
    }
}
