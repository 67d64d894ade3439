/*
 * Runs a rewarded-video ad flow for an inventory item. WatchAdsRequest stores the item and shows a
 * reminder panel. StartAds hides every ad panel and plays the ad, or shows the failed panel if no
 * ad was ready. HandleShowResult shows a finished or failed panel, and calls the item's
 * AdsFinished only when the ad was watched to the end. Initialization is retried every five
 * seconds, and readiness is polled every frame.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class AdsManager : MonoBehaviour
{
    public static AdsManager singleton;
    public GameObject sureWin;
    public GameObject adsRemind;
    public GameObject adsFinished;
    public GameObject adsFailed;

    bool adsReadyUnity;
    InventoryItem inventoryItem;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        // "AdsEnableCheck" is invoked by name, so renaming that method silently stops the retries.
        InvokeRepeating("AdsEnableCheck", 5.0f, 5.0f);
    }

    void Update()
    {
        // ShowRewardedVideo and CheckReady read this cached value from the latest frame.
        adsReadyUnity = Advertisement.IsReady("rewardedVideo");
    }

    void AdsEnableCheck()
    {
        if(!Advertisement.isInitialized)
        {
            Debug.Log("AdsInitializedWithScript");
            // The second argument turns test mode off.
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
    }
    
    void ShowRewardedVideo()
    {
        if (adsReadyUnity)
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            sureWin.SetActive(true);
            adsFailed.SetActive(true);
        }
    }
    /// <summary>
    /// A skipped ad is handled the same as a failed one: no reward without a finished view.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                sureWin.SetActive(true);
                adsFailed.SetActive(true);
                break;
            case ShowResult.Finished:
                sureWin.SetActive(true);
                adsFinished.SetActive(true);
                // This relies on WatchAdsRequest having set inventoryItem first.
                inventoryItem.AdsFinished();
                break;
            case ShowResult.Skipped:
                sureWin.SetActive(true);
                adsFailed.SetActive(true);
                break;
        }
    }
    
    public void WatchAdsRequest(InventoryItem _inventoryItem)
    {
        inventoryItem = _inventoryItem;

        sureWin.SetActive(true);
        adsRemind.SetActive(true);
    }

    public void DisableAdsUI()
    {
        sureWin.SetActive(false);
        adsRemind.SetActive(false);
        adsFinished.SetActive(false);
        adsFailed.SetActive(false);
    }

    public void StartAds()
    {
        DisableAdsUI();

        ShowRewardedVideo();
    }

    public bool CheckReady
    {
        get
        {
            return adsReadyUnity == true && adsReadyUnity;
        }
    }
}
