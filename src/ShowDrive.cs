/*
 * Swaps visibility between two assigned scene objects, so exactly one is active after either
 * method runs.
 */
using UnityEngine;

public class ShowDrive : MonoBehaviour
{

    public GameObject Firstbody;
    public GameObject allbody;


    public void Closebody()
    {
        Firstbody.SetActive(true);
        allbody.SetActive(false);

    }

    public void CloseFirstbody()
    {
        Firstbody.SetActive(false);
        allbody.SetActive(true);
    }


}
