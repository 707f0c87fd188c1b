/*
 * Each frame moves the camera toward a point behind and above target, taken from the setting named
 * currentCamera, and turns it to face target. A fade change stores the name, waits the delay
 * through DOVirtual, and then has FadeEffect call ChangeToPendingCamera on this object, which
 * switches and snaps at once.
 */
using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The camera: follows target from the distance and height of the current named setting.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    [Serializable]
    public class CameraSetting
    {
        public string cameraName;
        public float distance = 8;
        public float height = 4;
    }

    public Transform target;
    public CameraSetting[] cameraSettings;
    public string currentCamera;
    public float damping = 3;

    string pendingCamera;

    CameraSetting Current()
    {
        // Returns null when no setting has that name, and UpdateCamera then does nothing.
        return Array.Find(cameraSettings, s => s.cameraName == currentCamera);
    }

    public void ChangeCameraByName(string cameraName, bool immediately)
    {
        currentCamera = cameraName;
    }

    /// <summary>
    /// After delay, fades and switches to the camera while the screen is covered.
    /// </summary>
    public void ChangeCameraByNameWithFade(string cameraName, float fadeTime, float delay)
    {
        pendingCamera = cameraName;
        DOVirtual.DelayedCall(delay, () => FadeEffect.DoFade(fadeTime, gameObject, "ChangeToPendingCamera"));
    }

    void ChangeToPendingCamera()
    {
        ChangeCameraByName(pendingCamera, true);
        UpdateCamera(true);
    }

    void Update()
    {
        UpdateCamera(false);
    }

    public void UpdateCamera(bool ignoreDeltaTime)
    {
        CameraSetting setting = Current();
        if (target == null || setting == null)
        {
            return;
        }
        // For example, a target at the origin facing +z with distance 4 and height 2 gives (0, 2,
        // -4).
        Vector3 wanted = target.position - target.forward * setting.distance + Vector3.up * setting.height;
        // Each frame closes damping * deltaTime of the remaining gap: 3 * 0.05 = 0.15 for one
        // 0.05-second frame.
        transform.position = ignoreDeltaTime ? wanted : Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
        transform.forward = target.position - transform.position;
    }
}
