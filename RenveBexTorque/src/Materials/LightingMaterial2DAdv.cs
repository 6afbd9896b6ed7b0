using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.Lighting;
using RenveBex.Torque.RenderManager;
using RenveBex.Torque.SceneGraph;
using RenveBex.Torque.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace RenveBex.Torque.Materials
{
	/// <summary>
	/// An advanced lighting 2D material that supports normal maps and 
	/// multiple lights.
	/// </summary>
	public class LightingMaterial2DAdv : RenderMaterial, ITextureMaterial
	{
		#region Private Data
		/// <summary>
		/// The lighting mode.
		/// </summary>
		private LightingMode _lightingMode = LightingMode.Lit;
		
		/// <summary>
		/// Opacity of the material.
		/// </summary>
		private float _opacity = 1.0f;

		/// <summary>
		/// The base texture resource
		/// </summary>
		private Resource<Texture> _baseTexture;

        /// <summary>
        /// Normal map texture
        /// </summary>
        private Resource<Texture> _normalMap;

		/// <summary>
		/// Name of the base texture.
		/// </summary>
		private string _textureFilename = string.Empty;

        /// <summary>
        /// Name of the normal map;
        /// </summary>
        private string _normalMapFilename = string.Empty;

		/// <summary>
		/// Specular power of the dot product.
		/// </summary>
		private float _specularPower = 0.0f;

        /// <summary>
        /// Power that specular light hits the target.
        /// </summary>
        private float _specularIntensity = 1.0f;

        /// <summary>
        /// World Matrix parameter.
        /// </summary>
        private EffectParameter _worldMatrixParameter = null;

        /// <summary>
        /// World View Projection matrix parameter.
        /// </summary>
        private EffectParameter _worldViewProjectionMatrixParameter = null;

		/// <summary>
		/// Base texture parameter.
		/// </summary>
		private EffectParameter _baseTextureParameter = null;

        /// <summary>
        /// Normal map parameter.
        /// </summary>
        private EffectParameter _normalMapParameter = null;

        /// <summary>
		/// Opacity parameter.
		/// </summary>
		private EffectParameter _opacityParameter = null;

        /// <summary>
		/// Specular power parameter.
		/// </summary>
		private EffectParameter _specularPowerParameter = null;

        /// <summary>
        /// Specular intensity parameter.
        /// </summary>
        private EffectParameter _specularIntensityParameter = null;

        /// <summary>
        /// Light position parameter.
        /// </summary>
        private EffectParameter _lightPositionParameter = null;

        /// <summary>
        /// Light direction parameter.
        /// </summary>
        private EffectParameter _lightDirectionParameter = null;

        /// <summary>
        /// Light diffuse parameter.
        /// </summary>
        private EffectParameter _lightDiffuseParameter = null;

        /// <summary>
        /// Light ambient parameter.
        /// </summary>
        private EffectParameter _lightAmbientParameter = null;

        /// <summary>
        /// Light attenuation parameter.
        /// </summary>
        private EffectParameter _lightAttenuationParameter = null;

        /// <summary>
        /// Light count parameter.
        /// </summary>
        private EffectParameter _lightCountParameter = null;

        /// <summary>
        /// Tells the current object depth
        /// </summary>
        private EffectParameter _objectDepthParameter;

        /// <summary>
        /// Tells effect whether to flip the x or y coords of the objectpace normal
        /// </summary>
        private EffectParameter _flipNormalsParameter;

        /// <summary>
        /// Tells effect about the size or half pixel for blur effects
        /// </summary>
        private EffectParameter _halfPixelParameter;

        /// <summary>
        /// Maximum number of lights this render material supports.
        /// </summary>
        private int _maxLights;

        /// <summary>
        /// Scales the normal maps Z component read in by this material
        /// </summary>
        private int _depthScale;

        /// <summary>
        /// Object's Depth
        /// </summary>
        private float _objectDepth;

        /// <summary>
        /// Positions of the lights
        /// </summary>
        private Vector3[] _positions;

        /// <summary>
        /// Direction of the lights
        /// </summary>
        private Vector3[] _directions;

        /// <summary>
        /// Diffuse color of the lights
        /// </summary>
        private Vector3[] _colors;

        /// <summary>
        /// Ambient color of the lights
        /// </summary>
        private Vector3[] _ambients;

        /// <summary>
        /// Attenuations of the lights
        /// </summary>
        private Vector4[] _attenuations;

        /// <summary>
        /// Global maximum number of light data this render match supports.
        /// </summary>
        private static int _globalMaxLightCount = 8;

        /// <summary>
        /// One per axis; the effect uses these to flip the normal's X or Y.
        /// </summary>
        private Vector2 _flipNormals = Vector2.One;

        private Vector2 _halfPixel = Vector2.Zero;

        private Vector2 _objectSize = Vector2.Zero;
		#endregion

		#region Constructors
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public LightingMaterial2DAdv()
		{
			EffectFilename = "effects\\LightingEffect2DAdv";

            // Arrays are sized once here to the global maximum and resized whenever
            // MaxSupportedLights is set.
            _maxLights = _globalMaxLightCount;
            _positions = new Vector3[_maxLights];
            _directions = new Vector3[_maxLights];
            _colors = new Vector3[_maxLights];
            _ambients = new Vector3[_maxLights];
            _attenuations = new Vector4[_maxLights];
        }
		#endregion

		#region Accessors
        /// <summary>
        /// Name of the base texture.
        /// </summary>
        public string TextureFilename
        {
            get { return _textureFilename; }
            set { _textureFilename = value; }
        }

        /// <summary>
        /// Name of the normal map.
        /// </summary>
        public string NormalMapFilename
        {
            get { return _normalMapFilename; } 
            set { _normalMapFilename = value; }
        }

        /// <summary>
        /// Is lighting enabled?
        /// </summary>
        /// <remarks>
        /// Use LightingMode for more options.
        /// </remarks>
        public bool IsLightingEnabled
        {
            get
            {
                // Lit and Auto both count as enabled; setting true chooses Auto rather than Lit.
                return _lightingMode == LightingMode.Auto || _lightingMode == LightingMode.Lit;
            }
            set
            {
                _lightingMode = value ? LightingMode.Auto : LightingMode.Unlit;
            }
        }

		/// <summary>
		/// The lighting mode.
		/// </summary>
		public LightingMode LightingMode
		{
			get { return _lightingMode; }
			set { _lightingMode = value; }
		}

		/// <summary>
		/// Maximum number of lights this material supports.
		/// </summary>
		public int MaxSupportedLights
		{
			get { return _maxLights; }
			set
			{
				// Only the upper bound is clamped to the global maximum of 8.
				if(value > _globalMaxLightCount)
				{
					value = _globalMaxLightCount;
				}

				_maxLights = value;

                // Every set allocates new arrays, so any light data held before is lost; this is
                // harmless because the arrays are refilled per object before drawing.
                _positions = new Vector3[_maxLights];
                _directions = new Vector3[_maxLights];
                _colors = new Vector3[_maxLights];
                _ambients = new Vector3[_maxLights];
                _attenuations = new Vector4[_maxLights];
			}
		}

        /// <summary>
        /// Opacity of the lighting effect.
        /// </summary>
        public float Opacity
        {
            get { return _opacity; }
            set { _opacity = value; }
        }

		/// <summary>
		/// Specular power of the dot product.
		/// </summary>
		public float SpecularPower
		{
			get { return _specularPower; }
			set { _specularPower = value; }
		}

        /// <summary>
        /// Power that specular light hits the target.
        /// </summary>
        public float SpecularIntensity
        {
            get { return _specularIntensity; }
            set { _specularIntensity = value; }
        }
        
        /// <summary>
		/// Diffuse texture of the material.
		/// </summary>
        public Resource<Texture> Texture
		{
			get { return _baseTexture; }
		}

        /// <summary>
        /// Sets the size of image being lit for blur purposes
        /// </summary>
        public Vector2 ObjectSize {get{return _objectSize;} set{_objectSize = value;}}

        /// <summary>
        /// changes the maximum depth the normal map can "describe".  Dramatically Changes
        /// the way the normal map is read in.
        /// </summary>
        public int DepthScale { get { return _depthScale; } set { _depthScale = value; } }

        /// <summary>
        /// Object's Depth
        /// </summary>
        public float ObjectDepth { get { return _objectDepth; } set { _objectDepth = value * _depthScale; } }

        /// <summary>
        /// option to flip the normal's x or y component
        /// </summary>
        public Vector2 FlipNormals { get { return _flipNormals; } set { _flipNormals = value; } }
		#endregion

		#region Public Methods
        /// <summary>
        /// Sets the texture resource.
        /// </summary>
        /// <param name="texture">Texture.</param>
        public void SetTexture(Texture texture)
        {
            // The old resource is released before the new one replaces it so that the previous
            // texture is not kept referenced.
            _baseTexture.Invalidate();
            _baseTexture = ResourceManager.Instance.CreateResource(texture);
        }

        /// <inheritdoc />
        public override void OnLoaded()
        {
            base.OnLoaded();

            // Invoke setter so we assign the proper amount of data buffers.
            MaxSupportedLights = _maxLights;
        }
        
        /// <inheritdoc />
		public override void Dispose()
        {
            // The flag is set before releasing the texture so code checking it during teardown
            // sees the material as gone.
            _IsDisposed = true;

            _baseTexture.Invalidate();
            _normalMap.Invalidate();

            base.Dispose();
        }
        #endregion

		#region Abstract Function Implementation
		/// <summary>
		/// Setup fx techniques for this material instance.
		/// </summary>
		/// <param name="srs">SceneRenderState</param>
		/// <param name="materialData">Per-instance MaterialData</param>
		/// <returns></returns>
		protected override string _SetupEffect(SceneRenderState srs, MaterialInstanceData materialData)
		{
            // Textures load lazily on first setup and only when a filename was given; an empty
            // filename leaves the resource null and the effect runs without it.
            if (_baseTexture.IsNull && !string.IsNullOrEmpty(_textureFilename))
            {
                _baseTexture = ResourceManager.Instance.LoadTexture(_textureFilename);
            }

            if (_normalMap.IsNull && !string.IsNullOrEmpty(_normalMapFilename))
            {
                _normalMap = ResourceManager.Instance.LoadTexture(_normalMapFilename);
            }

            // A normal map counts as present only once it has actually loaded, so a filename that
            // failed to load falls back to the plain variants.
            bool useNormals = !_normalMap.IsNull;
            // Specular is requested only when both power and intensity are positive and the
            // hardware offers pixel shader 2.0 or better.
            bool wantsSpecular = _specularPower > 0f && _specularIntensity > 0f && srs.Gfx.ShaderProfile >= ShaderProfile.PS_2_0;

            // Only Unlit selects the unlit technique, matching IsLightingEnabled, so Auto renders
            // with the lighting that its bound parameters expect.
            if(_lightingMode == LightingMode.Unlit)
            {
            	return "NoLightingTechnique";
            }
            else if (srs.Gfx.ShaderProfile < ShaderProfile.PS_3_0)
            {
                if (useNormals)
                {
                    if(wantsSpecular)
                    {
                        return "PixelLightingSpecularNormalMapTechnique2_0";
                    }
                    else
                    {
                        return "PixelLightingNormalMapTechnique2_0";
                    }
                }
                else
                {
	                if (wantsSpecular)
	                {
	                    return "PixelLightingSpecularTechnique2_0";
	                }
	                else
	                {
	                    return "PixelLightingTechnique2_0";
	                }
                }
            }
            else
            {
            	// ps 3.0
                if (useNormals)
                {
                    if(wantsSpecular)
                    {
                        return "PixelLightingSpecularNormalMapTechnique3_0";
                    }
                    else
                    {
                        return "PixelLightingNormalMapTechnique3_0";
                    }
                }
                else
                {
	                if (wantsSpecular)
	                {
	                    return "PixelLightingSpecularTechnique3_0";
	                }
	                else
	                {
	                    return "PixelLightingTechnique3_0";
	                }
                }
            }
		}

		/// <summary>
		/// Bind global effect parameters.
		/// </summary>
		/// <param name="srs">SceneRenderState</param>
		/// <param name="materialData">Per-instance material data</param>
		/// <see cref="RenderMaterial._SetupGlobalParameters"/>
		protected override void _SetupGlobalParameters(SceneRenderState srs, MaterialInstanceData materialData)
		{
			base._SetupGlobalParameters(srs, materialData);

			if(!_baseTexture.IsNull)
			{
				EffectManager.SetParameter(_baseTextureParameter, _baseTexture.Instance);
			}

            if (IsLightingEnabled)
            {
                // wants specular
                bool wantsSpecular = _specularPower > 0f && _specularIntensity > 0f && srs.Gfx.ShaderProfile >= ShaderProfile.PS_2_0;

                bool useNormals = !_normalMap.IsNull;

                if (useNormals)
                {
                    EffectManager.SetParameter(_normalMapParameter, _normalMap.Instance);
                }

                if (wantsSpecular)
                {
                    EffectManager.SetParameter(_specularPowerParameter, _specularPower);
                    EffectManager.SetParameter(_specularIntensityParameter, _specularIntensity);
                }
            }

            // Half a pixel in texture coordinates; for an 800 by 600 viewport this gives 0.000625
            // by about 0.000833.
            _halfPixel.X = 0.5f / srs.Gfx.Device.Viewport.Width;
            _halfPixel.Y = 0.5f / srs.Gfx.Device.Viewport.Height;

            EffectManager.SetParameter(_halfPixelParameter, _halfPixel);
		}

		/// <summary>
		/// Bind the local parameters.
		/// </summary>
        /// <param name="renderInstance">RenderInstance for which to bind parameters.</param>
        /// <param name="srs">SceneRenderState</param>
		/// <see cref="RenderMaterial._SetupObjectParameters"/>
		protected override void _SetupObjectParameters(RenderInstance renderInstance, SceneRenderState srs)
		{
			base._SetupObjectParameters(renderInstance, srs);

			// Object transform, then view, then projection: XNA matrices multiply row-vector
			// style, so this order takes a vertex from object space to clip space.
			EffectManager.SetParameter(_worldViewProjectionMatrixParameter, renderInstance.ObjectTransform * srs.View * srs.Projection);

			// The instance opacity and the material opacity multiply, so either at 0 hides the
			// object and both at 1 leave it opaque.
			EffectManager.SetParameter(_opacityParameter, renderInstance.Opacity * _opacity);

			if(IsLightingEnabled)
			{
                EffectManager.SetParameter(_worldMatrixParameter, renderInstance.ObjectTransform);

				// The scene graph is asked for at most MaxSupportedLights lights, so culledLights
				// never holds more entries than the light arrays have slots.
				List<Light> lights = srs.SceneGraph.GetLights(renderInstance.WorldBox, MaxSupportedLights);
                List<Light> culledLights = new List<Light>();

                int iActualLights = lights.Count;

                for (int i = 0; i < iActualLights; i++)
                {
                    if (lights[i] is PointLight || lights[i] is SpotLight2DAdv)
                    {
                        // Point and spot lights are kept only when their Z is at or above-or-equal
                        // to this object's depth in value; lights with a greater Z count as too
                        // deep and are dropped before any distance check.
                        if (_objectDepth >= lights[i].Position.Z)
                        {
                            Vector2 lightPosition = Vector2.Zero;
                            Vector2 objectPosition = Vector2.Zero;
                            Vector2 dist = Vector2.Zero;
                            lightPosition.X = lights[i].Position.X;
                            lightPosition.Y = lights[i].Position.Y;
                            objectPosition.X = renderInstance.ObjectTransform.Translation.X;
                            objectPosition.Y = renderInstance.ObjectTransform.Translation.Y;
                            dist.X = Math.Abs(lightPosition.X - objectPosition.X);
                            dist.Y = Math.Abs(lightPosition.Y - objectPosition.Y);

                            // The reach test keeps a point or spot light when its centre distance,
                            // less 1 / LinearAttenuation, is under ten times the object's
                            // diagonal. For example, with ObjectSize 30x40 (diagonal 50, limit
                            // 500), a light 600 units away with LinearAttenuation 0.01 scores 600
                            // - 100 = 500 and is skipped, while one at 550 scores 450 and is kept.
                            float reachLimit = _objectSize.Length() * 10;
                            float reachDistance = dist.Length();
                            // Float division means a LinearAttenuation of zero gives infinity
                            // here, so reachDistance becomes negative infinity and the light
                            // always passes the reach test.
                            float attenuationRange = 1f / lights[i].LinearAttenuation;

                            reachDistance -= attenuationRange;
                            if (reachDistance < reachLimit)
                            {
                                culledLights.Add(lights[i]);
                            }
                        }
                    }
                    else if(lights[i] is DirectionalLight)
                    {
                        culledLights.Add(lights[i]);
                    }

                }

                // Set light count
                int iLightCount = culledLights.Count;
                EffectManager.SetParameter(_lightCountParameter, iLightCount);

                // Fill it with data
                for (int i = 0; i < iLightCount; i++)
                {
                    _positions[i] = culledLights[i].Position;
                    // Directions and the angle fields are reset every slot, so a slot that held a
                    // spot light for an earlier object does not leak its cone into a point or
                    // directional light.
                    _directions[i] = Vector3.Zero;
                    _colors[i] = culledLights[i].DiffuseColor;
                    _ambients[i] = culledLights[i].AmbientColor;

                    _attenuations[i].X = culledLights[i].ConstantAttenuation;
                    _attenuations[i].Y = culledLights[i].LinearAttenuation;
                    _attenuations[i].Z = 0;
                    _attenuations[i].W = 0;

                    if (culledLights[i] is DirectionalLight)
                    {
                        // For a directional light, Position is carried through the top of the
                        // world matrix stack and X and Y are negated while Z is kept, giving the
                        // vector form this effect reads.
                        Vector3 position = Vector3.Transform(culledLights[i].Position, srs.World.Top);
                        _positions[i].X = -position.X;
                        _positions[i].Y = -position.Y;
                        _positions[i].Z = position.Z;
                    }

                    if (culledLights[i] is SpotLight2DAdv)
                    {
                        _directions[i].X = culledLights[i].Direction.X;
                        _directions[i].Y = culledLights[i].Direction.Y;

                        _attenuations[i].Z = culledLights[i].InnerAngle;
                        _attenuations[i].W = culledLights[i].OuterAngle;
                    }

                }
                // With no lights kept the arrays, object depth and flip settings are left unbound;
                // only the zero light count goes to the effect.
                if (iLightCount > 0)
                {
                    EffectManager.SetParameter(_lightPositionParameter, _positions);
                    EffectManager.SetParameter(_lightDirectionParameter, _directions);
                    EffectManager.SetParameter(_lightDiffuseParameter, _colors);
                    EffectManager.SetParameter(_lightAmbientParameter, _ambients);
                    EffectManager.SetParameter(_lightAttenuationParameter, _attenuations);
                    EffectManager.SetParameter(_objectDepthParameter, _objectDepth);
                    EffectManager.SetParameter(_flipNormalsParameter, _flipNormals);
                }
			}
		}
        #endregion

		#region Protected Virtual Functions
		/// <summary>
		/// Load effect parameters.
		/// </summary>
		protected override void _LoadParameters()
		{
			base._LoadParameters();

            // Parameter names must match the declarations in the effect file exactly.
            _worldMatrixParameter = EffectManager.GetParameter(Effect, "_worldMatrix");
            _worldViewProjectionMatrixParameter = EffectManager.GetParameter(Effect, "_worldViewProjectionMatrix");
			_baseTextureParameter = EffectManager.GetParameter(Effect, "_baseTexture");
            _normalMapParameter = EffectManager.GetParameter(Effect, "_normalMap");
            _specularPowerParameter = EffectManager.GetParameter(Effect, "_specularPower");
            _specularIntensityParameter = EffectManager.GetParameter(Effect, "_specularIntensity");
            _opacityParameter = EffectManager.GetParameter(Effect, "_opacity");
            _lightPositionParameter = EffectManager.GetParameter(Effect, "_lightPosition");
            _lightDirectionParameter = EffectManager.GetParameter(Effect, "_lightDirection");
            _lightDiffuseParameter = EffectManager.GetParameter(Effect, "_lightDiffuse");
            _lightAmbientParameter = EffectManager.GetParameter(Effect, "_lightAmbient");
            _lightAttenuationParameter = EffectManager.GetParameter(Effect, "_lightAttenuation");
            _lightCountParameter = EffectManager.GetParameter(Effect, "_lightCount");
            _objectDepthParameter = EffectManager.GetParameter(Effect, "_objectDepth");
            _flipNormalsParameter = EffectManager.GetParameter(Effect, "_flipNormals");
            _halfPixelParameter = EffectManager.GetParameter(Effect, "_halfPixel");
		}

		/// <summary>
		/// Clear effect parameters.
		/// </summary>
		protected override void _ClearParameters()
		{
            // Set everything to null. The effect pool may not technically be cleared of references in the frame.
            _worldMatrixParameter = null;
            _worldViewProjectionMatrixParameter = null;
			_baseTextureParameter = null;
            _normalMapParameter = null;
            _specularPowerParameter = null;
            _specularIntensityParameter = null;
            _opacityParameter = null;
            _lightPositionParameter = null;
            _lightDirectionParameter = null;
            _lightDiffuseParameter = null;
            _lightAmbientParameter = null;
            _lightAttenuationParameter = null;
            _lightCountParameter = null;
            _objectDepthParameter = null;
            _flipNormalsParameter = null;
            _halfPixelParameter = null;

            // The base clear runs last, after this material has dropped all its own parameter
            // handles.
            base._ClearParameters();
		}

        #endregion
	}
}
