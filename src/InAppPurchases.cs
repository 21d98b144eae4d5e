/*
 * Maps each enum product to a store identifier, starts Google Play billing, and keeps a list of
 * unlocked identifiers, each also saved in PlayerPrefs with the value 1. Products get unlocked
 * from three sources: saved flags at start, a purchased identifier that GoogleIABEventListener
 * posts and Update polls and clears, and a one-time pass over the listener's purchase list.
 * RestoreProducts queries the inventory again and resets the one-time flag, so the next Update
 * applies the purchase list again. Prices are read from the listener's SKU list.
 */
using System.Collections;
using UnityEngine;
using System;

public class InAppPurchases : MonoBehaviour
{
    public enum eProduct
    {
        missionPack1 = 0,
        car1,
        car2,
        car3,
        PRODUCTCOUNT
    }

    /// <summary>
    /// Set to true once the purchase list has been applied; RestoreProducts sets it back to false.
    /// </summary>
    private bool m_restoredAndroidPurchases = false;
    private Hashtable m_productKeys = new Hashtable();
    private ArrayList m_boughtProductIdents = new ArrayList();

    public  GameObject m_startupStore;

    void Awake()
    {
        if (null != this.m_startupStore)
        {
            Instantiate(this.m_startupStore);
        }
    }

    void Start()
    {
        m_productKeys.Add(eProduct.missionPack1, "pepe2011m1");
        m_productKeys.Add(eProduct.car1, "pepe2011c1");
        m_productKeys.Add(eProduct.car2, "pepe2011c2");
        m_productKeys.Add(eProduct.car3, "pepe2011c3");

        string key1 = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        GoogleIAB.init(key1);

        string[] products = new string[m_productKeys.Count];
        m_productKeys.Values.CopyTo(products, 0);
        GoogleIAB.queryInventory(products);

        // Restores earlier unlocks; a product whose flag was never saved reads as 0 and stays
        // locked.
        for (eProduct i = eProduct.missionPack1; i < eProduct.PRODUCTCOUNT; ++i)
        {
            if (PlayerPrefs.GetInt(this.GetProductKey(i)) == 1)
            {
                this.UnlockProduct(this.GetProductKey(i));
            }
        }
        // missionPack1 is unlocked on every start, whatever the saved flags say; if it is already
        // in the list, UnlockProduct leaves it alone.
        this.UnlockProduct(this.GetProductKey(InAppPurchases.eProduct.missionPack1));
    }

    private void Update()
    {
        if (GoogleIABEventListener.m_purchasedProduct != null &&
            GoogleIABEventListener.m_purchasedProduct != string.Empty)
        {
            this.UnlockProduct(GoogleIABEventListener.m_purchasedProduct);
            // Clearing the field means each posted purchase is handled only once.
            GoogleIABEventListener.m_purchasedProduct = string.Empty;
        }
        this.AndroidRestoreProducts();
    }

    public void RestoreProducts()
    {
        string[] products = new string[m_productKeys.Count];
        m_productKeys.Values.CopyTo(products, 0);
        GoogleIAB.queryInventory(products);
        this.m_restoredAndroidPurchases = false;
    }

    public bool HasProduct(eProduct a_product)
    {
        return this.m_boughtProductIdents.Contains(this.GetProductKey(a_product));
    }

    public void RemoveProduct(eProduct a_product)
    {
        this.m_boughtProductIdents.Remove(this.GetProductKey(a_product));
    }

    public bool TryBuyProduct(eProduct a_product)
    {
        bool result = false;

        string productKey = this.GetProductKey(a_product);

        // The purchase request does not unlock anything here; the unlock comes later through
        // Update. In the editor the product is unlocked at once.
        GoogleIAB.purchaseProduct(productKey);

        Debug.Log("GoogleIAB.purchaseProduct( " + productKey + " );");

        if (Application.isEditor)
        {
            this.UnlockProduct(productKey);
        }
        return result;
    }

    public string GetProductPrice(eProduct a_product)
    {
        string productKey = this.GetProductKey(a_product);

        // Returns an empty string until the listener's SKU list has entries, and also when no
        // entry matches the key.
        if (null != GoogleIABEventListener.m_skus &&
            0 < GoogleIABEventListener.m_skus.Count)
        {
            for (int i = 0; i < GoogleIABEventListener.m_skus.Count; ++i)
            {
                if (productKey == GoogleIABEventListener.m_skus[i].productId)
                {
                    string result = GoogleIABEventListener.m_skus[i].price;
                    return result;

                }
            }
        }
        return string.Empty;
    }

    private void AndroidRestoreProducts()
    {
        if (!this.m_restoredAndroidPurchases &&
            null != GoogleIABEventListener.m_purchases &&
            0 < GoogleIABEventListener.m_purchases.Count)
        {
            for (int i = 0; i < GoogleIABEventListener.m_purchases.Count; ++i)
            {
                this.UnlockProduct(GoogleIABEventListener.m_purchases[i].productId);
            }
            this.m_restoredAndroidPurchases = true;
        }
    }

    private bool UnlockProduct(string a_ident)
    {
        // An identifier that is already in the list returns false and leaves PlayerPrefs
        // unchanged; a new one is added and saved as 1.
        foreach (string boughtIdent in m_boughtProductIdents)
            if (boughtIdent == a_ident)
                return false;
        
        this.m_boughtProductIdents.Add(a_ident);

        PlayerPrefs.SetInt(a_ident, 1);
        return true;
    }
    

    private string GetProductKey(eProduct a_product)
    {
        // An enum value with no mapping, such as PRODUCTCOUNT, yields an empty string.
        if (this.m_productKeys.Contains(a_product))
        {
            return (string)this.m_productKeys[a_product];
        }
        return string.Empty;
    }

}
