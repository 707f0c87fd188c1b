using UnityEngine;

namespace Map
{
    /// <summary>
    /// The guide arrow to the final parking lot.
    /// </summary>
    public class ParkingLotArrow : MonoBehaviour
    {
        public Transform target;

        public void SearchEntrance()
        {
            target = CarParkGameRule.instanse.levelCreator.finalParkingLot.entrance;
            transform.forward = target.position - transform.position;
        }
    }
}
