using UnityEngine;

/// <summary>
/// A parking lot: a box of size around this transform, level with it, with its entrance.
/// </summary>
public class ParkingLotControl : MonoBehaviour
{
    public Vector3 size = new Vector3(20, 10, 20);
    public Transform entrance;

    public bool IsParkAreaInParkingLot(Transform parkArea)
    {
        Vector3 local = transform.InverseTransformPoint(parkArea.position);
        return Mathf.Abs(local.x) <= size.x / 2 && Mathf.Abs(local.y) <= size.y / 2 && Mathf.Abs(local.z) <= size.z / 2;
    }
}
