/*
 * Sets up the Soomla store once and tracks its state in the static storeStatus, which the buy
 * methods and store callbacks move between NotReady, Ready and Busy. A purchase starts only from
 * Ready and marks the store Busy. Every cancel, deferral, error, completed purchase or finished
 * restore sets it back to Ready. Completed purchases and restores are stored as PlayerPrefs
 * values.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

public class Initializestore : MonoBehaviour {
	
	private static int count = 0;

	public static Initializestore current;
	public static StoreStatus storeStatus;

	// Use this for initialization
	void Start () 
	{
		current = this;
		DontDestroyOnLoad(gameObject);

		#region events
		// The static count lets only the first instance subscribe and initialise, so a second copy
		// of this object, such as one created when its scene reloads, adds no duplicate handlers;
		// current still points at the newest instance.
		if (count == 0) 
		{
			count++;
			storeStatus = StoreStatus.NotReady;
			
			// Subscribe to store events...
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPUrchaseCancelled;
			StoreEvents.OnMarketPurchaseDeferred += onMarketPUrchaseDeffered;
			StoreEvents.OnUnexpectedStoreError += onMarketPurchaseError;

			// Initialize store
			SoomlaStore.Initialize(new Storeitems());
			StoreEvents.OnMarketPurchase += onMarketPurchase;

		}
		#endregion

	}



	public void restorePurchase(){
		SoomlaStore.RestoreTransactions ();
	}


	public void Buy200Lives()
	{		
		if (storeStatus == StoreStatus.Ready) 
		{
			storeStatus = StoreStatus.Busy;
			StoreInventory.BuyItem (Storeitems.Lives200.ItemId);
		}
	}

	public void BuyUnlimitedLives()
	{
		if (storeStatus == StoreStatus.Ready) 
		{
			storeStatus = StoreStatus.Busy;
			StoreInventory.BuyItem(Storeitems.InfiniteLives.ItemId);
		}
	}






	/// <summary>
	/// Store Call Backs
	/// </summary>

	public void onSoomlaStoreInitialized()
	{
		storeStatus = StoreStatus.Ready;
		Debug.Log ("successfully initialized");
	}

	public void onRestoreTransactionsStarted()
	{
		storeStatus = StoreStatus.Busy;
	}

	public void onMarketPUrchaseCancelled(PurchasableVirtualItem pvi)
	{
		storeStatus = StoreStatus.Ready;
	}

	public void onMarketPUrchaseDeffered(PurchasableVirtualItem pvi, string detail)
	{
		storeStatus = StoreStatus.Ready;
	}

	public void onMarketPurchaseError(int code)
	{
		storeStatus = StoreStatus.Ready;
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) 
	{
		if (pvi.ItemId == Storeitems.Lives200.ItemId) 
		{

			GlobalValues.setAdsPurchased();
			// This replaces the saved lives with 200 rather than adding to them.
			PlayerPrefs.SetInt("Lives", 200);

		} 
		if (pvi.ItemId == Storeitems.InfiniteLives.ItemId) 
		{
			GlobalValues.setAdsPurchased();
			PlayerPrefs.SetInt("Immortal", 1);
		}
		storeStatus = StoreStatus.Ready;
	}

	public void onRestoreTransactionsFinished(bool success)
	{
		// Only the lifetime item's balance is read back, and a balance above 0 restores the
		// Immortal flag.
		int count = StoreInventory.GetItemBalance (Storeitems.InfiniteLives.ItemId);
		if (count > 0) 
		{
			PlayerPrefs.SetInt ("Immortal", 1);
		}
		storeStatus = StoreStatus.Ready;
	}
}
