using UnityEngine;

/// <summary>
/// On a get-on area: whether its bus-stop model shows.
/// </summary>
public class ShowBusStop : MonoBehaviour
{
    public GameObject busStop;
    public float Yoffect;

    public bool isShow
    {
        get { return busStop.activeSelf; }
        set { SetShow(value); }
    }

    public void SetShow(bool show)
    {
        busStop.SetActive(show);
    }
}
