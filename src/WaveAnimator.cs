[System.Serializable]
public class WaveAnimator : UnityEngine.MonoBehaviour
{
    public void Start()
    {
    }

    public void Update()
    {
        // Renderer.material gives this object its own material instance, so edits here affect only
        // this object.
        UnityEngine.Vector4 waveAndDistance = this.GetComponent<UnityEngine.Renderer>().material.GetVector("_WaveAndDistance");
        float _WindStrength = waveAndDistance.w;
        // Offsets drift by deltaTime times wind (w) times a random factor in [0,1], so with w = 0
        // the wave stops; x grows, y shrinks at 0.9 versus 0.5.
        waveAndDistance.x = waveAndDistance.x + ((UnityEngine.Time.deltaTime * 0.5f) * _WindStrength * UnityEngine.Random.value);
        waveAndDistance.y = waveAndDistance.y - ((UnityEngine.Time.deltaTime * 0.9f) * _WindStrength * UnityEngine.Random.value);
        this.GetComponent<UnityEngine.Renderer>().material.SetVector("_WaveAndDistance", new UnityEngine.Vector4(waveAndDistance.x, waveAndDistance.y, waveAndDistance.z, waveAndDistance.w));
    }

}
