using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using RenveBex.Torque.Core;
using RenveBex.Torque.GFX;
using RenveBex.Torque.MathUtil;

using RenveBex.Torque.SceneGraph;
using RenveBex.Torque.Materials;

namespace RenveBex.Torque.LightingSystem
{
    /// <summary>
    /// The LightManager stores lighting and shadowing state that is global
    /// across an entire scene.
    /// </summary>
    public class LightManager
    {
        #region Constants
        
        public const int SG_LIGHTMANAGER_MAX_LIGHTS = 8;
        public const float SG_LIGHTMANAGER_SUN_PRIORITY = 6.0f;
        public const float SG_LIGHTMANAGER_DYNAMIC_PRIORITY = 1.0f;
        public const float SG_LIGHTMANAGER_STATIC_PRIORITY = 4.0f;
        public const float SG_LIGHTMANAGER_ASSIGNED_PRIORITY = 6.0f;
        public const float SG_MIN_LEXEL_INTENSITY = 0.0039215f;
        
        #endregion


        #region Lighting state

        protected ILightInfo[] _sameSortedAllLightEffectParamList;
        protected ILightInfo[] _sameSortedPointLightEffectParamList;
        protected ILightInfo[] _sameSortedDirectionalLightEffectParamList;

        protected bool[] _sameSortedLightEffectParamListSlotUsed;

        protected bool _didPrepLightingPerformanceMask = false;
        protected int _lightingPerformanceMaskId = 1;

        #endregion


        #region Lights

        protected PointLightInfo _emptyLight;
        protected DirectionalLightInfo _sunLight;
        protected DirectionalLightInfo _defaultLight;

        protected LightInfoList _registeredGlobalLights = new LightInfoList();
        protected LightInfoList _registeredLocalLights = new LightInfoList();
        protected LightInfoList _currentBestLights = new LightInfoList();

        #endregion


        #region Lighting functions

        public void RegisterGlobalLight(ILightInfo light)
        {
            PrepLightingModelInfo(light);
            _registeredGlobalLights.RegisterLight(light);
            if (light is DirectionalLightInfo)
                _sunLight = light as DirectionalLightInfo;
        }

        public void UnregisterGlobalLight(ILightInfo light)
        {
            _registeredGlobalLights.UnregisterLight(light);
            if (_sunLight == light)
                _sunLight = null;
        }

        public void RegisterLocalLight(ILightInfo light)
        {
            PrepLightingModelInfo(light);
            _registeredLocalLights.RegisterLight(light);
        }

        public void UnregisterLocalLight(ILightInfo light)
        {
            _registeredLocalLights.UnregisterLight(light);
        }


        public void RegisterGlobalLights(ISceneGraph scenegraph)
        {
            UnregisterAllLights();

            List<ILightRegister> registrationobjects = new List<ILightRegister>();

            scenegraph.GetLightRegistrationObjects(registrationobjects);

            foreach (ILightRegister registrationobject in registrationobjects)
                registrationobject.RegisterGlobalLights(this);
        }

        public void UnregisterAllLights()
        {
            _registeredGlobalLights.Clear();
            _registeredLocalLights.Clear();
            _sunLight = null;
        }


        public ILightInfo GetSunLight()
        {
            return _sunLight;
        }

        public ILightInfo GetDefaultLight()
        {
            if (_defaultLight == null)
            {
                _defaultLight = new DirectionalLightInfo();
                _defaultLight.DiffuseColor = new Vector3(0.5f, 0.5f, 0.5f);
                _defaultLight.AmbientColor = new Vector3(0.5f, 0.5f, 0.5f);
            }
            return _defaultLight;
        }


        public void GetAllUnsortedLights(LightInfoList list)
        {
            list.Clear();

            list.Merge(_registeredGlobalLights);
            list.Merge(_registeredLocalLights);
            list.Sort(CompareLightsByAddress.Instance);
            ILightInfo prevlight = null;
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] == prevlight)
                {
                    list.RemoveAt(i);
                    i--;
                }
                else
                    prevlight = list[i];
            }
        }

        public void GetBestLights(LightInfoList list)
        {
            list.Clear();
            list.Merge(_currentBestLights);
        }

        public void SetupLights(LightRegisterComponent lightregcomp, Box3F objectbounds)
        {
            ResetLights();
            if (lightregcomp != null)
                lightregcomp.RegisterObjectLocalLights();

            FindBestLights(objectbounds);
        }

        public void ResetLights()
        {
            _registeredLocalLights.Clear();
            _currentBestLights.Clear();
        }


        public void BuildSameSortedLightEffectParamList(LightInfoList src, LightInfoList dst,
                                                        bool allowpoint, bool allowdirectional)
        {
            if (_emptyLight == null)
            {
                _emptyLight = new PointLightInfo();
                _emptyLight.Radius = 0.0f;
            }

            dst.Clear();
            foreach (ILightInfo light in src)
            {
                if (light is PointLightInfo && !allowpoint)
                    continue;

                if (light is DirectionalLightInfo && !allowdirectional)
                    continue;

                if (dst.Count >= SG_LIGHTMANAGER_MAX_LIGHTS)
                    break;

                dst.Add(light);
            }

            while (dst.Count < SG_LIGHTMANAGER_MAX_LIGHTS)
                dst.Add(_emptyLight);
        }


        public void PrepLightingPerformanceMask(GFXDevice device)
        {
#if XBOX
            _didPrepLightingPerformanceMask = false;
            return;
#endif

            if (!device.HasStencilBuffer)
            {
                _didPrepLightingPerformanceMask = false;
                return;
            }

            _lightingPerformanceMaskId++;
            if (_lightingPerformanceMaskId > 255)
                _lightingPerformanceMaskId = 1;

            device.Device.RenderState.AlphaTestEnable = true;
            device.Device.RenderState.AlphaFunction = CompareFunction.Greater;
            device.Device.RenderState.ReferenceAlpha = 0;

            device.Device.RenderState.StencilEnable = true;
            device.Device.RenderState.StencilPass = StencilOperation.Replace;
            device.Device.RenderState.StencilFunction = CompareFunction.Always;
            device.Device.RenderState.ReferenceStencil = _lightingPerformanceMaskId;

            device.Device.RenderState.ColorWriteChannels = ColorWriteChannels.None;

            _didPrepLightingPerformanceMask = true;
        }

        public void EnableLightingPerformanceMask(GFXDevice device)
        {
#if XBOX
            return;
#endif

            if (!_didPrepLightingPerformanceMask)
                return;

            device.Device.RenderState.AlphaTestEnable = false;

            device.Device.RenderState.StencilPass = StencilOperation.Keep;
            device.Device.RenderState.StencilFunction = CompareFunction.Equal;
            device.Device.RenderState.ReferenceStencil = _lightingPerformanceMaskId;

            device.Device.RenderState.ColorWriteChannels = ColorWriteChannels.All;
        }

        public void DisableLightingPerformanceMask(GFXDevice device)
        {
#if XBOX
            return;
#endif

            if (!_didPrepLightingPerformanceMask)
                return;

            device.Device.RenderState.StencilEnable = false;
        }

        #endregion


        #region Internal functions

        private void PrepLightingModelInfo(ILightInfo light)
        {
            LightingModel lightingModel = LightingModelManager.GetLightingModel(light.LightingModelName);
            lightingModel.SetState(light);
        }


        protected void FindBestLights(Box3F objectbounds)
        {
            _currentBestLights.Clear();
            GetAllUnsortedLights(_currentBestLights);

            foreach (ILightInfo light in _currentBestLights)
                ScoreLight(light, objectbounds);

            _currentBestLights.Sort(CompareLightsByScore.Instance);

            for (int i = 0; i < _currentBestLights.Count; ++i) 
            {
                if (_currentBestLights[i].Score > 0 && 
                    i < SG_LIGHTMANAGER_MAX_LIGHTS)
                    continue;

                _currentBestLights.RemoveAt(i);
                i--;
            }
        }

        private void ScoreLight(ILightInfo light, Box3F objectbounds)
        {
            float attenuation = 1.0f;
            float intensity = 1.0f;
            float priority = 1.0f;

            if (light is DirectionalLightInfo) 
            {
                intensity = 100000.0f;
                attenuation = 1.0f;
                
                priority = SG_LIGHTMANAGER_SUN_PRIORITY;
            } 
            else 
            {
                Vector3 diffuse = light.DiffuseColor;
                intensity = diffuse.X * 0.3333f + diffuse.Y * 0.3333f +
                            diffuse.Z * 0.3333f;

                if (light is PointLightInfo) 
                {
                    PointLightInfo plight = light as PointLightInfo;
                    
                    attenuation = 0.0f;
                    if (plight.Radius > 0.0f) 
                    {
                        Vector3 center = (objectbounds.Max + objectbounds.Min) * 0.5f;
                        Vector3 centerdelta = plight._Position - center;
                        float distsquared = centerdelta.LengthSquared();

                        Vector4 lightAttenuation = plight.LightingModelOutputParameters;

                        float denom = lightAttenuation.X * distsquared + lightAttenuation.Z;
                        if (lightAttenuation.Y > 0.0f)
                            denom += lightAttenuation.Y * (float)Math.Sqrt(distsquared);

                        if (denom > 0.0f) 
                        {
                            denom = 1.0f / denom;
                            attenuation = MathHelper.Clamp(denom, 0.0f, 1e9f);
                        }
                    }
                }
            }

            float score = intensity * attenuation;
            if (score < SG_MIN_LEXEL_INTENSITY)
                score = 0.0f;

            light.Score = (int)(score * priority * 1024.0f);
        }

        #endregion
    }
    
    #region Comparison classes
        
    class CompareLightsByAddress : IComparer<ILightInfo>
    {
        public static CompareLightsByAddress Instance = new CompareLightsByAddress();
        public int Compare(ILightInfo x, ILightInfo y)
        {
            return x.GetHashCode().CompareTo(y.GetHashCode());
        }
    }

    class CompareLightsByScore : IComparer<ILightInfo>
    {
        public static CompareLightsByScore Instance = new CompareLightsByScore();
        public int Compare(ILightInfo x, ILightInfo y)
        {
            // Highest score first, so the best lights are the ones kept.
            return y.Score - x.Score;
        }
    }
    
    #endregion
}
