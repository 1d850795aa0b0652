using UnityEngine;
using System.IO;

public class InitialLoad : MonoBehaviour {

    /// <summary>
    /// Es el primer script que se ejecuta del proyecto.
    /// Inicializa las variables globales y carga el archivo de guardado
    /// </summary>
	private void Start ()
	{
		Debug.Log("persistentDataPath: " + Application.persistentDataPath);

		// Must run before SaveData.Load, or the reset would wipe any values the load sets.
		GlobalVars.ResetVars();
		GlobalVars.SaveFileName = Path.Combine(Application.persistentDataPath, "Data.sav");
		SaveData.Load ();
	}
}
