using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Conexion con Google Play: inicio de sesion, marcadores y logros
/// </summary>
public class GooglePlayScript : MonoBehaviour
{
	public static GooglePlayScript Instance;

	private const string marcadorPuntos = "marcador_puntos";

	private void Awake()
	{
		Instance = this;
		PlayGamesPlatform.Instance.Authenticate((bool conectado) => Debug.Log("Google Play conectado: " + conectado));
	}

	// Envia los puntos de la ultima partida al marcador
	public void gestionMarcadores(int puntos)
	{
		if(puntos != 0 && PlayGamesPlatform.Instance.IsAuthenticated())
		{
			PlayGamesPlatform.Instance.ReportScore(puntos, marcadorPuntos, (bool enviado) => {});
		}
	}

	public void abrirLogros()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	public void abrirPuntuaciones()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}
}
