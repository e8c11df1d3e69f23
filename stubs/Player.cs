// Replacements for the first-person player package (FPSPlayer, AmmoText).
using UnityEngine;
using UnityEngine.UI;

// The player's hit points; the Slider tagged HealthBar shows hitPoints / maximumHitPoints.
public class FPSPlayer : MonoBehaviour
{
	public float hitPoints = 100f, maximumHitPoints = 100f;

	public void ApplyDamage(float damage, Transform attacker, bool isMeleeAttack)
	{
		hitPoints = Mathf.Clamp(hitPoints - damage, 0f, maximumHitPoints);
		GameObject bar = GameObject.FindGameObjectWithTag("HealthBar");
		if (bar) bar.GetComponent<Slider>().value = hitPoints / maximumHitPoints;
	}
}

// The ammo numbers the player's weapon publishes; here the host sets them.
public class AmmoText : MonoBehaviour
{
	public int ammoGui, ammoGui2;
}
