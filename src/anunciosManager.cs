using UnityEngine;

/// <summary>
/// Banner de anuncios: se muestra en el menu, se oculta en el juego y no aparece tras la donacion
/// </summary>
public class anunciosManager : MonoBehaviour
{
	public void obtenerNombreEscena()
	{
		if(Application.loadedLevelName == "Menu" && !GameDataExample.IsDonationMade)
		{
			Banner.Show();
		}else{
			Banner.Hide();
		}
	}
}
