/*
 * Groups three small data types: a marker component with a flag for raycasts through this
 * collider, and two serializable containers for skid mark settings. SkidMarksSettings holds mark
 * limits and sizes, one minimum slip ratio per terrain (matching the five terrains in
 * ChangeTerrain), and an embedded SkidMarkMinSlip. SkidMarkMinSlip keeps its five ratios in
 * private serialized fields behind get-only properties, so they can be edited in the inspector but
 * are read-only to code.
 */
using System;
using UnityEngine;

public class RaycastObjectCollider : MonoBehaviour
{
    public bool blockRaycastThoughThisCollider = true;
}

[Serializable]
public class SkidMarksSettings
{
    public int totalGroupMarks;
    public SkidMarkMinSlip skidMarkMinSlipTEST;

    public int maxMarks = 1024;
    public float skidMarksFadeSpeedTime = 1f;

    public float markWidth = 0.275f;
    public float groundOffset = 0.02f;
    public float minDistance = 0.1f;
    public float fakeAngleToSkid = 30f;

    //GRIP BY TYPE
    public float skidMarkMinSlipRatioROAD = 0.1f;
    public float skidMarkMinSlipRatioGRASS = 0.1f;
    public float skidMarkMinSlipRatioSNOW = 0.1f;
    public float skidMarkMinSlipRatioSAND = 0.1f;
    public float skidMarkMinSlipRatioGLASS = 0.1f;
}

[Serializable]
public class SkidMarkMinSlip
{
    /// <summary>
    /// SerializeField lets Unity save and show these private fields; the properties below only
    /// return them.
    /// </summary>
    [SerializeField]
    private float _skidMarkMinSlipRatioROAD;
    [SerializeField]
    private float _skidMarkMinSlipRatioGRASS;
    [SerializeField]
    private float _skidMarkMinSlipRatioSNOW;
    [SerializeField]
    private float _skidMarkMinSlipRatioSAND;
    [SerializeField]
    private float _skidMarkMinSlipRatioGLASS;

    public float SkidMarkMinSlipRatioROAD
    {
        get
        {
            return _skidMarkMinSlipRatioROAD;
        }
    }
    public float SkidMarkMinSlipRatioGRASS
    {
        get
        {
            return _skidMarkMinSlipRatioGRASS;
        }
    }
    public float SkidMarkMinSlipRatioSNOW
    {
        get
        {
            return _skidMarkMinSlipRatioSNOW;
        }
    }
    public float SkidMarkMinSlipRatioSAND
    {
        get
        {
            return _skidMarkMinSlipRatioSAND;
        }
    }
    public float SkidMarkMinSlipRatioGLASS
    {
        get
        {
            return _skidMarkMinSlipRatioGLASS;
        }
    }
}
