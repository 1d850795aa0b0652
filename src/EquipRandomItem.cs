using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates a random item and equips it when clicked.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		// Clicks do nothing until an equipment target is assigned.
		if (equipment == null) return;

		// Get a list of all database items
		List<InvBaseItem> items = InvDatabase.list[0].items;
		// Items are drawn only from the first database in InvDatabase.list, and an empty one
		// leaves the click with no effect.
		if (items.Count == 0) return;

		// Quality ends up 0 to 11, since the int Random.Range excludes 12.
		const int maxQuality = 12;

		// Pick a random item
		int iitem = Random.Range(0, items.Count);
		InvBaseItem bi = items[iitem];

		// Create this item
		InvGameItem item = new InvGameItem(iitem, bi);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Inventory items always get equipped
		equipment.Equip(item);
	}
}
