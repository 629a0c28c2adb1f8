/*
 * Draws a two-colour vertical gradient on a hidden quad placed in front of the camera along local
 * z and stretched to fill its view. The two end colours are stored in fields; any change rebuilds
 * the quad's mesh with them as vertex colours. FadeTo tweens both colours over one second,
 * rebuilding the mesh at each step. With ExecuteInEditMode, OnEnable and Reset also run in the
 * editor, so the quad appears there as well.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    [ExecuteInEditMode]
    class GradientBackground : MonoBehaviour
    {
        [SerializeField] Camera camera;
        [SerializeField] Gradient gradient;
        [SerializeField] Shader shader;

        GameObject bgObj;
        private Color color0, color1;

        Mesh CreateMesh(Color color0, Color color1)
        {
            // A unit quad in the XY plane: its bottom corners take color0 and its top corners
            // color1, so the mesh blends between them from bottom to top.
            Mesh gradientMesh = new Mesh();

            Vector3[] vertices = new Vector3[4];
            vertices[2] = new Vector3(0.5f, 0.5f, 0);
            vertices[3] = new Vector3(-0.5f, 0.5f, 0);
            vertices[0] = new Vector3(-0.5f, -0.5f, 0);
            vertices[1] = new Vector3(0.5f, -0.5f, 0);

            var normals = new Vector3[4];
            normals[0] = normals[1] = normals[2] = normals[3] = -Vector3.forward;

            Vector2[] uvs = new Vector2[4];

            // The UVs are all zero, so the gradient rests on the vertex colours alone.
            uvs[0] = uvs[1] = uvs[2] = uvs[3] = Vector2.zero;

            Color[] colors = new Color[4];
            colors[0] = colors[1] = color0;
            colors[2] = colors[3] = color1;

            gradientMesh.vertices = vertices;
            // Clockwise when seen from negative z, matching the normals that point back toward a
            // camera looking along +z.
            gradientMesh.triangles = new int[6] { 0, 2, 1, 0, 3, 2 };
            gradientMesh.normals = normals;
            gradientMesh.uv = uvs;
            gradientMesh.colors = colors;

            return gradientMesh;
        }

        void OnEnable()
        {
            color0 = gradient.Evaluate(0);
            color1 = gradient.Evaluate(1);

            CreateOrGetBackgroundObject();
        }

        void Reset()
        {
            color0 = gradient.Evaluate(0);
            color1 = gradient.Evaluate(1);

            CreateOrGetBackgroundObject();
        }

        GameObject CreateGradientObject(float distance)
        {
            //Plane Object
            GameObject planeObj = new GameObject();
            planeObj.name = "GradientBackgroundObject";
            planeObj.transform.SetParent(transform, false);
            planeObj.transform.localRotation = Quaternion.identity;
            // Hidden from the hierarchy and inspector and never saved, so running in edit mode
            // adds nothing to the scene file.
            planeObj.hideFlags = (HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.DontSave);
            planeObj.layer = 9;
            planeObj.transform.localPosition = new Vector3(0, 0, distance);

            //Plane Mesh
            planeObj.AddComponent<MeshFilter>();
            planeObj.AddComponent<MeshRenderer>();

            //Plane Renderer
            CreateMeshRenderer(planeObj.transform);
            var material = new Material(shader);
            planeObj.GetComponent<MeshRenderer>().sharedMaterial = material;

            return planeObj;
        }

        void CreateOrGetBackgroundObject()
        {
            // Made only when missing, such as on first enable, then reused.
            if (bgObj == null)
            {
                bgObj = CreateGradientObject(100);
            }

            // Each call builds a new mesh, so every step of a FadeTo tween makes one; the old one
            // is destroyed at once, which edit mode allows too.
            DestroyImmediate(bgObj.GetComponent<MeshFilter>().sharedMesh);
            bgObj.GetComponent<MeshFilter>().sharedMesh = CreateMesh(color0, color1);

            SetMeshLocalScale();
        }

        protected virtual void CreateMeshRenderer(Transform _transform = null)
        {
            if (_transform == null)
            {
                _transform = transform;
            }

            var _meshRenderer = _transform.GetComponent<MeshRenderer>();
            _meshRenderer.allowOcclusionWhenDynamic = false;
            _meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            _meshRenderer.receiveShadows = false;
            _meshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            _meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        }

        public void UpdateGradient()
        {
            CreateOrGetBackgroundObject();
        }

        void SetMeshLocalScale()
        {
            // The view height is twice orthographicSize: with size 5 and aspect 0.5625 the quad
            // becomes 5.625 by 10. A z scale of 0 keeps it flat.
            camera.ResetAspect();
            float height = camera.orthographicSize * 2;
            bgObj.transform.localScale = new Vector3(height * camera.aspect, height, 0);
        }

        public void SetGradient(Gradient gradient)
        {
            this.gradient = gradient;
            UpdateGradient();
        }

        public void FadeTo(Gradient gradient)
        {
            var newColor0 = gradient.Evaluate(0);
            var newColor1 = gradient.Evaluate(1);
            // Copies the starting colours into locals, so each tween step blends from the same
            // start rather than from the value the step before just set.
            var color0 = this.color0;
            var color1 = this.color1;
            DOVirtual.Float(0, 1, 1, t =>
            {
                SetGradientColor(
                    Color.Lerp(color0, newColor0, t), 
                    Color.Lerp(color1, newColor1, t));
            });
        }

        public void SetGradientColor(Color color0, Color color1)
        {
            this.color0 = color0;
            this.color1 = color1;

            UpdateGradient();
        }
    }
}
