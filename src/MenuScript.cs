/*
 * Runs both the menu scene and the in-game HUD. Awake reads the loaded scene name, and only in
 * "Menu" does it look up the exit, donation and credits panels and hide them. Start picks a
 * full-screen filter sprite for that scene, sets it opaque and fades it out. IsFading is true
 * while a fade coroutine runs, and most button handlers do nothing during that time. bloqueado
 * lets only one panel or the credits be open at a time. mostrar and esconder pair the filter
 * dimming with a collider that blocks taps behind the panel.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuScript : MonoBehaviour 
{
	private GameObject sonidoSprite;
	private GameObject grupoSalir;
	private GameObject grupoDonacion;
	private GameObject creditos;
	
	private GameObject filtro;
	
	private string escenaActual;

	private bool IsFading = false;
	private bool bloqueado = false;

	private void Awake()
	{
		// Any scene other than "Menu" is treated as the HUD, which uses "filtroHUD" and skips the
		// panel setup.
		escenaActual = Application.loadedLevelName;
		
		if(escenaActual == "Menu")
		{
			grupoDonacion = GameObject.Find("GrupoDonacion");
			grupoSalir    = GameObject.Find("GrupoSalir");
			sonidoSprite  = GameObject.Find("BackgroundSound");
			creditos      = GameObject.Find("Creditos");
			
			// GameObject.Find only returns active objects, so the panels are stored before being
			// deactivated here, and later code reopens them through these references.
			grupoSalir.SetActive(false);
			grupoDonacion.SetActive(false);
			creditos.SetActive(false);
		}

		GameObject.Find("ADS").GetComponent<anunciosManager>().obtenerNombreEscena();
	}

	// Use this for initialization
	void Start () 
	{
		if(escenaActual == "Menu")
		{
			// Actualizamos los puntos en el Menú
			int puntos_ultimapartida = GlobalVars.Puntos;
			// A zero score hides both last-score widgets. Start clears the score further down, so
			// this also happens on any later visit to the menu that follows no scored game.
			if(puntos_ultimapartida != 0)
			{
				GameObject.Find("ScoreLabel").GetComponent<UILabel>().text = puntos_ultimapartida.ToString();
			}else{
				GameObject.Find("LastScore").GetComponent<UISprite>().enabled = false;
				GameObject.Find("ScoreLabel").GetComponent<UILabel>().enabled = false;
			}

			// Actualizamos los registros en Google Play (si el caso es que debemos actualizarlos)
			GooglePlayScript.Instance.gestionMarcadores(puntos_ultimapartida);

			GameObject.Find("RecordLabel").GetComponent<UILabel>().text = GlobalVars.Record.ToString();

			// Cleared only after the score has been shown and passed to the Google Play script.
			GlobalVars.Puntos = 0;
			GlobalVars.EstadoIntro = GlobalVars.EstIntro.Nuevo;

			filtro = GameObject.Find("filtroMenu");

			comprobarSonido();

			// Pantalla de donaciones
			if(GlobalVars.NPartidas % 30 == 0 && GlobalVars.NPartidas > 20 && !GameDataExample.IsDonationMade )
			{
				// Shown only when no donation is recorded and the game count is a multiple of 30
				// above 20, so at 30, 60, 90 and so on. Closing the dialog calls OnDialogClose.
				AndroidDialog dialog = AndroidDialog.Create("Gum Run", "Buy the ads free version!");
				dialog.addEventListener( "complete", OnDialogClose );
			}
		}else{
			filtro = GameObject.Find("filtroHUD");
		}
		// Sets the filter fully opaque at once, so fadeFromBlack reveals the scene from black.
		TweenAlpha.Begin(filtro.gameObject, 0f, 1f);

		StartCoroutine(fadeFromBlack());
	}

	private void Update()
	{
		if(escenaActual == "Menu" && Input.GetKeyDown(KeyCode.Escape))
		{
			mostrarGrupoSalir();
		}
	}

	public void AbrirFacebook()
	{
		// Ignored while a fade runs, so a tap during a scene transition opens nothing.
		if(!IsFading)
		{
			Application.OpenURL("https://es-es.facebook.com/pages/Example-Studio/100000000000000");
		}
	}

	public void AbrirTwitter()
	{
		if(!IsFading)
		{
			Application.OpenURL("https://twitter.com/ExampleStudio");
		}
	}

	public void AbrirRate()
	{
				
		if(!IsFading)
		{
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.gumrun");
		}
	}

	public void AbrirLogrosGP()
	{
		GooglePlayScript.Instance.abrirLogros();
	}

	public void AbrirMarcadoresGP()
	{
		GooglePlayScript.Instance.abrirPuntuaciones();
	}

	// Funcion para hacer donacion desde la tienda
	public void HacerDonacionTienda()
	{
		GameObject.Find("Tienda").GetComponent<TiendaScript>().hacerDonacion();
	}
	
	public void MostrarCreditos()
	{
		if(!bloqueado)
		{
			bloqueado = true;
			
			creditos.SetActive(true);
			// Resets the alpha to 0 and shows the sprite, then dims to 0.9 over 0.25 s behind the
			// credits.
			TweenAlpha.Begin(filtro.gameObject, 0f, 0f);
			filtro.GetComponent<UISprite>().enabled = true;
			
			TweenAlpha.Begin(filtro.gameObject, 0.25f, 0.9f);
			creditos.transform.localPosition = new Vector3(0,0,0);
		}
	}
	
	public void OcultarCreditos()
	{
		StartCoroutine(finCreditos());
	}

	IEnumerator finCreditos()
	{
		// Drops the filter to 0.6, and fadeFromBlack then takes it to 0.
		TweenAlpha.Begin(filtro.gameObject, 0f, 0.6f);
		StartCoroutine(fadeFromBlack());
		
		creditos.transform.localPosition = new Vector3(0,1000,0); // Para desactivarlo del todo y devolverlo hacia abajo para poder acceder a los objetos
		yield return new WaitForSeconds(0.25f);
		creditos.SetActive(false);
		
		bloqueado = false;
	}

	public void salir()
	{
		Application.Quit();
	}
	
	public void cargarNivel()
	{	
		if(!IsFading)
		{
			// Fades to full black, then loads "Juego".
			StartCoroutine (fadeToBlack(1f, "Juego"));
		}
	}
	
	/// <summary>
	/// valMaximo is the target alpha: 1 before a scene load, 0.5 when dimming behind a panel. A
	/// null or empty levelName only dims and loads nothing.
	/// </summary>
	public IEnumerator fadeToBlack(float valMaximo, string levelName)
	{
		IsFading = true;
		
		TweenAlpha.Begin(filtro.gameObject, 0f, 0f);
		filtro.GetComponent<UISprite>().enabled = true;
		yield return new WaitForSeconds(0.01f);
		
		TweenAlpha.Begin(filtro.gameObject, 0.25f, valMaximo);
		yield return new WaitForSeconds(0.25f);
		
		IsFading = false;
		
		if(!System.String.IsNullOrEmpty(levelName))
		{
			Application.LoadLevel (levelName);
		}
	}
	
	/// <summary>
	/// After the 0.25 s fade to transparent, the sprite is disabled and its alpha is put back to 1,
	/// so the next fade starts from opaque.
	/// </summary>
	IEnumerator fadeFromBlack()
	{
		IsFading = true;
		
		filtro.GetComponent<UISprite>().enabled = true;
		yield return new WaitForSeconds(0.05f);
		
		TweenAlpha.Begin(filtro.gameObject, 0.25f, 0f);
		yield return new WaitForSeconds(0.25f);
		
		filtro.GetComponent<UISprite>().enabled =false;
		TweenAlpha.Begin(filtro.gameObject, 0f, 1f);
		
		IsFading = false;
	}

	public void filtroON()
	{	
		StartCoroutine (fadeToBlack(0.5f, null));
	}
	
	public void filtroOFF()
	{
		StartCoroutine (fadeFromBlack());
	}

	public void bloqueoON()
	{
		// The collider on the filter catches taps so controls behind it don't respond.
		filtro.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void bloqueoOFF()
	{
		StartCoroutine(quitarBloqueo());
	}
	
	IEnumerator quitarBloqueo()
	{
		// The collider stays on for 0.5 s after a panel starts closing.
		yield return new WaitForSeconds(0.5f);
		filtro.GetComponent<BoxCollider>().enabled = false;
	}
	
	// Mostrar resultados de la partida con records
	public void pantallaRecord(int puntuacion)
	{
		// Only the background tween depends on IsFading; the record sprite, label and particles
		// are shown in every case.
		if(!IsFading)
		{
			UISprite fondoRecord = GameObject.Find("FILTROTAP").transform.FindChild("back").GetComponent<UISprite>();
			TweenAlpha.Begin(fondoRecord.gameObject, 0f, 0f);
			TweenAlpha.Begin(fondoRecord.gameObject, 0.4f, 1f);
		}
		
		GameObject recordSprite = GameObject.Find("NEWRECORD");
		GameObject recordText = GameObject.Find("PUNTOS");
		recordSprite.GetComponent<UISprite>().enabled 	= true;
		recordText.GetComponent<UILabel>().enabled 		= true;
		recordText.GetComponent<UILabel>().text 		= puntuacion.ToString();
		
		recordSprite.GetComponent<TweenPosition>().enabled  = true;
		recordText.GetComponent<TweenPosition>().enabled    = true;
		
		ParticleSystem particle1 = GameObject.Find("RecordParticles1").GetComponent<ParticleSystem>();
		ParticleSystem particle2 = GameObject.Find("RecordParticles2").GetComponent<ParticleSystem>();
		particle1.Play();
		particle2.Play();
	}

	public void mostrarGrupoDonacion()
	{
		if(!IsFading)
		{
			StartCoroutine(mostrar(grupoDonacion));
		}
	}

	public void mostrarGrupoSalir()
	{
		if(!IsFading)
		{
			StartCoroutine(mostrar(grupoSalir));
		}
	}

	IEnumerator mostrar(GameObject grupo)
	{		
		// If a panel or the credits are already open, the call does nothing. Otherwise it dims to
		// 0.5, blocks input, waits 0.1 s and slides the panel in.
		if(!bloqueado)
		{
			bloqueado = true;
			grupo.SetActive(true);
			filtroON();
			bloqueoON();
			
			
			yield return new WaitForSeconds(0.1f);
			grupo.GetComponent<TweenPosition>().enabled = true;
			grupo.GetComponent<TweenPosition>().PlayForward();
		}
	}

	public void esconderGrupoDonacion()
	{
		StartCoroutine (esconder (grupoDonacion));
	}

	public void esconderGrupoSalir()
	{
		StartCoroutine (esconder (grupoSalir));
	}

	IEnumerator esconder(GameObject grupo)
	{
		// Doesn't check bloqueado. It slides the panel back, fades the filter, then after 0.5 s
		// starts removing the collider and deactivates the panel. New panels are allowed 0.1 s
		// after that.
		grupo.GetComponent<TweenPosition>().PlayReverse();
		filtroOFF();
		
		yield return new WaitForSeconds(0.5f);
		bloqueoOFF();
		grupo.GetComponent<TweenPosition>().enabled = false;
		grupo.SetActive(false);
		
		yield return new WaitForSeconds(0.1f);
		bloqueado = false;
	}

	public void cambiarSonido()
	{
		// Toggles the global volume. Any value other than exactly 0 counts as on and is set to 0.
		if(AudioListener.volume == 0f)
		{
			AudioListener.volume = 1f;
			sonidoSprite.GetComponent<UISprite>().spriteName = "sound";
		}else{
			AudioListener.volume = 0f;
			sonidoSprite.GetComponent<UISprite>().spriteName = "no-sound";
		}
	}

	public void comprobarSonido()
	{
		// Only a volume of exactly 1 shows the "sound" icon.
		if(AudioListener.volume == 1f)
		{
			sonidoSprite.GetComponent<UISprite>().spriteName = "sound";
		}else{
			sonidoSprite.GetComponent<UISprite>().spriteName = "no-sound";
		}
	}

	// Funcion de cerrar dialogo de android
	private void OnDialogClose( CEvent e )
	{
		( e.dispatcher as AndroidDialog ).removeEventListener( "complete", OnDialogClose );

		// The event data is cast to int and then to the dialog result enum. Only OKAY starts the
		// purchase; other results just close the dialog.
		AndroidDialogResult result = (AndroidDialogResult)(int)e.data;
		switch( result )
		{
		case AndroidDialogResult.OKAY:
			HacerDonacionTienda();
			break;
		}
	}
}
