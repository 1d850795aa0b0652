using UnityEngine;

/// <summary>
/// This script simply defines which equipment slot is going to be replaced.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;	// The object this UIEquipmentSlot
	public InvBaseItem.Slot slot;	// Equipment slot this component will replace

	// Get the item from the equipment slot that's being replaced
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	// Replace the equipment's item
	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without an equipment target the item is handed back unchanged, and observedItem reports
		// an empty slot.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
