using System;
using System.Collections.Generic;
using System.Reflection;
using RenveBex.Torque.Core;
using RenveBex.Torque.Materials;
using RenveBex.Torque.RenderManager;
using RenveBex.Torque.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace RenveBex.Torque.XNA
{
	/// <summary>
	/// The main Torque XNA Framework engine component.  A game must create exactly one of these.
	/// </summary>
	/// <remarks>
	/// This component will:
	/// - Init the engine's services
	/// - Call update on the engine's services.
	/// - Call draw on the engine's renderer.
	/// 
	/// All you need to do is add the component to your game, and life is good.
	/// </remarks>
	public partial class TorqueEngineComponent : DrawableGameComponent
	{
		protected float _realTime = 0;
		protected float _torqueTime = 0;
		protected float _gameTimeScale = 1.0f;

		/// <summary>
		/// The list is created once and returned by reference, so callers register assemblies by
		/// adding to it directly.
		/// </summary>
		List<Assembly> _registeredAssemblies = new List<Assembly>();
		string _settingsFile = "Content\\settings.xml";

		PostProcessor _postProcessor;

		/// <summary>
		/// Time in milliseconds since start of this TorqueEngineComponent.
		/// </summary>
		public float RealTime{get{return _realTime;}}

		/// <summary>
		/// Time in milliseconds since the start of torque.
		/// </summary>
		public float TorqueTime{get{return _torqueTime;}}


		/// <summary>
		/// Get/Set the scale by which the whole engine is updated.  Default is 1.0f.
		/// </summary>
		public float GameTimeScale
		{
			get
			{
				return _gameTimeScale;
			}
			set
			{
				// Negative values clamp to zero, so the scale can pause engine time but never run
				// it backwards; for example, -0.5 becomes 0 and 2.0 stays 2.0.
				_gameTimeScale = Math.Max(0.0f, value);
			}
		}


		public List<Assembly> RegisteredAssemblies
		{
			get
			{
				return _registeredAssemblies;
			}
		}

		public string SettingsFile
		{
			get
			{
				return _settingsFile;
			}
			set
			{
				_settingsFile = value;
			}
		}

		public PostProcessor PostProcessor
		{
			get
			{
				return _postProcessor;
			}
			set
			{
				_postProcessor = value;
			}
		}

		public void OnEndDraw()
		{
			// The end-of-scene work runs only while this component is active, so an inactive
			// component neither ends the scene on XNAGraphicsProxy nor notifies SpriteCache.
			if ( this.IsActive ) // IsActive is sufficient to ensure using XNAGraphicsProxy .. 
			{
				// The graphics proxy ends its scene before SpriteCache is told the scene has
				// ended.
				XNAGraphicsProxy.Instance.EndBeginScene();
				SpriteCache.Instance.OnEndScene();
			}

		}

		public void ClearRenderTarget()
		{
			// This overload passes false to the overload that takes a flag.
			ClearRenderTarget( false );
		}
	}
}
