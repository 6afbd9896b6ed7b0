using System;
using Microsoft.Xna.Framework;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.XNA;

namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// Called once a splash has faded out.
    /// </summary>
    public delegate void OnSplashFinished();

    /// <summary>
    /// Shows its style's bitmap fading in, waiting and fading out, timed in real time from its
    /// first frame, then calls OnFadeFinished once.
    /// </summary>
    public class GUISplash : GUIBitmap
    {
        public OnSplashFinished OnFadeFinished
        {
            get { return _onFadeFinished; }
            set { _onFadeFinished = value; }
        }

        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            GUISplashStyle style = (GUISplashStyle)Style;
            float now = TorqueEngineComponent.Instance.RealTime / 1000.0f;

            if (_startTime < 0)
            {
                _startTime = now;
            }

            float time = now - _startTime;
            float alpha = (time < style.FadeInSec)
                    ? time / style.FadeInSec
                    : 1.0f - (time - style.FadeInSec - style.FadeWaitSec) / style.FadeOutSec;

            _DrawBitmap(style.Bitmap, offset, new Color(255, 255, 255, (byte)(255 * Math.Min(1.0f, Math.Max(0.0f, alpha)))));

            if (!_finished && time >= style.FadeInSec + style.FadeWaitSec + style.FadeOutSec)
            {
                _finished = true;

                if (_onFadeFinished != null)
                {
                    _onFadeFinished();
                }
            }
        }

        OnSplashFinished _onFadeFinished;
        float _startTime = -1;
        bool _finished;
    }
}
