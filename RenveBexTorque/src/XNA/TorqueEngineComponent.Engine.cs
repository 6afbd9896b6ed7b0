using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;

namespace RenveBex.Torque.XNA
{
	public partial class TorqueEngineComponent
	{
		static TorqueEngineComponent _instance;

		AudioEngine _sfxDevice;
		string _sfxSettingsFile = "data\\sounds\\GameSounds.xgs";
		bool _isActive;

		public TorqueEngineComponent(Game game)
			: base(game)
		{
			_instance = this;
		}

		/// <summary>
		/// The engine component created last.
		/// </summary>
		public static TorqueEngineComponent Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// True once the engine has started its services and its graphics proxy.
		/// </summary>
		public bool IsActive
		{
			get { return _isActive; }
		}

		/// <summary>
		/// The audio engine that the game's wave and sound banks play through.
		/// </summary>
		public AudioEngine SFXDevice
		{
			get { return _sfxDevice; }
		}

		/// <summary>
		/// Starts the engine's services afresh: the object database, events, ticks, input,
		/// players, GUI canvas, scene graph, graphics proxy and audio.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			TorqueObjectDatabase.Instance = new TorqueObjectDatabase();
			TorqueEventManager.Instance = new TorqueEventManager();
			ProcessList.Instance = new ProcessList();
			InputManager.Instance = new InputManager();
			PlayerManager.Instance = new PlayerManager();
			GUICanvas.Instance = new GUICanvas();
			new T2DSceneGraph(true);
			XNAGraphicsProxy.Instance = new XNAGraphicsProxy(GraphicsDevice);
			_sfxDevice = new AudioEngine(_sfxSettingsFile);
			_isActive = true;
		}

		/// <summary>
		/// One engine tick: input, tick callbacks, movement and collisions, then the objects
		/// marked for delete are removed.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			float elapsed = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
			_realTime += elapsed;
			_torqueTime += elapsed * _gameTimeScale;

			float dt = elapsed * _gameTimeScale / 1000.0f;
			InputManager.Instance.Pump();
			ProcessList.Instance.AdvanceTime(dt);
			T2DSceneGraph.Instance._UpdateObjects(dt);
			TorqueObjectDatabase.Instance._DeleteMarkedObjects();
		}

		/// <summary>
		/// Draws the GUI canvas.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			ClearRenderTarget();
			GUICanvas.Instance._RenderFrame();
			OnEndDraw();
		}

		/// <summary>
		/// Clears the frame to black, and the depth buffer too when clearDepth is set.
		/// </summary>
		public void ClearRenderTarget(bool clearDepth)
		{
			GraphicsDevice.Clear(clearDepth ? ClearOptions.Target | ClearOptions.DepthBuffer : ClearOptions.Target, Color.Black, 1.0f, 0);
		}
	}
}
