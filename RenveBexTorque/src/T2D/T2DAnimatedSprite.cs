using RenveBex.Torque.Core;

namespace RenveBex.Torque.T2D
{
    /// <summary>
    /// A scene object that plays animations.
    /// </summary>
    public class T2DAnimatedSprite : T2DSceneObject
    {
        public T2DAnimationData AnimationData
        {
            get { return _animationData; }
        }

        public bool IsAnimationPlaying
        {
            get { return _isAnimationPlaying; }
        }

        /// <summary>
        /// Sets the animation to play; it does not start it.
        /// </summary>
        public void PlayAnimation(T2DAnimationData animationData)
        {
            _animationData = animationData;
        }

        /// <summary>
        /// Starts the set animation.
        /// </summary>
        public void PlayAnimation()
        {
            _isAnimationPlaying = true;
        }

        public void PauseAnimation()
        {
            _isAnimationPlaying = false;
        }

        public override void CopyTo(TorqueObject obj)
        {
            base.CopyTo(obj);
            ((T2DAnimatedSprite)obj).PlayAnimation(_animationData);
        }

        T2DAnimationData _animationData;
        bool _isAnimationPlaying;
    }
}
