using UnityEngine;

/// <summary>
/// Equips the specified items on the character when the script starts.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// A null or empty list equips nothing, but the component still removes itself.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var equipment = GetComponent<InvEquipment>();

			if (equipment == null)
				equipment = gameObject.AddComponent<InvEquipment>();

			// The int Random.Range excludes its upper bound, so quality ends up 0 to 11.
			const int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				var bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// Remove this script as it's no longer needed
		Destroy(this);
	}
}
