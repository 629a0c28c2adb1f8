/*
 * Level-complete screen. Init fills the level, score, best score and ad-reward texts from Profile
 * and Config and shows at most one offer button, while OnEnable subscribes to VIP changes that
 * toggle the no-ads button and the border animation. AnimateIn and AnimateOut tween three panels
 * and report to SceneManager when the bottom panel's tween ends. Button handlers show ads, buy
 * VIP, open the shop, or close this screen and reload gameplay behind a loading screen.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
	class UIComplete : Scene
	{
		[SerializeField]
		Text        levelText;
		
		[SerializeField]
		Text        scoreText;
		
		[SerializeField]
		Text        bestScoreText;
		
		[SerializeField]
		RectTransform nextButton;
		
		[SerializeField]
		Button      noAdsButton;
		
		[SerializeField]
		GameObject  unlockButton;
		
		[SerializeField]
		GameObject  watchRewardButton;
		
		[SerializeField]
		Text        rewardCoinText;
		
		[SerializeField]
		GameObject  borderAnimation;

		[SerializeField]
		RectTransform top;

		[SerializeField]
		RectTransform mid;

		[SerializeField]
		RectTransform bot;

		float animationTime = 0.5f;

		GunSkin nextGunSkin;
		GunSkin newGunSkin;

		public override void Init(object data)
		{
			base.Init(data);

			// All offer buttons start hidden, so only the branch taken below shows one.
			noAdsButton.gameObject.SetActive(false);
			unlockButton.SetActive(false);
			watchRewardButton.SetActive(false);

			borderAnimation.SetActive(true);

			rewardCoinText.text = Singleton<Config>.Instance.AdReward.ToString();
			levelText.text = "LEVEL " + Singleton<Profile>.Instance.Level;
			scoreText.text = Singleton<Profile>.Instance.Score.ToString();
			bestScoreText.text = "BEST: " + Singleton<Profile>.Instance.HighScore;
            
            // The unlock offer wins when coins cover the gun price and some skin is still locked;
            // returning here keeps the no-ads and reward buttons hidden.
            if(Singleton<Profile>.Instance.CoinAmount >= Singleton<Config>.Instance.GunPrice && !Singleton<ShopManager>.Instance.IsFullUnlock())
            {
            	unlockButton.SetActive(true);
            	return;
            }
			
			// Otherwise a non-VIP player is offered ad removal and a VIP player a rewarded video.
			if(!Singleton<Profile>.Instance.VIP)
			{
				noAdsButton.gameObject.SetActive(true);
			}
			else
			{
				watchRewardButton.SetActive(true);
            }
		}

		void OnEnable()
		{
			Singleton<EventManager>.Instance.Subscribe(EventType.VipChanged, OnVipChanged);

			OnVipChanged(null);
		}

		void OnDisable()
		{
			var eventManager = Singleton<EventManager>.Instance;
            if(eventManager != null)
			{
				eventManager.Unsubscribe (EventType.VipChanged, OnVipChanged);
			}
		}
		
		public override void AnimateIn ()
		{
			// Panels start off-screen, the top one 530 above and the bottom one 930 below their
			// rest position, with the middle scaled to zero; all reach rest in animationTime.
			top.anchoredPosition = new Vector2(0, 530.0f);
			mid.localScale = Vector2.zero;
			bot.anchoredPosition = new Vector2(0, -930.0f);
			
			top.DOAnchorPosY(0.0f, animationTime);
			
			// The middle overshoots to 1.1 and settles to 1.0 in a further 0.1 s, so it may still
			// be settling when the bottom tween reports the scene animated in.
			mid.DOScale(1.1f, animationTime).OnComplete(()=>{
				mid.DOScale(1.0f, 0.1f);
			});
			
			bot.DOAnchorPosY(0.0f, animationTime).OnComplete(()=>{
				Singleton<SceneManager>.Instance.OnSceneAnimatedIn(this);
			});
		}

		public override void AnimateOut ()
		{
			top.DOAnchorPosY(530.0f, animationTime);
			
			mid.DOScale(1.1f, animationTime).OnComplete(()=>{
				mid.DOScale(0.0f, 0.05f);
			});
			
			// As in AnimateIn, only the bottom panel's tween signals SceneManager.
			bot.DOAnchorPosY(-930.0f, animationTime).OnComplete(()=>{
				Singleton<SceneManager>.Instance.OnSceneAnimatedOut(this);
			});
		}

		void OnVipChanged(object data)
		{
			noAdsButton.gameObject.SetActive (!Singleton<Profile>.Instance.VIP);
			borderAnimation.SetActive (!Singleton<Profile>.Instance.VIP);
		}

		public void Next()
		{
	        // The interstitial is requested before the scene closes; gameplay reloads only in the
	        // loading screen's callback.
	        Singleton<Ads>.Instance.ShowInterstitial();

			Singleton<SceneManager>.Instance.CloseScene(SceneID.Complete);

			Singleton<SceneManager>.Instance.ShowLoading(false, 1.0f, ()=>{
				Singleton<SceneManager>.Instance.ReloadScene(SceneID.Gameplay, null);
			});
		}
		
		public void NoAds()
		{
			Singleton<Analytics>.Instance.LogEvent("remove_ads_at_complete");
			Singleton<IAP>.Instance.PurchaseVip();
		}

		public void WatchReward()
		{
			// Coins are added only if the video reports Watched; the analytics event below is
			// logged as soon as the request is made, whatever the outcome.
			Singleton<Ads>.Instance.ShowRewardedVideo("revive", (state)=>{
				if(state == RewardedVideoState.Watched)
				{
					Singleton<Profile>.Instance.CoinAmount += Singleton<Config>.Instance.AdReward;
				}
			});
			
			Singleton<Analytics>.Instance.LogEvent("watch_video_at_complete");
		}

		public void OpenShop()
		{
            Singleton<SceneManager>.Instance.CloseScene(SceneID.Complete);
            Singleton<SceneManager>.Instance.OpenScene(SceneID.Shop, null, SceneOpenType.Additive);
		}
	}
}
