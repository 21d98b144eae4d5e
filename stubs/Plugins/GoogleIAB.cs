/*
 * Stand-in for the Google Play billing plug-in (not the store). It answers unpaid: a purchase is
 * refused and printed, and the inventory it reports holds no purchase and no price. Only test code
 * puts a purchase or a price into the listener.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABSku
{
	public string productId;
	public string price;
}

public class GoogleIABPurchase
{
	public string productId;
}

public static class GoogleIABEventListener
{
	public static string m_purchasedProduct = string.Empty;
	public static List<GoogleIABSku> m_skus = null;
	public static List<GoogleIABPurchase> m_purchases = null;
}

public static class GoogleIAB
{
	public static void init( string publicKey )
	{
		Debug.Log( "GoogleIAB: init" );
	}

	public static void queryInventory( string[] skus )
	{
		Debug.Log( "GoogleIAB: queryInventory " + string.Join( ", ", skus ) );
		GoogleIABEventListener.m_skus = new List<GoogleIABSku>();
		GoogleIABEventListener.m_purchases = new List<GoogleIABPurchase>();
	}

	public static void purchaseProduct( string sku )
	{
		Debug.Log( "GoogleIAB: purchase of " + sku + " refused (unpaid)" );
	}
}
