/*
 * A data-only component that holds an inventory item's name, count and capacity, plus the name and
 * data of the event used to use it. In this code it neither ticks nor listens for events. It
 * accepts only T2DSceneObject owners, and its CopyTo adds nothing beyond the base copy.
 */
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StarterGame2D
{
    /// <summary>
    /// Description of InventoryItemComponent.
    /// </summary>
    [TorqueXmlSchemaType]
    public class InventoryItemComponent : TorqueComponent
    {
        #region Properties

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public int ItemCount
        {
            // Nothing here keeps ItemCount within ItemCapacity or at zero or above; callers must
            // enforce that.
            get { return _itemCount; }
            set { _itemCount = value; }
        }

        public int ItemCapacity
        {
            get { return _itemCapacity; }
            set { _itemCapacity = value; }
        }

        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }

        public string UseItemEventName
        {
            get { return _useItemEventName; }
            set { _useItemEventName = value; }
        }

        /// <summary>
        /// Actual event data received from game
        /// </summary>
        public string UseItemEventData
        {
            get { return _useItemEventData; }
            set { _useItemEventData = value; }
        }
        #endregion

        #region Methods

        public override void CopyTo(TorqueComponent obj)
        {
            // Only the base copy runs; none of the five item fields are copied here.
            base.CopyTo(obj);
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Owners that are not scene objects fail registration.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;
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
        int _itemCount;

        int _itemCapacity;

        string _itemName;

        string _useItemEventName;

        string _useItemEventData;

        #endregion
    }
}
