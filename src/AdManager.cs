using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds one interstitial; both a load failure and closing the ad lead to the World_Select scene.
/// </summary>
public class AdManager : MonoBehaviour
{

  public static AdManager instance = null;              //Static instance of AdManager which allows it to be accessed by any other script.
  private InterstitialAd interstitial;
                                                        //Awake is always called before any Start functions
  void Awake()
  {
    //Check if instance already exists
    if (instance == null)

      //if not, set instance to this
      instance = this;

    //If instance already exists and it's not this:
    else if (instance != this)

      //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of an AdManager.
      Destroy(gameObject);
    string appId = Constants.ADMOB_ANDROID_ID;

    // Initialize the Google Mobile Ads SDK.
    MobileAds.Initialize(appId);
    // Loading starts at once, and HandleOnAdLoaded shows the ad as soon as it arrives.
    loadInterstitialAd();
  }

  public void loadInterstitialAd()
  {
    string adUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID_PLACEHOLDER";

    // Release the previous ad before replacing it, so a second call does not leave an old ad and
    // its handlers attached.
    if (interstitial != null)
    {
      interstitial.Destroy();
    }
    // Initialize an InterstitialAd.
    this.interstitial = new InterstitialAd(adUnitId);
    // Called when an ad request has successfully loaded.
    this.interstitial.OnAdLoaded += HandleOnAdLoaded;
    // Called when an ad request failed to load.
    this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
    // Called when an ad is shown.
    this.interstitial.OnAdOpening += HandleOnAdOpened;
    // Called when the ad is closed.
    this.interstitial.OnAdClosed += HandleOnAdClosed;
    // Called when the ad click caused the user to leave the application.
    this.interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

    // Create an ad request.
    AdRequest request = CreateAdRequest();
    // Load the interstitial with the request.
    this.interstitial.LoadAd(request);
  }

  public void showInterstitial()
  {
    // When nothing is loaded this does nothing, and no scene change follows from here.
    if (interstitial.IsLoaded())
    {
      interstitial.Show();
    }
  }

  // The ad goes with the scene that holds it, so no late event reaches this destroyed component.
  void OnDestroy()
  {
    if (interstitial != null)
    {
      interstitial.Destroy();
    }
  }

  #region IntersitialAd callback handlers
  public void HandleOnAdLoaded(object sender, System.EventArgs args)
  {
    // Shows immediately on load, without waiting for showInterstitial.
    interstitial.Show();
  }

  public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    // A failed load still sends the player to world selection instead of leaving them waiting.
    SceneManager.LoadScene("Scenes/World_Select");
  }

  public void HandleOnAdOpened(object sender, System.EventArgs args)
  {
    print("HandleAdOpened event received");
  }

  public void HandleOnAdClosed(object sender, System.EventArgs args)
  {
    // Closing the ad is the other path back to world selection.
    SceneManager.LoadScene("Scenes/World_Select");
  }

  public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
  {
    print("HandleAdLeftApplication event received");
  }

  #endregion

  // Returns an ad request with custom ad targeting.
  private AdRequest CreateAdRequest()
  {
    // Listed test devices receive test ads; "game" is sent as a targeting keyword.
    return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER")
            .AddKeyword("game")
            .Build();
  }
}
