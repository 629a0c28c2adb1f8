/*
 * Builds a level's plan of towers and layers from the profile level. Level 1 clones a fixed
 * resource, levels 2 to 4 use 2, 3 and 4 towers, and later levels pick a random count. Each tower
 * takes its layer count from a small table and fills it with pattern clones filtered by level and
 * floor. Speed and obstacle size grow with how far the player is past each pattern's minimum
 * level.
 */
using System.Linq;
using UnityEngine;

namespace Brasanix
{
    internal class LevelGenerator
    {
        public static LevelData NewLevel()
        {
            // Zero-based level, used for pattern filtering and for difficulty scaling.
            int level = Singleton<Profile>.Instance.Level - 1;

            var levelData = new LevelData();

            // Integer Random.Range excludes its upper bound, so this picks 2 to MaxTowersInLevel
            // inclusive.
            int number = Random.Range(2, Singleton<Config>.Instance.MaxTowersInLevel + 1);

            switch (Singleton<Profile>.Instance.Level)
            {
                case 1:
                    levelData = MonoBehaviour.Instantiate<LevelData>(Resources.Load<LevelData>("Levels/Level1"));
                    return levelData;
                case 2:
                    number = 2;
                    break;
                case 3:
                    number = 3;
                    break;
                case 4:
                    number = 4;
                    break;
            }

            levelData.subLevels = new SubLevelData[number];

            // Layer count for each tower by tower index; every tower from index 4 onward gets 5.
            int[] subLevelLayerRange = { 3, 3, 4, 4, 5 };

            for (int i = 0; i < number; i++)
            {
                var currentSubLevel = levelData.subLevels[i] = new SubLevelData();
                var layersNumber = subLevelLayerRange[Mathf.Clamp(i, 0, 4)];

                currentSubLevel.layers = new PatternData[layersNumber];

                int index = 0;

                for (int j = 0; j < layersNumber; j++)
                {
                    // The floor passed in is the number of layers already placed, not j, so a slot
                    // with no matching pattern does not advance the floor.
                    var data = RandomLayerData(level, index);

                    if (data == null) continue;

                    currentSubLevel.layers[index] = data;
                    currentSubLevel.layers[index].speedScale = 1;
                    currentSubLevel.layers[index].portionScale = 1;

                    // Speed grows by 0.02 for each level past the pattern's minLevel and is capped
                    // between 1 and 2. For example, zero-based level 30 with minLevel 10 gives 1 +
                    // 20 × 0.02 = 1.4.
                    currentSubLevel.layers[index].speedScale = Mathf.Clamp(currentSubLevel.layers[index].speedScale + ((level - currentSubLevel.layers[index].minLevel) > 0 ? level - currentSubLevel.layers[index].minLevel : 0) * 0.02f, currentSubLevel.layers[index].speedScale, currentSubLevel.layers[index].speedScale * 2);
                    // Obstacle size grows by 0.005 per level with no cap, so the same example
                    // gives 1.1.
                    currentSubLevel.layers[index].portionScale = currentSubLevel.layers[index].portionScale + ((level - currentSubLevel.layers[index].minLevel) > 0 ? level - currentSubLevel.layers[index].minLevel : 0) * 0.005f;
                    
                    // Unless the pattern fixes its direction, the sign is flipped at random, which
                    // reverses the rotation.
                    if (!currentSubLevel.layers[index].fixedDirection)
                        currentSubLevel.layers[index].speedScale *= Random.Range(0, 2) == 1 ? 1 : -1;

                    index++;
                }

                // Slots left empty because no pattern matched are filled with clones of the first
                // list entry, with speed 1 and a random sign. Their portionScale is not reset
                // here.
                while (index < layersNumber)
                {
                    currentSubLevel.layers[index++] = MonoBehaviour.Instantiate<PatternData>(Singleton<AssetManager>.Instance.LayerList.layerList[0]);
                    currentSubLevel.layers[index - 1].speedScale = 1;
                    currentSubLevel.layers[index - 1].speedScale *= Random.Range(0, 2) == 1 ? 1 : -1;
                }
            }

            return levelData;
        }

        /// <summary>
        /// Matches patterns with minLevel at most level, maxLevel 0 (no upper bound) or at least
        /// level, and availableFloors either empty or containing the floor. It returns a clone of a
        /// random match, or null when there are none. The clone keeps NewLevel's scale edits off
        /// the shared asset.
        /// </summary>
        public static PatternData RandomLayerData(int level, int availableFloor)
        {
            var layers = Singleton<AssetManager>.Instance.LayerList.layerList.FindAll(
                x => (x.minLevel <= level && (x.maxLevel == 0 || x.maxLevel >= level))
                 && (x.availableFloors.Length == 0 || x.availableFloors.Contains(availableFloor))
            );

            if (!layers.IsNullOrEmpty())
            {
                return MonoBehaviour.Instantiate<PatternData>(layers.GetRandomElement());
            }
            else
                return null;
        }
    }
}
