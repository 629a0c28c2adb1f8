/*
 * Persistent overlay that shows the coin count and slides the coin panel in or out. The static
 * Show, Hide and coin-info methods can be called before the overlay exists: they open the GlobalUI
 * scene once and record the wanted visibility in a static flag. Update compares that flag with the
 * panel's state and starts a slide only when none is running, so the last request made during a
 * slide is applied after it. Coin text follows Profile through coin-change and profile-reload
 * events.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
	class UIGlobal : Scene
	{
		/// <summary>
		/// Set by the first CheckInit or by Awake and never cleared, so the scene is opened at most
		/// once.
		/// </summary>
		static bool initialized = false;
		/// <summary>
		/// Requested coin-panel visibility, read by Update; starts as shown.
		/// </summary>
		static bool showCoinInfo = true;

		static UIGlobal instance = null;
		
		[SerializeField]
		Text coinText;
		
		[SerializeField]
		Text coinTextShadow;
		
		[SerializeField]
		RectTransform coinTransform;

        bool coinInfoVisible = false;
        bool animatingCoinInfo = false;
        
        /// <summary>
        /// Writes n straight to both texts without touching Profile, and does nothing before Awake
        /// sets instance.
        /// </summary>
        public static void ShowCointAmount(int n)
        {
            if (instance != null)
            {
                instance.coinText.text = n.ToString();
                instance.coinTextShadow.text = n.ToString();
            }
        }

        void Awake()
        {
            initialized = true;
            instance = this;

            if(SceneManager.Initialized)
            {
                // With SceneManager already initialized, the panel starts at the hidden position,
                // y 100, matching coinInfoVisible being false.
                coinTransform.anchoredPosition = new Vector2(0,  100);
            }
        }

		void OnEnable()
		{
			Singleton<EventManager>.Instance.Subscribe(EventType.CoinAmountChanged, OnCoinAmountChanged);
			Singleton<EventManager>.Instance.Subscribe(EventType.ProfileReloaded, OnProfileReloaded);
			
			// Refreshes the text at once, since no event may arrive until coins change.
			OnCoinAmountChanged(null);
		}

		void OnDisable()
		{
			var eventManager = Singleton<EventManager>.Instance;
            if(eventManager != null)
            {
                eventManager.Unsubscribe(EventType.CoinAmountChanged, OnCoinAmountChanged);
                eventManager.Unsubscribe(EventType.ProfileReloaded, OnProfileReloaded);
            }
		}
		
		public override void OnBackButtonPressed ()
		{
			Gameplay.Instance.HideScore(true);
			Singleton<SceneManager>.Instance.OpenScene(SceneID.Home, null, SceneOpenType.Additive);
		}
		
		void OnProfileReloaded(object data)
		{
			OnCoinAmountChanged(null);
		}
		
		void OnCoinAmountChanged(object data)
		{
			coinText.text = Singleton<Profile>.Instance.CoinAmount.ToString();
			coinTextShadow.text = coinText.text;
		}

        void AnimateCoinInfoIn()
        {
            coinInfoVisible = true;
            animatingCoinInfo = true;

            coinTransform.DOAnchorPos(new Vector2(0, 0), 0.3f)
            .onComplete = () =>
            {
                animatingCoinInfo = false;
            };
        }

        void AnimateCoinInfoOut()
        {
            coinInfoVisible = false;
            animatingCoinInfo = true;

            coinTransform.DOAnchorPos(new Vector2(0, 100), 0.3f)
            .onComplete = () =>
            {
                animatingCoinInfo = false;
            };
        }

		static void CheckInit()
		{
			if(!initialized)
			{
				// The flag is set before the scene is opened, so repeated calls made before the
				// overlay's Awake open it only once.
				initialized = true;
				Singleton<SceneManager>.Instance.OpenScene(SceneID.GlobalUI, null, SceneOpenType.Additive);
			}
		}

		/// <summary>
		/// Show and ShowCoinInfo have the same effect, as do Hide and HideCoinInfo.
		/// </summary>
		public static void Show()
		{
			CheckInit();
			showCoinInfo = true;
		}
		
		public static void Hide()
		{
			CheckInit();
			showCoinInfo = false;
		}

		public static void ShowCoinInfo()
		{
			CheckInit();
			showCoinInfo = true;
		}
		
		public static void HideCoinInfo()
		{
			CheckInit();
			showCoinInfo = false;
		}
		
		public override void AnimateIn()
		{
			StartCoroutine(WaitInAnimation());
		}
		
		public override void AnimateOut()
		{
			StartCoroutine(WaitOutAnimation());
		}

		/// <summary>
		/// No tween runs here; the fixed 0.3 s wait equals the coin slide duration before reporting
		/// to SceneManager.
		/// </summary>
		IEnumerator WaitInAnimation()
        {
            yield return new WaitForSeconds(0.3f);
            Singleton<SceneManager>.Instance.OnSceneAnimatedIn(this);
        }

        IEnumerator WaitOutAnimation()
        {
            yield return new WaitForSeconds(0.3f);
            Singleton<SceneManager>.Instance.OnSceneAnimatedOut(this);
        }

        void Update()
        {
            // Example: calling Hide then Show during a slide-in leaves showCoinInfo true; when the
            // slide ends, the panel already matches, so nothing starts.
            if (!animatingCoinInfo)
            {
                if (coinInfoVisible != showCoinInfo)
                {
                    if (showCoinInfo)
                        AnimateCoinInfoIn();
                    else
                        AnimateCoinInfoOut();
                }
            }
        }
    }
}
