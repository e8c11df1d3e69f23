/*
 * Recomputes a static score each frame from the count of objects tagged "Flesh" at Start, the
 * HealthBar slider value and the seconds since Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
    static float timeElapsed;
    static int EnemyCount;
    Slider healthleft;
    static int score;
    public static int Score {
        get { return score; }
    }
    // Use this for initialization
    void Start() {
        healthleft = GameObject.FindGameObjectWithTag("HealthBar").GetComponent<Slider>();
        EnemyCount = GameObject.FindGameObjectsWithTag("Flesh").Length;
        timeElapsed = 0;
    }

    // Update is called once per frame
    void Update() {
        timeElapsed += Time.deltaTime;
        // For example, 10 enemies, health 0.5 and 20 seconds give 10 × 0.5 × 100 / 20 = 25.
        score = (int)(EnemyCount * healthleft.value * 100 / timeElapsed);
        print(score);
    }
}
