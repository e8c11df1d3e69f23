/*
 * Chooses an aim-assist target among NPCAI bodies whose layer-13 colliders are inside this
 * trigger, and while ScreenTouch.autoTargetSelected is on it steers ScreenTouch.AimH and AimV
 * toward that target. The target is kept only while a thin sphere cast from the parent still
 * reaches its hierarchy; otherwise the first listed body in clear sight whose root isn't tagged
 * "GoodGuy" is taken.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoTarget : MonoBehaviour 
{
	public GUITexture crosshairTexture;

	private Transform theTarget;
	private List<Transform> TargetsInSight;

	private void Start()
	{
		TargetsInSight = new List<Transform>();

		InvokeRepeating("RemoveDead", 5, 2);
	}

	private void OnTriggerEnter(Collider potentialTarget)
	{
		// Several colliders of one body can enter, so the Contains check keeps its NPCAI transform
		// listed only once.
		if(potentialTarget.gameObject.layer == 13 && !TargetsInSight.Contains( potentialTarget.GetComponentInParent<NPCAI>().transform ) )
			TargetsInSight.Add(potentialTarget.GetComponentInParent<NPCAI>().transform);
	}

	private void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == 13 && TargetsInSight.Contains( other.GetComponentInParent<NPCAI>().transform ))
			TargetsInSight.Remove(other.GetComponentInParent<NPCAI>().transform);
	}

	private void LateUpdate()
	{
		if(theTarget && ScreenTouch.autoTargetSelected)
		{
			RaycastHit hitInfo;
			if (Physics.SphereCast(transform.parent.position, 0.1f, theTarget.transform.position - transform.parent.position + theTarget.transform.up*1.3f , out hitInfo))
			{
				if(hitInfo.transform.IsChildOf(theTarget))
				{
					// These are offsets along this object's right and up axes, clamped to ±0.2;
					// for example, a target 3 units to the right gives -3, which is clamped to an
					// AimH of -0.2.
					ScreenTouch.AimH = Mathf.Clamp(-Vector3.Dot(transform.right, theTarget.position- transform.position),-0.2f,0.2f);
					ScreenTouch.AimV =  Mathf.Clamp(Vector3.Dot(transform.up, ( theTarget.position + theTarget.up*1.5f )- transform.position),-0.2f,0.2f);

					crosshairTexture.color = Color.red;
				}				
				else
				{
					theTarget = null;
				}
			}
			else
			{
				theTarget = null;
			}

		}

		else if(!ScreenTouch.autoTargetSelected)
		{
			theTarget = null;
		}

		if(!theTarget && TargetsInSight.Count>0)
		{
			foreach (Transform target in TargetsInSight) 
			{
				RaycastHit raycastHit;
				if (Physics.SphereCast(transform.parent.position, 0.1f, target.transform.position - transform.parent.position + target.transform.up*1.3f , out raycastHit)) 
				{
					if(raycastHit.transform.IsChildOf(target) && raycastHit.transform.root.tag != "GoodGuy")
					{
						theTarget = target.transform.GetComponentInParent<NPCAI>().transform;
						break;
					}
				}
			}
		}
	}

	private void RemoveDead()
	{
		foreach (Transform target in TargetsInSight)
		{
			if(!target.gameObject.activeSelf)
			{
				TargetsInSight.Remove(target);
				// The scan restarts after each removal so that the enumeration never continues
				// over a changed list.
				RemoveDead();
				break;
			}
		}
	}


}
