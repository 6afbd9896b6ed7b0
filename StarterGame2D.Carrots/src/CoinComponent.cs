/*
 * A coin pickup whose static collision callback, exposed as AddItemToInventory, does three things:
 * it credits the coin's Quantity and Points to the PlayerManagerComponent of the object that
 * touched it, plays the "crunch" cue, and marks the coin for deletion. The sound bank and cue are
 * static, so all coins share the bank created by the most recent registration.
 */
using System;
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace StarterGame2D
{
    /// <summary>
    /// Description of CoinComponent.
    /// </summary>
    [TorqueXmlSchemaType]
    public class CoinComponent : TorqueComponent, ITickObject
    {
        #region Properties

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public int Points
        {
            get { return _points; }
            set { _points = value; }
        }

        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        public static T2DOnCollisionDelegate AddItemToInventory
        {
            // Returns the static ProcessInventoryAdd as a collision delegate, so it can be
            // assigned without a coin instance.
            get { return ProcessInventoryAdd; }
        }
        #endregion

        #region Methods


        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            // Points and Quantity are copied so cloned coins award the same amounts.
            CoinComponent newObject = obj as CoinComponent;

            newObject._waveBank = _waveBank;
            newObject.Points = Points;
            newObject.Quantity = Quantity;
        }

        public static void ProcessInventoryAdd
            (T2DSceneObject ourObject,
             T2DSceneObject theirObject,
             T2DCollisionInfo info,
             ref T2DResolveCollisionDelegate resolve,
             ref T2DCollisionMaterial physicsMaterial)
        {

            // The other object must carry a PlayerManagerComponent; ourObject is the coin itself.
            PlayerManagerComponent player = theirObject.Components.FindComponent<PlayerManagerComponent>();

            // A collision when the player has zero lives awards nothing and leaves the coin in
            // place.
            if (player.Lives > 0)
            {

                // Each coin awards its own quantity and points.
                CoinComponent coin = ourObject.Components.FindComponent<CoinComponent>();
                player.PlayerScores(coin.Quantity, coin.Points);
                new GuiPlay();
                _crunch = _soundBank.GetCue("crunch");
                _crunch.Play();
                // Deletion is deferred through MarkForDelete, so the engine removes the coin later
                // rather than inside the collision callback.
                ourObject.MarkForDelete = true;
            }
        }
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // Each registration replaces the shared static bank.
            _soundBank = new SoundBank(Game.Instance.Engine.SFXDevice, "data/sounds/Sound Bank.xsb") ;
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
        #region Member variables
        int _points;

        int _quantity;

        WaveBank _waveBank;
        static SoundBank _soundBank;
        static Cue _crunch;
        #endregion
    }
}
