/*
 * Shows a row with the current level number, one dot per sub-level and the next level number, and
 * fills dots as Step moves through sub-levels. Awake creates ten hidden dots in a pool. Init moves
 * the needed dots into the layout container and sends the rest back to the pool. Init must run
 * before Step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Brasanix
{
    public class LevelProgressUI : MonoBehaviour
    {
        [SerializeField]
        private Text levelText1 = default;
        [SerializeField]
        private Text levelText2 = default;
        [SerializeField]
        private ProgressDot dotPrefab = default;
        [SerializeField]
        private RectTransform pool = default;
        [SerializeField]
        private HorizontalLayoutGroup container = default;

        private int current;
        private LevelData levelData;
        private List<ProgressDot> dots = new List<ProgressDot>();

        private void Awake()
        {
            dotPrefab.gameObject.SetActive(false);
            // The pool is fixed at ten dots, created once and reused on every Init.
            for (int i = 0; i < 10; i++)
            {
                ProgressDot dot = Instantiate(dotPrefab, pool);
                dots.Add(dot);
                dot.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            _ = Singleton<EventManager>.Instance;
        }

        public void Init(LevelData levelData)
        {
            this.levelData = levelData;
            levelText1.text = Singleton<Profile>.Instance.Level.ToString();
            // The level labels' parents move into the same layout container as the dots, so the
            // horizontal group lays them all out together.
            levelText1.rectTransform.parent.SetParent(container.transform);
            for (int i = 0; i < levelData.subLevels.Length; i++)
            {
                dots[i].transform.SetParent(container.transform, false);
                dots[i].gameObject.SetActive(true);
                // Init clears each dot's fill, so dots filled in an earlier level start empty
                // again.
                dots[i].Init();
            }
            for (int i = levelData.subLevels.Length; i < dots.Count; i++)
            {
                dots[i].transform.SetParent(pool, false);
                dots[i].gameObject.SetActive(false);
            }
            levelText2.text = (Singleton<Profile>.Instance.Level + 1).ToString();
            levelText2.rectTransform.parent.SetParent(container.transform);
            SetCurrent(0);
        }

        private void SetCurrent(int index)
        {
            current = index;
            // Dots are never emptied here, so every earlier dot stays filled and the row reads as
            // progress so far.
            dots[current].Show();
        }

        /// <summary>
        /// With three sub-levels, Init fills dot 0 and two Steps fill dots 1 and 2. The third Step
        /// reaches 3 and calls Finish instead.
        /// </summary>
        public void Step()
        {
            current++;
            if (current >= levelData.subLevels.Length)
            {
                Finish();
                return;
            }

            SetCurrent(current);
        }

        private void Finish()
        {
            // The next-level label and its background are recoloured to mark the level as done.
            levelText2.color = Color.black;
            levelText2.transform.parent.GetComponent<Image>().color = Color.white;
        }
    }
}
