using UnityEngine;
using System.Collections;

/// <summary>
/// Controla la partida: el intro, la velocidad del scroll, los saltos, los puntos y el game over.
/// </summary>
public class MainScript : MonoBehaviour
{
	public float velocidad = 5f;
	public bool intro;

	private float velMax = 10f;
	private float aceleracion = 0.1f;
	private float distancia;

	/// <summary>
	/// Referencias a componentes
	/// </summary>
	private PlayerScript jugador;
	private BGScript fondo;
	private MenuScript menuSCR;

	private void Awake()
	{
		intro = GlobalVars.EstadoIntro == GlobalVars.EstIntro.Nuevo;
		jugador = GameObject.Find("Player").GetComponent<PlayerScript>();
		fondo = GameObject.Find("Background").GetComponent<BGScript>();
		menuSCR = GameObject.Find("UI").GetComponent<MenuScript>();
	}

	private void Start()
	{
		GlobalVars.Puntos = 0;
		GlobalVars.Puntuado = false;
		GlobalVars.EstadoIntro = GlobalVars.EstIntro.Empezado;

		if(intro)
		{
			// El jugador guarda la velocidad y la devuelve con el primer toque
			jugador.SendMessage("guardarVel", velocidad);
			velocidad = 0;
		}
	}

	private void Update()
	{
		// Parado durante el intro y tras el game over
		if(intro || GlobalVars.Puntuado)
		{
			return;
		}

		if(Input.GetButtonDown("Fire1"))
		{
			jugador.saltar();
			GlobalVars.NSaltos++;
		}

		velocidad = System.Math.Min(velocidad + aceleracion * Time.deltaTime, velMax);
		jugador.cambiarVel(velocidad);

		// Los puntos son la distancia recorrida
		distancia += velocidad * Time.deltaTime;
		GlobalVars.Puntos = (int)distancia;
	}

	public float obtenerVelMax()
	{
		return velMax;
	}

	public void gameOver()
	{
		// Cada trigger lo llama: Puntuado hace que solo cuente una vez por partida
		if(GlobalVars.Puntuado)
		{
			return;
		}
		GlobalVars.Puntuado = true;

		velocidad = 0;
		jugador.muerto();
		fondo.detenerEscenario();

		GlobalVars.NPartidas++;
		GlobalVars.PuntosTotales += GlobalVars.Puntos;

		if(GlobalVars.Puntos > GlobalVars.Record)
		{
			GlobalVars.Record = GlobalVars.Puntos;
			menuSCR.pantallaRecord(GlobalVars.Puntos);
		}

		SaveData.Save();
		StartCoroutine(volverMenu());
	}

	IEnumerator volverMenu()
	{
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(menuSCR.fadeToBlack(1f, "Menu"));
	}
}
