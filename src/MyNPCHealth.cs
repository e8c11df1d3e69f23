using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Holds a soldier's health; every assignment plays the hurt reaction and may trigger death.
/// </summary>
public class MyNPCHealth : MonoBehaviour
{
    private Animator anim;
    private float health;
    private AudioSource src;
	public AudioClip hurtSound;
	public AudioClip DieSound;
    public bool ShouldTakeCover;
    public float Health
    {
        get { return health; }
        set
        {
            // Every set counts as a hit, even one that raises health: it fires Hurt, starts cover
            // and, while health stays above zero, plays the hurt sound.
            bool wasAlive = health > 0;
            health = value;
            anim.SetTrigger("Hurt");
            StartCoroutine("Cover");
			if (health > 0)
				src.PlayOneShot (hurtSound);
            // Only the set that brings health to zero or below adds a point to the stored Score and
            // starts the body removal, so further hits on a dead soldier count for nothing.
            if (health <= 0 && wasAlive)
            {
                PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score", 0) + 1);
                anim.SetBool("Dead", true);
                anim.enabled = false;
				// No hurt clip is started by this hit, so the death clip plays unless an earlier one
				// is still playing.
				if (!src.isPlaying)
                {
					src.PlayOneShot (DieSound);
                }
                StartCoroutine("RemoveBody");
            }
        }
    }
    IEnumerator RemoveBody() {
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }
    public IEnumerator Cover() {
        ShouldTakeCover = true;
        yield return new WaitForSeconds(2);
        ShouldTakeCover = false;
    }
    /// <summary>
    /// Resets on every enable, so a pooled soldier comes back at full health with its animator
    /// running.
    /// </summary>
    void OnEnable()
    {
        src = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        anim.enabled = true;
        health = 100;
        anim.SetBool("Dead", false);
    }
}
