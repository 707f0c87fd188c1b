/*
 * An empty component; Scenes adds one as the level select's page selector.
 */
using UnityEngine;

public class SelectType1 : MonoBehaviour
{
}
