using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RenveBex.Torque.Core;
using RenveBex.Torque.XNA;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.GUI;
using M = System.Math;

namespace StarterGame2D
{
	/// <summary>
	/// Play screen that shows score, lives and segments in a text line below the 800 by 600 scene
	/// view.
	/// </summary>
	class GuiPlay : GUISceneview, IGUIScreen
	{
		private GUIText _playerScore;

		public GuiPlay()
		{
			GUIStyle nullStyle = new GUIStyle();
			Name = "GuiPlay";
			Style = nullStyle;
			Size = new Vector2(800, 600);

			// Create an example of GUITextStyle and GUIText, which we'll use to display text at the bottom of the GUISceneview
			GUITextStyle exampleTextStyle = new GUITextStyle();
			exampleTextStyle.FontType = "arial20";
			exampleTextStyle.TextColor[CustomColor.ColorBase] = Color.Maroon;
			exampleTextStyle.SizeToText = true;

			_playerScore = new GUIText();
			_playerScore.Style = exampleTextStyle;
			_playerScore.Text = "Points";
			// Y 610 is below the 600-pixel height, so the text sits under the scene.
			_playerScore.Position = new Vector2(60, 610);
			_playerScore.Visible = true;
			_playerScore.Folder = this;
		}

		/// <summary>
		/// Renders the GUISceneView control.
		/// </summary>
		/// <param name="offset">The absolute position of the control.</param>
		/// <param name="updateRect">The screen rectangle area being updated.</param>
		public override void OnRender(Vector2 offset, RectangleF updateRect)
		{

			// Rebuilt on every frame so the readout always matches the current game state.
			_playerScore.Text = "Points: " + Game.Instance.GameState.Score + "      Lives: " + Game.Instance.GameState.NumberOfLivesRemaining + "      Segments: " + Game.Instance.GameState.NumberOfSegmentsRemaining;

			// Calls the parent's OnRender().  This is required for GUISceneview objects.
			base.OnRender(offset, updateRect);
		}
	}
}
