/*
 * Runs one level as a sequence of towers. Init generates the level data and builds the first
 * SubLevel. NextSubLevel, called when a tower is cleared, either calls Win or hides the finished
 * tower and builds the next one. LevelData and SubLevelData hold the generated pattern lists that
 * SubLevel reads layer by layer.
 */
using System;
using UnityEngine;

namespace Brasanix
{
    public class Level : MonoBehaviour
    {
        public SubLevel CurrentSubLevel { get; private set; }

        public int SubLevelCount { get { return Data.subLevels.Length; } }
        public int SubLevelIndex { get; private set; }

        public LevelData Data { get; private set; }

        public void Init()
        {
            Data = LevelGenerator.NewLevel();
            Gameplay.Instance.LevelProgressUI.Init(Data);
            SubLevelIndex = 0;
            CreateSubLevel();
        }

        /// <summary>
        /// The fixed first level's data is a copy in the scene, so it is destroyed with the level.
        /// </summary>
        private void OnDestroy()
        {
            if (Data != null)
                Destroy(Data.gameObject);
        }

        private void CreateSubLevel()
        {
            // CurrentSubLevel is assigned before its Init because layer setup reads the pattern
            // back through CurrentSubLevel.
            CurrentSubLevel = Singleton<AssetManager>.Instance.NewSubLevel();
            CurrentSubLevel.transform.SetParent(transform, false);
            CurrentSubLevel.Init(Data.subLevels[SubLevelIndex]);

            Singleton<Analytics>.Instance.LogEvent($"tower_{Singleton<Profile>.Instance.Level}_{SubLevelIndex}_start");
        }

        public void NextSubLevel()
        {
            // The analytics event and the progress step refer to the tower just finished, so they
            // run before the index is incremented.
            Singleton<Analytics>.Instance.LogEvent($"tower_{Singleton<Profile>.Instance.Level}_{SubLevelIndex}_complete");

            Gameplay.Instance.LevelProgressUI.Step();

            Gameplay.Instance.ChangeBackground();
            SubLevelIndex++;

            if (SubLevelIndex >= SubLevelCount)
            {
                Gameplay.Instance.Win();
            }
            else
            {
                // The old tower is deactivated before CreateSubLevel replaces CurrentSubLevel.
                CurrentSubLevel.Vanish();
                CreateSubLevel();
                Gameplay.Instance.Resume();
            }
        }
    }

    [System.Serializable]
    public class SubLevelData
    {
        public PatternData[] layers;
    }

    public class LevelData : MonoBehaviour
    {
        public SubLevelData[] subLevels;
    }
}
