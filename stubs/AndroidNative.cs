// Stand-in for the Android native plug-in's dialog, which is not here: Create prints the dialog, and
// the host answers it, which sends "complete" with the AndroidDialogResult to the listeners.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidDialogResult { OKAY, CLOSED }

public class CEvent
{
	public readonly object dispatcher, data;
	public CEvent(object dispatcher, object data) { this.dispatcher = dispatcher; this.data = data; }
}

public class AndroidDialog
{
	// The dialog on screen, waiting for the host's answer
	public static AndroidDialog open;
	private readonly Dictionary<string, Action<CEvent>> oyentes = new Dictionary<string, Action<CEvent>>();

	public static AndroidDialog Create(string title, string message)
	{
		Debug.Log("Dialog: " + title + " - " + message);
		return open = new AndroidDialog();
	}

	public void addEventListener(string evento, Action<CEvent> oyente) { oyentes[evento] = oyentes.GetValueOrDefault(evento) + oyente; }
	public void removeEventListener(string evento, Action<CEvent> oyente) { oyentes[evento] = oyentes.GetValueOrDefault(evento) - oyente; }

	public void Answer(AndroidDialogResult result)
	{
		open = null;
		oyentes.GetValueOrDefault("complete")?.Invoke(new CEvent(this, (int)result));
	}
}
