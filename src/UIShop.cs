/*
 * Shop scene for gun skins. Init shows the price and reward and enables random unlock when it is
 * affordable, OnEnable binds item views to ShopManager's skins, and AnimateIn and AnimateOut slide
 * the panel horizontally. UnlockRandom buys a random locked skin through its item view, WatchAd
 * grants coins for a watched video, and Close reloads gameplay behind a loading screen.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    internal class UIShop : Scene
    {
        [SerializeField]
        private ShopItemView[] gunItems;

        [SerializeField]
        private CanvasGroup background;
        
        [SerializeField]
        private RectTransform animation;

        [SerializeField]
        Text priceText;
        
        [SerializeField]
        Text rewardText;
        
        [SerializeField]
        Button unlockRandomButton;

        public override void Init(object data)
        {
            priceText.text = Singleton<Config>.Instance.GunPrice.ToString();
            rewardText.text = Singleton<Config>.Instance.AdReward.ToString();
            
            if(CanUnlock())
            {
                unlockRandomButton.interactable = true;
			}
            else
                unlockRandomButton.interactable = false;
        }

        void OnEnable()
        {
            // Binds exactly nine views, so gunItems and GunSkins must each hold at least nine
            // entries, with view i showing skin i.
            for (int i = 0; i < 9; ++i)
            {
                gunItems[i].Set(Singleton<ShopManager>.Instance.GunSkins[i]);
            }
        }
        
        public override void AnimateIn()
		{
            // Starts 1080 units to the right and eases to the origin in 0.3 s before reporting to
            // SceneManager.
            animation.anchoredPosition = new Vector2(1080, 0);
            animation.DOAnchorPos(Vector2.zero, 0.3f).SetEase(Ease.InCubic).OnComplete(()=>{
                Singleton<SceneManager>.Instance.OnSceneAnimatedIn(this);
            });
		}

		public override void AnimateOut()
		{
            animation.anchoredPosition = Vector2.zero;
            animation.DOAnchorPos(new Vector2(1080, 0), 0.3f).SetEase(Ease.InCubic).OnComplete(()=>{
                Singleton<SceneManager>.Instance.OnSceneAnimatedOut(this);
            });
		}

        /// <summary>
        /// True when coins reach the gun price and ShopManager reports some skin still locked; for
        /// example, a price of 100 and 150 coins with a locked skin gives true.
        /// </summary>
        private bool CanUnlock()
        {
            if (Singleton<Profile>.Instance.CoinAmount < Singleton<Config>.Instance.GunPrice)
                return false;
            
            return !Singleton<ShopManager>.Instance.IsFullUnlock();
        }

        public void UnlockRandom()
        {
            if (Singleton<Profile>.Instance.CoinAmount < Singleton<Config>.Instance.GunPrice)
            {
                return;
            }

            // Collects the indices of unowned skins; these also index gunItems, relying on the
            // same order as in OnEnable.
            var listLock = new List<int>(10);
            for (int i = 0; i < Singleton<ShopManager>.Instance.GunSkins.Count; ++i)
            {
                if (!Singleton<Profile>.Instance.GunSkinOwned(Singleton<ShopManager>.Instance.GunSkins[i].id))
                    listLock.Add(i);
            }

            if (listLock.Count <= 0)
            {
                return;
            }
            else if (listLock.Count == 1)
            {
                gunItems[listLock[0]].Buy();
            }
            else
            {
                var index = UnityEngine.Random.Range(0, listLock.Count);
                gunItems[listLock[index]].Buy();
            }
        }
        
        public void WatchAd()
        {
            Singleton<Ads>.Instance.ShowRewardedVideo("Shop", (result) => {
                if(result != RewardedVideoState.Watched)
                    return;
            
            	// Runs when the video finishes, after the analytics event below has already been
            	// logged; it only ever enables the unlock button.
            	Singleton<Profile>.Instance.CoinAmount += Singleton<Config>.Instance.AdReward; 
            
            	if(CanUnlock())
            	{
                	unlockRandomButton.interactable = true;
				}
            });
            
            Singleton<Analytics>.Instance.LogEvent("watch_video_at_shop");
        }

        public void Close()
        {
            Singleton<SceneManager>.Instance.CloseScene(SceneID.Shop);
            Singleton<SceneManager>.Instance.ShowLoading(false, 1.0f, ()=>{
                Singleton<SceneManager>.Instance.ReloadScene(SceneID.Gameplay, null);
            });
        }

        public override void OnBackButtonPressed()
        {
            Close();
        }
    }
}
