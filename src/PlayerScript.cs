using UnityEngine;
using System.Collections;

/// <summary>
/// Gravity flips between floor and ceiling. A solid contact counts as landing, and any trigger ends
/// the run unless godMode is set.
/// </summary>
public class PlayerScript : MonoBehaviour 
{
	public AudioClip hit, death;
	
	private float posPlayer;
	public float miGravedad = -200;
	public float multRotacion = 1;
	
	private float rot;
	private float velRotacion;
	
	private bool invertido;
	private bool enTierra = true;
	
	private bool introPlayer;
	public  bool godMode = false;
	
	/// <summary>
	/// Referencias a componentes
	/// </summary>
	private Transform miTransform;
	private Rigidbody2D miRigidbody2D;
	private MainScript mainSCR;

	/// <summary>
	/// Variable auxiliar para guardar la velocidad del scroll durante el intro
	/// </summary>
	private float velocidadAux;
	private bool gameOver;
	
	private void Awake()
    { 
		/// <summary>
        /// Recogida de referencias
        /// </summary>
		mainSCR = GameObject.Find("Scene").GetComponent<MainScript>();
		miTransform = transform;
		miRigidbody2D = rigidbody2D;
		posPlayer = miTransform.position.x;
	}
	
	/// <summary>
	/// Funcion interna de comunicacion con MainScript para guardarse la velocidad del scroll para después de que termine el intro.
	/// Llamado SENDMESSAGE.
	/// </summary>
	/// <param name="velAux">Velocidad actual del Scroll.</param>
	public void guardarVel(float velAux)
	{
		velocidadAux = velAux;
	}

	/// <summary>
	/// Funcion para obtener la velocidad guardada desde otros scripts.
	/// </summary>
	public float obtenerVel ()
	{
		return velocidadAux;
	}
	
	/// <summary>
	/// Inicializacion
	/// </summary>
	private void Start()
	{
		introPlayer = mainSCR.intro;
	}
	
	private void Update () 
    {
		if(introPlayer)
        {
			// The first tap ends the intro and restores the scroll speed saved by guardarVel.
			if (Input.GetButtonDown("Fire1"))
            {
				introPlayer = false;

				mainSCR.intro = false;
				GameObject.Find("ICONOTAP").GetComponent<TweenAlpha>().enabled = true;
				GameObject.Find("TEXTOTAP").GetComponent<TweenAlpha>().enabled = true;
				GameObject.Find("FILTROTAP").GetComponentInChildren<TweenAlpha>().enabled = true;
				mainSCR.velocidad = velocidadAux;
			}
		}else if(!gameOver){
			/// <summary>
        	/// Anulacion de posiciones / velocidades indeseadas
        	/// </summary>
			miRigidbody2D.velocity = new Vector2(0,miGravedad);
			// Physics is overridden every frame: fixed vertical speed, and x pinned to the start
			// position so hits never push sideways.
			miTransform.position = new Vector3(posPlayer, miTransform.position.y, miTransform.position.z);
			
			float giro = velRotacion * multRotacion * Time.deltaTime;
			
			if(!invertido)
			{
				rot += giro;
			}else{
				rot -= giro;
			}
			
			if (!invertido)
			{
				renderer.transform.rotation = Quaternion.Euler(0f, 0f, rot);
			}else{
				renderer.transform.rotation = Quaternion.Euler(-180f, 0f, rot);
			}
	
			// Keeps rot within ±360.
			if (rot >= 360f || rot <= -360f)
			{
				rot = 0f;
			}
		}
	}
	
    /// <summary>
    /// Gestiona el salto del jugador, en funcion del punto de gravedad en el que se encuentra
    /// </summary>
    public void saltar()
    {
        // Only allowed on the ground. Sets speed 200 toward the opposite side; the sign of the
        // current value picks the direction.
        if (enTierra)
        {
            if(miGravedad > 0)
            {
                miGravedad = -200;
            }else{
                miGravedad = 200;
            }
            enTierra = false;
        }
    }
	
	
	private void OnCollisionEnter2D(Collision2D miColision)
	{
		// Only the first contact after a jump counts; contacts while grounded are ignored.
		if(!enTierra)
		{
			enTierra = true;
			
			if(miGravedad > 0)
			{
				// Keeps the sign but drops to 50, holding the player against the surface it landed
				// on.
				miGravedad = 50;
			}else{
				miGravedad = -50;
			}

			invertido = !invertido;
			// Mirroring rot makes the flipped sprite keep turning the same way on screen.
			rot=-rot;

			AudioSource.PlayClipAtPoint(hit, new Vector3());
		}
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (!godMode)
		{
			mainSCR.gameOver();
			AudioSource.PlayClipAtPoint(death, new Vector3());
		}
	}
	
	public void cambiarVel(float velocidad)
	{
		// Rotation runs opposite to the scroll speed's sign and is negated again while upside
		// down.
		velRotacion = -velocidad;
		
		if(invertido)
		{
			velRotacion = -velRotacion;
		}
	}

	private IEnumerator velProgresiva(float velocidad)
    {
		yield return new WaitForSeconds(0.1f);
		
		while (velRotacion < velocidad)
		{
			velRotacion++;
			
			if(invertido)
			{
				velRotacion = -velRotacion;
			}
		}
	}

	public void muerto()
	{
		miRigidbody2D.velocity = new Vector2(0,0);
		velRotacion = 0;
		// Stops the Update movement and rotation branch.
		gameOver = true;
	}
}
