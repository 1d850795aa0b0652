using UnityEngine;

/// <summary>
/// Static state that outlives scene loads. ResetVars leaves SaveFileName and DebugMode untouched.
/// </summary>
public static class GlobalVars
{
	public enum EstIntro { Nuevo, Empezado };

	public static string SaveFileName;
	public static EstIntro EstadoIntro;
	public static int Puntos;
	public static int NPartidas;
	public static int NSaltos;
	public static int PuntosTotales;
	public static int Record;
	public static bool Puntuado;		// Para saber si ya hemos actualizado los puntos en el calculo de medias

	public static bool DebugMode = false;

	public static void ResetVars()
	{		
		EstadoIntro = EstIntro.Nuevo;
		Puntos = 0;
		NPartidas = 0;
		NSaltos = 0;
		PuntosTotales = 0;
		Record = 0;
		Puntuado = false;
	}
}
