/*
 * Plays the game's audio through XNA's XACT classes, from a component attached to a scene object.
 * Registration loads the audio engine, wave bank and sound bank, prepares the background cue, and
 * then registers for ticks. On each tick, while PlayFixedSound is set, the cue named by
 * FixedSoundName is restarted if it is not already playing. PlaySound fires one-off cues, and
 * StopFixedSound halts the looping cue and clears the flag. Other code reaches this component by
 * finding the object named "soundSceneObject", including the collision handler here and Game's win
 * and lose screens.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using RenveBex.Torque.Core;
using RenveBex.Torque.MathUtil;
using RenveBex.Torque.Util;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;


namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class SoundComponent : TorqueComponent, ITickObject
    {
        WaveBank _waveBank;
        SoundBank _soundBank;

        /// <summary>
        /// Holds the current looping cue. It starts as the unplayed "BackgroundMusic" cue from
        /// registration.
        /// </summary>
        Cue _cueFixed;

        AudioEngine _engine;

        #region properies
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        private bool _playFixedSound = false;
        public bool PlayFixedSound
        {
            get { return _playFixedSound; }
            set { _playFixedSound = value; }
        }


        private string _soundName;
        public string FixedSoundName
        {
            get { return _soundName; }
            set { _soundName = value; }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate CollisionSound
        {
            get { return new T2DOnCollisionDelegate(PlaybackCollisionSound); }
        }
        #endregion

        /// <summary>
        /// Plays the "bird" cue on any collision routed here. It assumes "soundSceneObject" exists
        /// and carries a SoundComponent, because neither lookup is checked.
        /// </summary>
        public static void PlaybackCollisionSound(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            T2DSceneObject soundSceneObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("soundSceneObject");
            SoundComponent soundComponent = soundSceneObject.Components.FindComponent<SoundComponent>();

            soundComponent.PlaySound("bird");
        }

        #region ITickObject Members
		// advance time on the interface
        public virtual void ProcessTick(Move move, float dt)
        {
            // While the flag is set, this runs every tick. PlaybackFixedSound decides whether the
            // cue actually restarts.
            if (_playFixedSound)
            {
                PlaybackFixedSound(_soundName);
            }
        }

        public virtual void InterpolateTick(float k)
        { }

        #endregion

        #region PublicFunctions
        /// <summary>
        /// Only the two settings are copied. The banks and cues are built per instance when it
        /// registers.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            SoundComponent component = (SoundComponent)obj;
            component.PlayFixedSound = this.PlayFixedSound;
            component.FixedSoundName = this.FixedSoundName;
        }

        public void PlaybackFixedSound(string SoundName)
        {
            if (_soundBank != null)
            {
                // A cue that is still playing is left alone, so ticks never stack copies. A
                // stopped or finished cue is replaced by a fresh one fetched by name.
                if (_cueFixed == null || !_cueFixed.IsPlaying)
                {
                    _cueFixed = _soundBank.GetCue(SoundName);
                    _cueFixed.Play();
                }
            }
        }

        public void PlaySound(string SoundName)
        {
            if (_soundBank != null)
            {
                _soundBank.GetCue(SoundName).Play();
            }
        }

        /// <summary>
        /// Clearing the flag stops ProcessTick from starting the cue again on the next tick.
        /// </summary>
        public void StopFixedSound()
        {
            if (_soundBank != null)
            {
                this._playFixedSound = false;
                // Immediate cuts the cue off without letting it fade out.
                _cueFixed.Stop(AudioStopOptions.Immediate);
            }
        }

        #endregion

        #region protected_stuff
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // initialize Audio components
            _engine = new AudioEngine("data/sounds/GameSounds.xgs");
            // The banks use the SFX device from the running game's engine, so Game.Instance must
            // already exist.
            _waveBank = new WaveBank(Game.Instance.Engine.SFXDevice, "data/sounds/Wave Bank.xwb");
            _soundBank = new SoundBank(Game.Instance.Engine.SFXDevice, "data/sounds/Sound Bank.xsb");

            // This cue is only fetched here, not played. The first tick with the flag set replaces
            // it with a cue named by FixedSoundName.
            _cueFixed = _soundBank.GetCue("BackgroundMusic");
                        

            //Register for ticks.
            ProcessList.Instance.AddTickCallback(base.Owner, this);
            // Ticks start only after the sound bank exists, so ProcessTick always sees a loaded
            // bank.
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
        #endregion
    }
}
