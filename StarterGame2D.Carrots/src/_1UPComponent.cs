/*
 * Supplies a collision callback, exposed through OneUpProcessing, for an extra-life pickup. On
 * contact it spawns a copy of the shared particle effect at the pickup's position. If the
 * colliding player still has lives, it also adds one life and 1000 points, plays the "laugh" cue
 * and deletes the pickup. The effect, the sound bank and the cue are static, so every instance
 * shares them, and the sound bank must be created by at least one registration before the callback
 * runs.
 */
using Microsoft.Xna.Framework.Audio;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;
using RenveBex.Torque.Sim;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class _1UPComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        /// <summary>
        /// Static, so setting OneUpEffect on any instance changes the effect that every pickup
        /// spawns.
        /// </summary>
        static T2DParticleEffect _1UPEffect;
        public T2DParticleEffect OneUpEffect { get { return _1UPEffect; } set { _1UPEffect = value; } }
        public static T2DOnCollisionDelegate OneUpProcessing { get { return ProcessOneUp; } }
        private WaveBank _waveBank;
        private static SoundBank _soundBank;
        private static Cue _laugh;
        public static void ProcessOneUp(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // The effect is cloned and registered before the lives check, so it appears even when
            // no life is granted.
            T2DParticleEffect _new1UpEffect = _1UPEffect.Clone() as T2DParticleEffect;
            _new1UpEffect.Position = ourObject.Position;
            TorqueObjectDatabase.Instance.Register(_new1UpEffect);

            PlayerManagerComponent player = theirObject.Components.FindComponent<PlayerManagerComponent>();
            // Lives of 0 or below, including the -1 set by EndGameComponent after a win, leave the
            // pickup in place with no reward.
            if (player.Lives > 0) // We don't want the player to gain lives when he is already dead...
            {
                player.Lives += 1;
                player.Score += 1000;
                // A new cue is taken from the shared bank on each pickup, replacing the one held
                // in the static field.
                _laugh = _soundBank.GetCue("laugh");
                _laugh.Play();
                new GuiPlay();
                ourObject.MarkForDelete = true;
            }
        }

        #region ITickObject Members
        public virtual void ProcessTick(Move move, float dt)
        {

        }

        public virtual void InterpolateTick(float k)
        {

        }

        #endregion

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            _1UPComponent newObject = (_1UPComponent)obj;
            newObject.OneUpEffect = this.OneUpEffect;
            // The wave bank reference is copied, but the sound bank is static and is rebuilt in
            // _OnRegister instead.
            newObject._waveBank = this._waveBank;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;
            else if (!(owner is T2DSceneObject))
                return false;

            // Each registration builds a new sound bank and replaces the shared static one, so the
            // most recently registered pickup's bank is the one the callback uses.
            _soundBank = new SoundBank(Game.Instance.Engine.SFXDevice, @"data/sounds/Sound Bank.xsb");

            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
