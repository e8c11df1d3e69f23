/*
 * Each frame, shifts the renderer material's _WaveAndDistance vector, raising x and lowering y by
 * random amounts scaled by frame time and the vector's w.
 */
using UnityEngine;

public class WaveAnimator : MonoBehaviour
{
    public void Start()
    {
    }

    public void Update()
    {
        Vector4 waveAndDistance = GetComponent<Renderer>().material.GetVector("_WaveAndDistance");
        // w is only read here, so it sets how fast both offsets drift.
        float windStrength = waveAndDistance.w;
        waveAndDistance.x += Time.deltaTime * 0.5f * windStrength * Random.value;
        waveAndDistance.y -= Time.deltaTime * 0.9f * windStrength * Random.value;
        GetComponent<Renderer>().material.SetVector("_WaveAndDistance", waveAndDistance);
    }

}
