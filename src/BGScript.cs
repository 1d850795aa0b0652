/*
 * Scrolls this object's texture sideways at a rate scaled by the scene's speed over its maximum,
 * both read each frame from the MainScript found on the "Scene" object.
 */
using UnityEngine;

public class BGScript : MonoBehaviour {
	private float sceneVel;
	private float sceneMaxVel;
	private float movimientoText;
	public float velPorcentaje;
	private bool movimiento;
	private MainScript mainSCR;

	void Awake(){
		mainSCR = GameObject.Find ("Scene").GetComponent<MainScript> ();
	}

	void Update () {
		if (movimiento) {
			sceneVel = mainSCR.velocidad;
			sceneMaxVel = mainSCR.obtenerVelMax ();
			// At half of max speed with velPorcentaje 0.2, the offset grows by 0.1 per second.
			movimientoText = -(sceneVel / sceneMaxVel) * velPorcentaje * Time.smoothDeltaTime;
			renderer.material.mainTextureOffset -= new Vector2 (movimientoText, 0);
		} else if (mainSCR.velocidad != 0) {
			movimiento = true;			
		}
	}

	public void detenerEscenario(){
		movimiento = false;
	}

	public void moverEscenario(){
		movimiento = true;
	}
}
