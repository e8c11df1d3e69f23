/*
 * Describes the Soomla store catalogue: two virtual goods sold through the platform market, and no
 * currencies, currency packs or categories.
 */
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

public class Storeitems : IStoreAssets {



	public const string Lives200_ID = "lives_200";
	public const string UnlimitedLives_ID = "unlimitedlives_10";


	/// <summary>
	/// A single-use good can be bought repeatedly, while the lifetime good below is owned once, and
	/// Initializestore reads its balance on restore.
	/// </summary>
	public static VirtualGood Lives200 = new SingleUseVG (
		"200 Lives",
		"Do you want to purchase",
		Lives200_ID,
		new PurchaseWithMarket(Lives200_ID, 0.99)
		);


	public static VirtualGood InfiniteLives = new LifetimeVG (
		"Infinite Lives",
		"Do you want to purchase",
		UnlimitedLives_ID,
		new PurchaseWithMarket(UnlimitedLives_ID, 0.99)
		);


	public int GetVersion() {
		return 0;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}

	public VirtualGood[] GetGoods() {
		return new List<VirtualGood>() {Lives200,InfiniteLives}.ToArray();
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}

}
