/*
 * In-game HUD: a scene view screen that holds one text control, whose text is rebuilt on every
 * render from the player's PlayerManagerComponent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RenveBex.Torque.Core;
using RenveBex.Torque.GUI;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    /// <summary>
    /// The in-game screen that shows the player's lives, fireballs, carrots, score and remaining ninjas.
    /// </summary>
    [TorqueXmlSchemaType]
    public class GuiPlay : GUISceneview, IGUIScreen
    {
        private GUIText _playerScore;
        public GuiPlay()
        {
            GUIStyle newStyle = new GUIStyle();

            Name = "GuiPlay";
            Style = newStyle;
            Size = new Microsoft.Xna.Framework.Vector2(1280, 720);

            GUITextStyle txtStyle = new GUITextStyle();
            txtStyle.FontType = "arial22";
            txtStyle.TextColor[CustomColor.Normal] = Color.DarkRed;
            txtStyle.SizeToText = true;
            _playerScore = new GUIText();
            _playerScore.Style = txtStyle;
            _playerScore.Position = new Vector2(80, 40);
            _playerScore.Visible = true;
            // Setting Folder to this screen makes the text a child of the screen, so it is drawn
            // at (80, 40) whenever the screen renders.
            _playerScore.Folder = this;
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            // The object named "Player" is looked up on every frame; it must exist and carry a
            // PlayerManagerComponent, because neither lookup is checked for null.
            T2DSceneObject playerSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("Player");
            PlayerManagerComponent player = playerSceneObject.Components.FindComponent<PlayerManagerComponent>();
            AnimatedCharacterComponent character = playerSceneObject.Components.FindComponent<AnimatedCharacterComponent>();
            // For example, 3 lives, 5 ammo, 2 coins, a score of 1000 and 4 badguys give "Lives:  3
            // Fireballs:  5   Carrots:  2   Score:  1000   Ninjas:  4".
            _playerScore.Text = "Lives:  " + (player.Lives) + "   Fireballs:  " + (player.Ammo) + "   Carrots:  " +
                                (player.Coins) + "   Score:  " + (player.Score) + "   Ninjas:  " +(player.Badguys);

            base.OnRender(offset, updateRect);
        }
    }
}
