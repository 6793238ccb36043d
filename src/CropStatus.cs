using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The progress bar shown over a growing crop or a fed animal: it fills as Targetdate comes nearer.
/// </summary>
public class CropStatus : MonoBehaviour
{
    public DateTime Targetdate;
    public Slider filler;

    void Update()
    {
        filler.value = filler.maxValue - (float)(Targetdate - DateTime.Now).TotalSeconds;
    }
}
