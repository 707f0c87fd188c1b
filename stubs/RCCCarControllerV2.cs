// Stand-in for the vehicle physics asset's controller (RCCCarControllerV2): no physics; it holds
// the inputs and state the game reads, and the host moves the bus.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl;
    public float motorInput;
    public float speed;
    public float maxspeed = 90;

    public Rigidbody Rigidbody { get { return GetComponent<Rigidbody>(); } }
}
