// Stand-in for UnityEngine: rendering as data only (meshes, renderers, materials, camera, light, particles); nothing is drawn.
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }

    public enum LightProbeUsage
    {
        Off,
        BlendProbes
    }

    public enum ReflectionProbeUsage
    {
        Off,
        BlendProbes
    }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];

        /// <summary>
        /// This does nothing in this stub, which keeps no bounds, unlike Unity, which recomputes
        /// the mesh bounds from the vertices.
        /// </summary>
        public void RecalculateBounds()
        {
        }
    }

    public class Shader : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader is ignored in this stub, unlike Unity, which builds the material from it.
        /// </summary>
        public Material(Shader shader)
        {
        }

        /// <summary>
        /// Only color and name are copied in this stub, unlike Unity, which copies the shader and
        /// all properties.
        /// </summary>
        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }

        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    // Each renderer starts with its own shared material; reading material makes a per-renderer copy once, as Unity does.
    public class Renderer : Component
    {
        [SerializeField] Material m_Material = new Material((Shader)null);
        [SerializeField] bool m_AllowOcclusionWhenDynamic = true;
        [SerializeField] ShadowCastingMode m_CastShadows = ShadowCastingMode.On;
        [SerializeField] bool m_ReceiveShadows = true;
        [SerializeField] LightProbeUsage m_LightProbeUsage = LightProbeUsage.BlendProbes;
        [SerializeField] ReflectionProbeUsage m_ReflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
        bool instanced;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                instanced = false;
            }
        }

        public Material material
        {
            get
            {
                if (!instanced && m_Material != null)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    instanced = true;
                }
                return m_Material;
            }
        }

        /// <summary>
        /// This always gives one material in this stub, unlike Unity, which gives an instance for
        /// every material slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } }

        public bool allowOcclusionWhenDynamic { get { return m_AllowOcclusionWhenDynamic; } set { m_AllowOcclusionWhenDynamic = value; } }
        public ShadowCastingMode shadowCastingMode { get { return m_CastShadows; } set { m_CastShadows = value; } }
        public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
        public LightProbeUsage lightProbeUsage { get { return m_LightProbeUsage; } set { m_LightProbeUsage = value; } }
        public ReflectionProbeUsage reflectionProbeUsage { get { return m_ReflectionProbeUsage; } set { m_ReflectionProbeUsage = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Camera : Behaviour
    {
        // The screen is 1080 x 1920, portrait.
        const float ScreenAspect = 1080f / 1920f;

        [SerializeField] float m_OrthographicSize = 5;
        float aspectValue = ScreenAspect;

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float aspect { get { return aspectValue; } set { aspectValue = value; } }

        public void ResetAspect()
        {
            aspectValue = ScreenAspect;
        }
    }

    public class Light : Behaviour
    {
        [SerializeField] float m_Intensity = 1;

        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
    }

    // Modules are handles: setting through a copy changes the live system.
    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] MinMaxCurve m_GravityModifier;
        [SerializeField] MinMaxCurve m_RateOverTime = 10;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>
        /// Play and Stop do nothing in this stub, unlike Unity, where they start and stop emission.
        /// No particles are simulated.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] float m_Constant;

            public float constant { get { return m_Constant; } }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve { m_Constant = constant };
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor { get { return system.m_StartColor; } set { system.m_StartColor = value; } }
            public MinMaxCurve gravityModifier { get { return system.m_GravityModifier; } set { system.m_GravityModifier = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime { get { return system.m_RateOverTime; } set { system.m_RateOverTime = value; } }
        }
    }
}
