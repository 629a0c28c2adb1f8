using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    /// <summary>
    /// Offers to continue a lost level after a rewarded video; counts down and skips to a reload
    /// of the level when time runs out.
    /// </summary>
    class UIRevive : Scene
    {
        [SerializeField]
        Text countDownText;

        float timeLeft;
        bool watching;

        public override void Init(object data)
        {
            timeLeft = Singleton<Config>.Instance.ContinueCountDownTime;
            watching = false;
            countDownText.text = timeLeft.ToString();
        }

        void Update()
        {
            // The countdown waits while the video is on.
            if (watching)
                return;

            timeLeft -= Time.deltaTime;
            countDownText.text = Mathf.CeilToInt(Mathf.Max(timeLeft, 0)).ToString();
            if (timeLeft <= 0)
                Skip();
        }

        public void Continue()
        {
            watching = true;
            Singleton<Ads>.Instance.ShowRewardedVideo("revive", (state) =>
            {
                watching = false;
                if (state == RewardedVideoState.Watched)
                {
                    Singleton<SceneManager>.Instance.CloseScene(SceneID.Revive);
                    Gameplay.Instance.Revive();
                }
            });
        }

        public void Skip()
        {
            Singleton<SceneManager>.Instance.CloseScene(SceneID.Revive);
            Singleton<SceneManager>.Instance.ShowLoading(false, 1.0f, () =>
            {
                Singleton<SceneManager>.Instance.ReloadScene(SceneID.Gameplay, null);
            });
        }
    }
}
