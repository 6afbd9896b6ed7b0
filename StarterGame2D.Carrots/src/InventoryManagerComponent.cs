using System.Collections.Generic;
using System.Xml.Serialization;
using RenveBex.Torque.Core;
using RenveBex.Torque.T2D;

namespace StarterGame2D
{
    /// <summary>
    /// This class handles pretty much all of the inventory logic.  The "logic" pretty much consists
    /// of adding items to a list, switching between the items, and when an item is used, firing off
    /// the appropriate item's event.  The item classes are just used as a holder for item properties.
    /// </summary>
    [TorqueXmlSchemaType]
    public class InventoryManagerComponent : TorqueComponent
    {
        public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

        // items, selections, item count
        private List<InventoryItemComponent> _listItems = new List<InventoryItemComponent>();
        private int _itemSelectedID = -1;
        /// <summary>
        /// Counts added items. It tracks _listItems.Count through AddItem and RemoveItem and bounds
        /// the selection wrap.
        /// </summary>
        private int _itemCount;

        [XmlIgnore]
        public int CurrentlySelectedItemID
        {
            get { return _itemSelectedID; }
            set 
            {
                _itemSelectedID = value; 
            }
        }

        /// <summary>
        /// Throws while nothing is selected (index -1).
        /// </summary>
        public string CurrentlySelectedItemName
        {
            get { return GetNameByPosition(_itemSelectedID); }
        }

        public int NumberItemsAvailable
        {
            get { return _listItems.Count; }
        }

        public static T2DOnCollisionDelegate AddItemToInventory { get { return ProcessInventoryAdd; } }

        /// <summary>
        /// Standard TorqueCopyTo
        /// </summary>
        /// <param name="obj"></param>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
        }

        /// <summary>
        /// Gets item name from list by position index (starting with 0).  Outputs item name string.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetNameByPosition(int index)
        {
            // The index must be between 0 and Count - 1, or the list throws.
            return _listItems[index].ItemName;
        }

        /// <summary>
        /// Gets item by position index (starting with 0).  Outputs the item's class object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public InventoryItemComponent GetItemByPosition(int index)
        {
            return (_listItems[index]);
        }

        /// <summary>
        /// Gets item by name.  Outputs the item's class object.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public InventoryItemComponent GetItemByName(string name)
        {
            // Matching is by exact, case-sensitive ItemName.
            foreach (InventoryItemComponent item in _listItems)
                if (item.ItemName.CompareTo(name) == 0)
                    return (item);
            return null;
        }

        /// <summary>
        /// Switches the item selection for parent GUIs to the next item (ID + 1).  
        /// </summary>
        public void SwitchToNextItem()
        {
            // Wraps from the last item to 0. With no items, the selection becomes -1.
            if ((CurrentlySelectedItemID + 1) >= _itemCount)
                CurrentlySelectedItemID = (_itemCount > 0) ? 0 : -1;
            else
                CurrentlySelectedItemID += 1;
        }

        /// <summary>
        /// Switches the item selection for parent GUIs to the last item (ID - 1).
        /// </summary>
        public void SwitchToLastItem()
        {
            // Wraps from 0 to the last item. With no items, the selection becomes -1.
            if ((CurrentlySelectedItemID - 1) < 0)
                CurrentlySelectedItemID = _itemCount - 1;
            else
                CurrentlySelectedItemID -= 1;
        }

        /// <summary>
        /// This function is used to add/update an item in the inventory list.  The parameters are listed below and contain
        /// the four main components of an item.  Most important is the event and event data.  The parameters are then stored
        /// accordingly in the item's class object for future use.  Note the "check" function near the end - this is used
        /// to select the first item in the list when you acquire your first item.  
        /// </summary>
        /// <param name="name">Item name</param>
        /// <param name="amount">Number of item</param>
        /// <param name="capacity">Maximum number the player can carry</param>
        /// <param name="eventName">Event name of the function to call</param>
        /// <param name="eventData">Data to pass to the called event function</param>
        public void AddItem(string name, int amount, int capacity, string eventName, string eventData)
        {
            // get item of the same name (if it exists in the inventory list
            InventoryItemComponent item = GetItemByName(name);

            // if it doesn't exist, create a new item for the list
            if (item == null)
            {
                // Capacity and event settings are taken only when the item is first added. Later
                // adds update only the count.
                item = new InventoryItemComponent();
                item.ItemName = name;
                item.ItemCapacity = capacity;
                item.UseItemEventName = eventName;
                item.UseItemEventData = eventData;
                _listItems.Add(item);
                _itemCount++;
                // The first item ever added becomes the selection automatically.
                if (_listItems.Count == 1)
                    CurrentlySelectedItemID = 0;
            }

            // increment item count & keep it under capacity
            item.ItemCount += amount;
            // Example: count 8, add 5, capacity 10, so the count is clamped to 10.
            if (item.ItemCount > capacity)
                item.ItemCount = capacity;
        }

        /// <summary>
        /// Fires off an event to use an item.  Takes the inventory ID and amount of
        /// item to use as a parameter.  Checks to see if the item has the number required.  If not, no event or function 
        /// is called (like "out of ammo" when firing).  Else, it fires the event, and the event triggers whatever function
        /// is bound to the item's event name (see documentation for "TorqueEvent").
        /// </summary>
        /// <param name="itemID">Inventory Item ID.  Query the manager class for this!</param>
        /// <param name="amount">Amount of the above item</param>
        public void UseItem(int itemID, int amount)
        {
            // A negative ID, meaning no selection, does nothing. An ID past the end throws.
            if (itemID >= 0)
            {
                InventoryItemComponent item = GetItemByPosition(itemID);
                if ((item != null) && (item.ItemCount >= amount))
                {
                    TorqueEvent<string> theEvent = new TorqueEvent<string>(item.UseItemEventName);
                    // The event is posted before the count drops, and only when enough items
                    // remain.
                    TorqueEventManager.Instance.MgrPostEvent<string>(theEvent, item.UseItemEventData);
                    item.ItemCount -= amount;
                }
            }
        }

        /// <summary>
        /// Removes an item from the inventory list and adjusts metrics accordingly.
        /// </summary>
        /// <param name="name"></param>
        public void RemoveItem(string name)
        {
            // Items are looked up by name. Nothing changes when no item with that name exists.
            InventoryItemComponent item = GetItemByName(name);
            if (!_listItems.Remove(item))
                return;
            _itemCount--;
            // Selection moves back one place rather than tracking the removed item. Example:
            // selection 2 becomes 1.
            if ((_itemSelectedID - 1) >= 0)
                _itemSelectedID--;
            else
                _itemSelectedID = -1;
        }

        public static void ProcessInventoryAdd(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // The pickup carries its own item component, whose count is the amount given to the
            // collector.
            InventoryItemComponent item = ourObject.Components.FindComponent<InventoryItemComponent>();
            InventoryManagerComponent theirInventory = theirObject.Components.FindComponent<InventoryManagerComponent>();
            if (theirInventory != null)
            {
                theirInventory.AddItem(item.ItemName, item.ItemCount, item.ItemCapacity, item.UseItemEventName, item.UseItemEventData);
                // The pickup is deleted only if the collector has an inventory.
                ourObject.MarkForDelete = true;
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;
            else if (!(owner is T2DSceneObject))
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
    }
}
