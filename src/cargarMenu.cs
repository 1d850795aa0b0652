/*
 * Waits 2.5 seconds after the scene starts, then loads the Menu scene.
 */
using UnityEngine;
using System.Collections;

public class cargarMenu : MonoBehaviour {

	void Start ()
	{
		StartCoroutine (carga ());
	}

	IEnumerator carga ()
	{
		yield return new WaitForSeconds(2.5f);
		Application.LoadLevel ("Menu");

	}
}
