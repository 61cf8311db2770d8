/*
 * Declares the store IDs for the no-ads product and coin currency.
 */
using Soomla.Store;

public class SoomlaIAPScript : IStoreAssets {

    public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads";
    public const string COINS_ID = "currency_coins";
}
