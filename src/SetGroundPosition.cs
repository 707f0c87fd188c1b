using UnityEngine;

public class SetGroundPosition
{
    /// <summary>
    /// Casts a ray down from offset above the position; with no hit the position stays.
    /// </summary>
    public static Vector3 GetGroundPosition(Vector3 sourcePosition, float offset, LayerMask groundLayer)
    {
        RaycastHit hit;
        if (Physics.Raycast(sourcePosition + Vector3.up * offset, Vector3.down, out hit, Mathf.Infinity, groundLayer))
        {
            return hit.point;
        }
        return sourcePosition;
    }
}
