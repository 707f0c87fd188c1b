/*
 * Tints the attached Light red, then green, then blue over half a second each, and plays that
 * sequence back and forth endlessly as a yoyo loop.
 */
using UnityEngine;
using DG.Tweening;

public class LightChange : MonoBehaviour
{
    private Light slight;

    // Use this for initialization
    void Start()
    {
        slight = GetComponent<Light>();
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(slight.DOColor(Color.red, 0.5f));
        mySequence.Append(slight.DOColor(Color.green, 0.5f));
        mySequence.Append(slight.DOColor(Color.blue, 0.5f));
        mySequence.SetLoops(-1, LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
