/*
 * Buys in-app products through Store.Purchase, with one method per product id, and handles every
 * result in PurchaseResult. A paid, known product sets its flag on DataBase and saves it, then
 * tells the item last marked by MarkInventoryItem that the purchase is done.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour
{
    public static Purchaser singleton;

    const string eliteProduct = "elite";
    const string fragGrenadeProduct = "frag_grenade";
    const string incendiaryGrenadeProduct = "incendiary_grenade";
    const string deluxTracerProduct = "delux_tracer";
    const string allFeaturesProduct = "all_features";

    InventoryItem markedItem;

    void Awake()
    {
        singleton = this;
    }

    public void MarkInventoryItem(InventoryItem item)
    {
        // The mark is never cleared, so a later purchase also completes this item unless another
        // item is marked.
        markedItem = item;
    }

    public void BuyElite()
    {
        Store.Purchase(eliteProduct, PurchaseResult);
    }

    public void BuyFragGrenade()
    {
        Store.Purchase(fragGrenadeProduct, PurchaseResult);
    }

    public void BuyIncendiaryGrenade()
    {
        Store.Purchase(incendiaryGrenadeProduct, PurchaseResult);
    }

    public void BuyDeluxTracer()
    {
        Store.Purchase(deluxTracerProduct, PurchaseResult);
    }

    public void BuyAllFeatures()
    {
        Store.Purchase(allFeaturesProduct, PurchaseResult);
    }

    void PurchaseResult(string productId, bool paid)
    {
        // An unpaid result is only logged, so no flag, save or item change happens.
        if (!paid)
        {
            Debug.Log("Purchase not completed: " + productId);
            return;
        }

        switch (productId)
        {
            case eliteProduct:
                DataBase.dataBaseScript.elite = true;
                break;
            case fragGrenadeProduct:
                DataBase.dataBaseScript.frag = true;
                break;
            case incendiaryGrenadeProduct:
                DataBase.dataBaseScript.incendiary = true;
                break;
            case deluxTracerProduct:
                DataBase.dataBaseScript.deluxTracer = true;
                break;
            case allFeaturesProduct:
                DataBase.dataBaseScript.allFeatures = true;
                break;
            // An unknown product id returns here, before the save and without completing the
            // marked item.
            default:
                return;
        }

        DataBase.dataBaseScript.Save();

        // No item may have been marked, or the marked one may have been destroyed; in both cases
        // the test is false and only the saved flag remains.
        if (markedItem)
        {
            markedItem.BuyComplete();
        }
    }
}
