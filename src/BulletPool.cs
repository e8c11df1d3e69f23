/*
 * Pre-instantiates BulletPoolSize bullets at Start and fires them in turn as a ring, so no bullet
 * is created during play.
 */
using UnityEngine;

public class BulletPool : MonoBehaviour 
{

	public int BulletPoolSize;


	public GameObject Bullet;
	public BulletMvmnt[] BulletBag;
	private int currBullet;

	void Start () 
	{		
		BulletBag = new BulletMvmnt[BulletPoolSize];
		
		for (int i = 0; i < BulletPoolSize; i++) 
		{
			BulletBag [i] = (Instantiate (Bullet, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<BulletMvmnt>();
		}
	}

	public void ShootBullet(Vector3 startPos, Quaternion startRot, float HitDistance)
	{
		BulletBag [currBullet].transform.position = startPos;
		BulletBag [currBullet].transform.rotation = startRot;
		BulletBag [currBullet].Shoot (HitDistance);		    
		currBullet++;

		// The index wraps around: with a pool of 5, the sixth shot reuses the first bullet.
		if(currBullet >= BulletPoolSize)
		{
			currBullet = 0;
		}
	}
}
