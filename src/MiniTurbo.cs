/*
 * Serializable plain data grouping mini-turbo tuning values: enable flags, a power balance limited
 * to 1–10 in the inspector, nitrous power, fill amount, timing, throttle, mass variation, a sound
 * clip and an effect flag.
 */
using System;
using UnityEngine;

[Serializable]
public class MiniTurbo
{
    
    public bool miniTurboEnabled;
    public bool onlyWorksWithGasPedal;

    [Range(1.0f,10.0f)]
    public float powerBalance = 10f;

    public float nitrousPower = 20f;
    public float amountToFill = 5f;
    public float timming = 0.5f;
    public float throttle = 1f;
    public float massVariation = 100f;
    public AudioClip audio;
    public bool showEffect = true;

}
