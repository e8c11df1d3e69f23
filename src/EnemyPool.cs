/*
 * Recycles inactive enemies into carriers until a deploy quota is met. Start counts the "BadGuy"
 * objects it finds as already deployed. Every 5 seconds after a 10-second delay, ResurrectTheDead
 * seats and revives each inactive one that finds a carrier at base with room. It sets
 * AllEnemiesEliminated once the count reaches EnemyDeployNumber.
 */
using UnityEngine;

public class EnemyPool : MonoBehaviour {

	public int EnemyDeployNumber;
	public bool AllEnemiesEliminated;

	[SerializeField]
	private GameObject[] AllEnemies;
	[SerializeField]
	private Carrier[] AllCarriers;
	[SerializeField]
	private int EnemiesDeployed;
	private Carrier currCarrier;

	void Start () 
	{
		AllEnemies = GameObject.FindGameObjectsWithTag ("BadGuy");

		GameObject[] thecarriers = GameObject.FindGameObjectsWithTag ("Carrier");
		AllCarriers = new Carrier[thecarriers.Length];

		for(int i=0;i<(thecarriers.Length);i++)
		{
			print(i+" Times ");
			AllCarriers[i] = thecarriers[i].GetComponent<Carrier>();
		}

		EnemiesDeployed = AllEnemies.Length;
		InvokeRepeating ("ResurrectTheDead",10, 5);
	}


	private void ResurrectTheDead()
	{		
		// For example, with 8 enemies found at Start and an EnemyDeployNumber of 20, the flag is
		// set after 12 revivals.
		if (EnemiesDeployed >= EnemyDeployNumber)
		{			
			AllEnemiesEliminated = true;
		} 
		else 
		{
			foreach (GameObject enemy in AllEnemies) 
			{
				if (!enemy.activeSelf) 
				{
					SelectACarrier ();

					if (currCarrier) 
					{									
						PutEnemyInCurrCarrier (enemy);														
						EnemiesDeployed++;
					}
				}
			}
		}
	}

	private void SelectACarrier()
	{
		// Keeps the current carrier while it still has room; otherwise it takes the first carrier
		// at base with room, or none.
		if(!currCarrier || !currCarrier.hasSpace())
		{
			currCarrier = null;
			foreach (Carrier carrier in AllCarriers) 
			{
				if(carrier.hasSpace() && carrier.atbase)
				{
					currCarrier = carrier;
					break;
				}

			}
		}
	}

	private void PutEnemyInCurrCarrier(GameObject enmy)
	{

		if (currCarrier.hasSpace ()) 
		{
			currCarrier.AddTroop (enmy.transform);
		}

		enmy.GetComponent<NPCAI> ().Resurrect ();
	}
}
