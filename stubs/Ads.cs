// Stand-in for the banner ads service, which is not rebuilt: it only prints the banner shown or hidden.
using UnityEngine;

public static class Banner
{
	public static bool visible { get; private set; }

	public static void Show() { visible = true; Debug.Log("Banner shown"); }
	public static void Hide() { visible = false; Debug.Log("Banner hidden"); }
}
