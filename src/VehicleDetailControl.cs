/*
 * Holds the bus's dashboard settings and its headlight and warning states. Both enums have only
 * None, and Init just stores the two states.
 */
using System;
using UnityEngine;

public enum HeadlightState
{
    None
}

public enum WarningFlag
{
    None
}

/// <summary>
/// The bus's dashboard and lights.
/// </summary>
public class VehicleDetailControl : MonoBehaviour
{
    [Serializable]
    public class EngineRmpSlot
    {
        public float maxDelataSpeed;
    }

    public float speedScale = 1;
    public EngineRmpSlot engineRmpSlot;
    public float vehicleSteeringWheelMoveSpeed;
    public HeadlightState headlightState;
    public WarningFlag warningFlag;

    public void Init(HeadlightState headlight, WarningFlag warning)
    {
        headlightState = headlight;
        warningFlag = warning;
    }
}
