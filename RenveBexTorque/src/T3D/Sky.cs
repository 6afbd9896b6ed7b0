/*
 * Draws a skybox as a cube of six textured faces that stays centered on the camera. The Sides
 * setter splits each path into a directory and a file name and builds a self-illuminating Material
 * for each face. OnLoaded adds the sky to the scene graph. The first Render builds a 24-vertex,
 * 24-index cube whose half-width is SkyDistance, so SkyDistance must be set before that first
 * frame. Each frame then draws the faces one by one with depth testing on and depth writes off.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RenveBex.Torque.Core;
using RenveBex.Torque.XNA;
using RenveBex.Torque.GFX;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.SceneGraph;
using RenveBex.Torque.T3D;
using RenveBex.Torque.TS;

namespace RenveBex.Torque.T3D
{
    public class Sky : TorqueObject, ISceneObject3D
    {
        #region Instance
        /// <summary>
        /// Holds the first Sky constructed; later instances do not replace it, and Instance is null
        /// until one exists.
        /// </summary>
        static Sky _instance = null;
        public static Sky Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Both stay null until _renderSky calls createVBIB on the first render; they are never
        /// rebuilt after that.
        /// </summary>
        private Resource<VertexBuffer> _vb;
        private Resource<IndexBuffer> _ib;

        /// <summary>
        /// Side i selects material i, which is drawn on the i-th group of four vertices in
        /// createVBIB's corner table.
        /// </summary>
        public enum SkySide
        {
            North=0,
            East,
            South,
            West,
            Top,
            Bottom,
        }

        private Material[] _skyMaterial = new Material[6];
        /// <summary>
        /// Directory part of each side's path; the file name is stored as the material's Name
        /// instead.
        /// </summary>
        private string[] _skyTexturePath = new string[6];
        /// <summary>
        /// Strings exactly as passed to Sides, before trimming and splitting, so the Sides getter
        /// returns the input unchanged.
        /// </summary>
        private string[] _skyRawTexturePath = new string[6];
        
        /// <summary>
        /// Half the cube's edge length; it is read only when the buffers are built, so changing it
        /// later does not resize the sky.
        /// </summary>
        float _skyDistance;

        public Sky()
        {
            if (_instance == null)
                _instance = this;
        }

        [System.Xml.Serialization.XmlIgnore]
        public Matrix Transform
        {
            get
            {
                // Always identity and the setter ignores writes; Render places the cube by
                // translating it to the camera instead.
                return Matrix.Identity;
            }
            set
            {
                ; // nada
            }
        }

        public Box3F WorldBox
        {
            get
            {
                Matrix identity = Matrix.Identity;
                // Spans ±1e9 on every axis so the sky's bounds cover effectively the whole scene;
                // the identity transform leaves the box unchanged.
                Box3F b = new Box3F(-1e9f, -1e9f, -1e9f, 1e9f, 1e9f, 1e9f);
                return Box3F.Transform(ref b, ref identity);
            }
        }

        public float SkyDistance
        {
            get
            {
                return _skyDistance;
            }
            set
            {
                _skyDistance = value;
            }
        }

        public string[] Sides
        {
            get
            {
                return _skyRawTexturePath;
            }
            // The array needs at least six entries, and none of them may be null, because the
            // indexer trims every non-empty value.
            set
            {
                _skyRawTexturePath = value;
                for (int i = 0; i < 6; i++)
                {
                    this[(SkySide)i] = _skyRawTexturePath[i];
                }
            }
        }

        public string this[SkySide side]
        {
            get
            {
                // Needs the side to have been assigned first, because the _skyMaterial entries
                // start out null.
                return _skyTexturePath[(int)side] + @"\" + _skyMaterial[(int)side].Name;
            }
            set
            {
                Int32 i = (int)side;
                // An empty string installs a default Material without setting its name or flags,
                // and leaves the side's directory unchanged.
                if (value == String.Empty)
                {
                    _skyMaterial[i] = new Material();
                    return;
                }
                value = value.Trim();
                
                //separate path from filename
                int slashIndex = value.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                // Falls back to a forward slash when the platform separator does not occur.
                if (slashIndex == -1) slashIndex = value.LastIndexOf("/");
                String skyTexturePath = String.Empty;
                String skyTextureName = value;
                // With no separator, the directory stays empty and the whole trimmed string
                // becomes the material name.
                if (slashIndex != -1)
                {
                    skyTexturePath = value.Substring(0, slashIndex);
                    skyTextureName = value.Substring(slashIndex + 1);
                }

                //Load up the material
                _skyTexturePath[i] = skyTexturePath; //path is per side
                _skyMaterial[i] = new Material();
                _skyMaterial[i].Name = skyTextureName;
                _skyMaterial[i].Flags = MaterialFlags.SelfIlluminating | MaterialFlags.NeverEnvMap;
            }
        }


        #region ISceneObject3D Members
        public bool Visible
        {
            get { return true; }
        }

        public float VisibilityLevel
        {
            get { return 1.0f; }
        }

        SceneContainerData _sceneContainerData = new SceneContainerData();
        [System.Xml.Serialization.XmlIgnore]
        public SceneContainerData SceneContainerData
        {
            get
            {
                return _sceneContainerData;
            }
            set
            {
                _sceneContainerData = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public OnCollisionDelegate OnCollision
        {
            get { return null; }
            set { /* nada */ }
        }

        public void Render(SceneRenderState srs)
        {
            Assert.Fatal(srs.Gfx != null, "doh");

            // The push and the later pop keep the camera-centered matrix from leaking into objects
            // rendered after the sky.
            srs.World.Push();

            Matrix mx = Matrix.Identity;
            // Centering the cube on the camera means that moving the camera never brings a face
            // any closer.
            mx.Translation = srs.CameraPosition;
            srs.World.LoadMatrix(mx);

            _renderSky(srs);

            srs.World.Pop();
        }
        #endregion

        public override void OnLoaded()
        {
            base.OnLoaded();
            BaseSceneGraph.Instance.AddObject(this);
        }

        public void createVBIB(GraphicsDevice d3d)
        {
            Assert.Fatal(_vb.IsNull, "doh");
            Assert.Fatal(_ib.IsNull, "doh");
            // Create vertex buffer 
            int maxsize = 24 * GFXVertexFormat.VertexSize;
            // Room for 24 vertices: 4 corners for each of the 6 faces, with no corners shared so
            // that each face can carry its own UVs.
            _vb = ResourceManager.Instance.CreateVertexBuffer(ResourceProfiles.ManualStaticVBProfile, maxsize);

            // Set up quad vertex data
            GFXVertexFormat.PCTTBN[] verts = new GFXVertexFormat.PCTTBN[24];

            float r = _skyDistance;
            Vector3 dimsX = new Vector3(r, 0, 0);
            Vector3 dimsY = new Vector3(0, r, 0);
            Vector3 dimsZ = new Vector3(0, 0, r);

            Vector2 x = new Vector2(1, 0);
            Vector2 y = new Vector2(0, 1);
            Vector2 origin = new Vector2(0, 0);

            // Quads in order, with the constant coordinate listed: +Y, +X, -Y, -X, +Z and -Z, each
            // at ±r.
            Vector3[] point = new Vector3[] {
          -dimsX + dimsY + dimsZ,
           dimsX + dimsY + dimsZ,
           dimsX + dimsY - dimsZ, 
          -dimsX + dimsY - dimsZ,
            
           dimsX + dimsY + dimsZ, 
           dimsX - dimsY + dimsZ, 
           dimsX - dimsY - dimsZ, 
           dimsX + dimsY - dimsZ,
            
          -dimsX - dimsY - dimsZ, 
           dimsX - dimsY - dimsZ, 
           dimsX - dimsY + dimsZ, 
          -dimsX - dimsY + dimsZ,
            
          -dimsX + dimsY - dimsZ, 
          -dimsX - dimsY - dimsZ, 
          -dimsX - dimsY + dimsZ, 
          -dimsX + dimsY + dimsZ,
            
           dimsX + dimsY + dimsZ, 
          -dimsX + dimsY + dimsZ, 
          -dimsX - dimsY + dimsZ, 
           dimsX - dimsY + dimsZ,
            
          -dimsX + dimsY - dimsZ, 
           dimsX + dimsY - dimsZ, 
           dimsX - dimsY - dimsZ, 
          -dimsX - dimsY - dimsZ,
        };

            // Per-corner UVs; the first two faces use a different corner order from the last four,
            // and the loop below flips all of them.
            Vector2[] t = new Vector2[] {
            y, x + y, x, origin,
            y, x + y, x, origin,
            x, origin, y, x + y,
            x, origin, y, x + y,
            x, origin, y, x + y,
            x, origin, y, x + y,
        };

            Vector3 vertex, normal;
            Vector2 texture;
            for (int i = 0; i < 24; i++)
            {
                vertex = point[i];
                // The normal points inward toward the cube's center, where the viewer sits.
                normal = -vertex;
                normal.Normalize();
                texture = t[i];

                verts[i].Position = new Vector4(vertex, 1.0f);
                verts[i].Normal = new Vector4(normal, 0);
                // Both axes are flipped, so for example (1,0) becomes (0,1) and (1,1) becomes
                // (0,0).
                verts[i].TextureCoordinate = new Vector2(1.0f - texture.X, 1.0f - texture.Y);
                verts[i].Color = new Vector4(1, 1, 1, 1);
            }

            _vb.Instance.SetData<GFXVertexFormat.PCTTBN>(verts, 0, verts.Length, SetDataOptions.None);

            // Create index buffer

            // Determine index buffer size
            int size = 48; // (6 * 2) * 4;

            // Create index buffer
            _ib = ResourceManager.Instance.CreateIndexBuffer(ResourceProfiles.ManualStaticIBProfile, size, IndexElementSize.SixteenBits);

            // Get memory for index buffer
            short[] indices = new short[24];

            // Swaps the last two indices of each quad, so the corners of face 0 are emitted as
            // 0,1,3,2 and those of face 1 as 4,5,7,6.
            for (int i = 0; i < 24; i++)
            {
                short idx = (short)i;

                // make sure the normals are CCW	
                if (idx % 4 == 2)
                    idx += 1;
                else if (idx % 4 == 3)
                    idx -= 1;

                indices[i] = idx;
            }
            _ib.Instance.SetData(0, indices, 0, indices.Length, SetDataOptions.None);
        }

        void _renderSky(SceneRenderState srs)
        {
            // Lazy creation, so the first frame uses whatever SkyDistance holds at that moment.
            if (_vb.IsNull || _ib.IsNull)
                createVBIB(srs.Gfx.Device);

            DrawPrimitive.Setup(srs);
            DrawPrimitive.InstanceType = RenderManager.RenderInstance.RenderInstanceType.Sky;
            DrawPrimitive.Set(srs, _vb.Instance, _ib.Instance, 24, 0, false);

            GFXDevice.Instance.Device.RenderState.DepthBufferEnable = true;
            // Depth writes are off, so the sky leaves the depth buffer unchanged and cannot hide
            // geometry drawn after it.
            GFXDevice.Instance.Device.RenderState.DepthBufferWriteEnable = false;

            // Shape.smFilePath is a static shared with the TS shape code; it is set to each side's
            // directory just before SetMaterial, and it keeps the last side's directory
            // afterwards.
            for (int i = 0; i < 6; ++i)
            {
                //this is a hack (frankensteining in functionality from the TS.Shape object)
                Shape.smFilePath = _skyTexturePath[i];
                DrawPrimitive.SetMaterial(ref _skyMaterial[i], srs);
                // Draws the four vertices of face i, starting at offset i*4.
                DrawPrimitive.Render(0x40000000, i * 4, 4, srs.Gfx.Device);
            }

            GFXDevice.Instance.Device.RenderState.DepthBufferEnable = true;
            // Turns depth writes back on for the passes that follow.
            GFXDevice.Instance.Device.RenderState.DepthBufferWriteEnable = true;

            DrawPrimitive.Clear(srs.Gfx.Device);
        }
    }
}
