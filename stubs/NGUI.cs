// Stand-in for the engine's UI kit (NGUI), which is not here: widgets with an alpha and no drawing,
// tweens that play over their duration, and the kit's inventory example types.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour { public float alpha = 1f; }
public class UILabel : UIWidget { public string text = ""; }
public class UISprite : UIWidget { public string spriteName = ""; }

// Plays from factor 0 (from) to 1 (to) over duration while enabled, and disables itself at the end
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float factor;
	private int sentido = 1;

	protected abstract void Sample(float f);

	void Update()
	{
		factor = Math.Clamp(factor + sentido * Time.deltaTime / duration, 0f, 1f);
		Sample(factor);
		if (factor == (sentido + 1) / 2) enabled = false;
	}

	public void PlayForward() { sentido = 1; enabled = true; }
	public void PlayReverse() { sentido = -1; enabled = true; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Sample(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }

	// Takes or adds the tween on go and plays it from the widget's alpha; a duration of 0 sets it at once
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.from = go.GetComponent<UIWidget>().alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.factor = 0f;
		tween.PlayForward();
		if (duration <= 0f)
		{
			tween.Sample(1f);
			tween.enabled = false;
		}
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public static class NGUITools
{
	// Both bounds included
	public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
}

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Head, Body }

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1, maxItemLevel = 1;

	public override string ToString() { return name; }
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public readonly int baseItemID;
	public readonly InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi) { baseItemID = id; baseItem = bi; }

	public override string ToString() { return quality + " " + baseItem.name + " (level " + itemLevel + ")"; }
}

public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();

	// The loaded scene's databases
	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

	public static InvBaseItem FindByID(int id) { return list.SelectMany(db => db.items).FirstOrDefault(i => i.id == id); }
}

public class InvEquipment : MonoBehaviour
{
	public InvGameItem[] equippedItems = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	// Puts the item in the slot and returns the one it held; an item of another slot is handed back
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem anterior = equippedItems[(int)slot];
		equippedItems[(int)slot] = item;
		return anterior;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return equippedItems[(int)slot]; }
}

// A clicked slot swaps the item that the cursor holds with its own
public abstract class UIItemSlot : MonoBehaviour
{
	public static InvGameItem heldItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		heldItem = Replace(heldItem);
		Debug.Log(name + " holds " + (observedItem?.ToString() ?? "nothing") + ", the cursor " + (heldItem?.ToString() ?? "nothing"));
	}
}
