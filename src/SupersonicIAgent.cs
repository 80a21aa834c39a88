/*
 * Declares what an ad agent must offer: session start, pause and resume, user age and gender, plus
 * setup, availability checks and display for rewarded video, interstitial and offerwall ads.
 */
using UnityEngine;

public interface SupersonicIAgent
{
   void start();

   void onResume();

   void onPause();

   void setAge(int age);

   void setGender(string gender);

   //Rewarded Video Function
   void initRewardedVideo(string appKey, string userId);

   void showRewardedVideo();

   bool isRewardedVideoAvailable();

   void showRewardedVideo(string placementName);

   SupersonicPlacement getPlacementInfo(string name);

   //Interstitial Function
   void initInterstitial(string appKey, string userId);

   void showInterstitial();

   bool isInterstitialAdAvailalbe();

   //Offer wall Function
   void initOfferwall(string appKey, string userId);

   void showOfferwall();

   bool isOfferwallAvailable();

   void getOfferwallCredits();

}
