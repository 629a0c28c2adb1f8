/*
 * Hands out fresh instances of game object templates and shared data assets. Each serialized field
 * can be set in the inspector; if it is null, first use loads it from Resources under a fixed name
 * and caches it in the field. The New methods clone the cached template with Instantiate, while
 * the color data and the layer list are returned as the shared asset, not copied.
 */
using UnityEngine;

namespace Brasanix
{
    class AssetManager : Singleton<AssetManager>
    {
        [SerializeField]
        private AnimationCurve animationCurve;

        [SerializeField]
        private Layer layer;

        [SerializeField]
        private SubLevel sublevel;

        [SerializeField]
        private Level level;

        [SerializeField]
        private Obstacle obstacle;

        [SerializeField]
        private ObstacleGroup obstacleGroup;

        [SerializeField]
        private GameObject cylinder;

        [SerializeField]
        private ColorData colorData;

        [SerializeField]
        private LayerList layerList;

        [SerializeField]
        private Coin coinObject;

        [SerializeField]
        private StringList towerList;

        [SerializeField]
        private StringList landscapeList;

        /// <summary>
        /// The template is cached, so later calls skip the Resources lookup.
        /// </summary>
        public Layer NewLayer()
        {
            if (layer == null)
            {
                layer = Resources.Load<Layer>("Layer");
            }

            return Instantiate<Layer>(layer);
        }

        public SubLevel NewSubLevel()
        {
            if (this.sublevel == null)
            {
                this.sublevel = Resources.Load<SubLevel>("SubLevel");
            }
            
            return Instantiate<SubLevel>(this.sublevel);
        }

        public Level NewLevel()
        {
            if (this.level == null)
            {
                this.level = Resources.Load<Level>("Level");
            }
            
            return Instantiate<Level>(this.level);
        }

        public Obstacle NewObstacle()
        {
            if (obstacle == null)
            {
                obstacle = Resources.Load<Obstacle>("Obstacle");
            }

            return Instantiate<Obstacle>(obstacle);
        }

        public ObstacleGroup NewObstacleGroup()
        {
            if (obstacleGroup == null)
            {
                obstacleGroup = Resources.Load<ObstacleGroup>("ObstacleGroup");
            }

            return Instantiate<ObstacleGroup>(obstacleGroup);
        }

        /// <summary>
        /// Private: only NewCylinder uses this template, and only as a clone.
        /// </summary>
        private GameObject Cylinder
        {
            get
            {
                if (cylinder == null)
                {
                    cylinder = Resources.Load<GameObject>("Cylinder");
                }

                return cylinder;
            }
        }

        /// <summary>
        /// Each call builds a new mesh with Geometry.ArcCylinder for the given radius and height
        /// and sets it as this instance's sharedMesh.
        /// </summary>
        public GameObject NewCylinder(float radius, float height)
        {
            var cylinderInstance = Instantiate<GameObject>(Cylinder);
            cylinderInstance.GetComponent<MeshFilter>().sharedMesh = Geometry.ArcCylinder(0, 360, 0, radius, height);
            return cylinderInstance;
        }

        /// <summary>
        /// colorIndex wraps over the pattern's colors: with 4 colors, index 6 gives 6 % 4 = 2.
        /// patternIndex does not wrap, and a negative colorIndex gives a negative remainder and an
        /// out-of-range index.
        /// </summary>
        public Color GetColor(int patternIndex, int colorIndex)
        {
            if (colorData == null)
                colorData = Resources.Load<ColorData>("ColorData");

            return colorData.colorPatterns[patternIndex].Colors[colorIndex % colorData.colorPatterns[patternIndex].Colors.Length];
        }

        /// <summary>
        /// Same lazy load as GetColor; the caller gets the shared asset.
        /// </summary>
        public ColorData GetColorData
        {
            get
            {
                if (colorData == null)
                    colorData = Resources.Load<ColorData>("ColorData");

                return colorData;
            }
        }

        public LayerList LayerList
        {
            get
            {
                if (layerList == null)
                {
                    layerList = Resources.Load<LayerList>("LayerList");
                }

                return layerList;
            }
        }

        public Coin NewCoinObject()
        {
            if (coinObject == null)
            {
                coinObject = Resources.Load<Coin>("Coin");
            }

            return Instantiate<Coin>(coinObject);
        }
    }
}
