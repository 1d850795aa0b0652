/*
 * Builds each scene headless as plain objects with the names and components that the scripts look
 * up, and registers one builder per scene with Host. Main registers them, loads the scene named by
 * the first argument or the splash, and then reads console lines as commands. Each command presses
 * input, runs frames, calls a method by name, answers the open dialog or prints the scene. A
 * failing command prints its message and the loop goes on.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Hace de motor: registra la construccion de cada escena (objetos sin arte, con los nombres y
/// componentes que buscan los scripts), carga la primera y convierte las lineas escritas en la
/// entrada del jugador.
/// </summary>
public static class Programa
{
	/// <summary>
	/// Only registers the builders; nothing is built until Host.LoadScene runs one, so the tests
	/// can call this once and reload scenes freely.
	/// </summary>
	public static void RegistrarEscenas()
	{
		Host.RegisterScene("Splash", () =>
		{
			var splash = new GameObject("Splash");
			splash.AddComponent<InitialLoad>();
			splash.AddComponent<cargarMenu>();
		});

		Host.RegisterScene("Menu", () =>
		{
			Nuevo<MenuScript>("UI");
			// The exit and donation groups start 800 units below with a disabled slide tween whose
			// target stays at the origin.
			Deslizar(new GameObject("GrupoSalir"));
			Deslizar(new GameObject("GrupoDonacion"));
			// An empty object that the menu finds by name only.
			new GameObject("Creditos");
			Nuevo<UISprite>("BackgroundSound");
			Nuevo<UILabel>("ScoreLabel");
			Nuevo<UILabel>("RecordLabel");
			Nuevo<UISprite>("LastScore");
			Filtro("filtroMenu");
			Nuevo<anunciosManager>("ADS");
			Nuevo<TiendaScript>("Tienda");
			Nuevo<GooglePlayScript>("GooglePlay");
		});

		Host.RegisterScene("Juego", () =>
		{
			Nuevo<MainScript>("Scene");
			// The clips, rigidbody and renderer are added because the player's script reaches them
			// through fields and through the rigidbody2D and renderer properties, which look the
			// components up and give null without them.
			var jugador = Nuevo<PlayerScript>("Player");
			jugador.hit = new AudioClip("hit");
			jugador.death = new AudioClip("death");
			jugador.gameObject.AddComponent<Rigidbody2D>();
			jugador.gameObject.AddComponent<Renderer>();
			var fondo = Nuevo<BGScript>("Background");
			fondo.velPorcentaje = 0.2f;
			fondo.gameObject.AddComponent<Renderer>();
			Desvanecer(Nuevo<UISprite>("ICONOTAP"));
			Desvanecer(Nuevo<UILabel>("TEXTOTAP"));
			var fondoTap = Nuevo<UISprite>("back");
			// Parented under FILTROTAP, so the back sprite is active only while FILTROTAP is.
			fondoTap.transform.parent = new GameObject("FILTROTAP").transform;
			Desvanecer(fondoTap);
			// The record widgets start disabled and below the screen, to be shown and slid in at a
			// new record.
			Deslizar(Oculto(Nuevo<UISprite>("NEWRECORD")).gameObject);
			Deslizar(Oculto(Nuevo<UILabel>("PUNTOS")).gameObject);
			Nuevo<ParticleSystem>("RecordParticles1");
			Nuevo<ParticleSystem>("RecordParticles2");
			Filtro("filtroHUD");
			Nuevo<anunciosManager>("ADS");
			Nuevo<MenuScript>("UI");
		});

		Host.RegisterScene("Inventario", () =>
		{
			var baseDatos = Nuevo<InvDatabase>("Base de datos");
			baseDatos.items.Add(new InvBaseItem { id = 1, name = "Espada", slot = InvBaseItem.Slot.Weapon, minItemLevel = 1, maxItemLevel = 10 });
			baseDatos.items.Add(new InvBaseItem { id = 2, name = "Escudo", slot = InvBaseItem.Slot.Shield, minItemLevel = 5, maxItemLevel = 15 });
			baseDatos.items.Add(new InvBaseItem { id = 3, name = "Casco", slot = InvBaseItem.Slot.Head, minItemLevel = 3, maxItemLevel = 3 });
			baseDatos.items.Add(new InvBaseItem { id = 4, name = "Armadura", slot = InvBaseItem.Slot.Body, minItemLevel = 8, maxItemLevel = 20 });
			var equipo = Nuevo<InvEquipment>("Personaje");
			// The ID 99 matches no item in the database above, so only the sword and the helmet
			// can be equipped.
			equipo.gameObject.AddComponent<EquipItems>().itemIDs = new[] { 1, 3, 99 };
			Nuevo<EquipRandomItem>("BotonAleatorio").equipment = equipo;
			var ranura = Nuevo<UIEquipmentSlot>("Ranura");
			ranura.equipment = equipo;
			ranura.slot = InvBaseItem.Slot.Weapon;
		});
	}

	/// <summary>
	/// T needs a parameterless constructor because the engine's AddComponent creates it with new.
	/// </summary>
	private static T Nuevo<T>(string nombre) where T : Component, new()
	{
		return new GameObject(nombre).AddComponent<T>();
	}

	/// <summary>
	/// Returns the same component so a disable can be chained into a further call.
	/// </summary>
	private static T Oculto<T>(T componente) where T : Behaviour
	{
		componente.enabled = false;
		return componente;
	}

	// Filtro negro a pantalla completa; su collider bloquea los toques
	private static void Filtro(string nombre)
	{
		Oculto(Nuevo<BoxCollider>(nombre)).gameObject.AddComponent<UISprite>();
	}

	// Tween desactivado que desvanece el widget
	private static void Desvanecer(UIWidget widget)
	{
		// The tween fades from the default alpha of 1 down to 0 over 0.5 s, which is 30 frames at
		// 1/60 s.
		var tween = Oculto(widget.gameObject.AddComponent<TweenAlpha>());
		tween.to = 0f;
		tween.duration = 0.5f;
	}

	// Tween desactivado que lo desliza desde abajo hasta su sitio
	private static void Deslizar(GameObject objeto)
	{
		var tween = Oculto(objeto.AddComponent<TweenPosition>());
		// The chained assignment puts both the object and the tween's start at (0, -800, 0).
		tween.from = objeto.transform.localPosition = new Vector3(0, -800, 0);
		tween.duration = 0.3f;
	}

	public static void Main(string[] args)
	{
		RegistrarEscenas();
		// An unregistered scene name throws here, outside the try, and ends the program.
		Host.LoadScene(args.Length > 0 ? args[0] : "Splash");
		// Stops at the end of input or at a line that reads quit, ignoring spaces around it.
		for (string linea; (linea = Console.ReadLine()) != null && linea.Trim() != "quit";)
		{
			// Repeated spaces give no empty words, and a blank line gives no words at all, which
			// the empty case skips.
			string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (p.Length > 0 ? p[0] : "")
				{
					case "": break;
					// Seconds use a dot whatever the culture; "wait 0.5" runs 30 frames.
					case "wait": Host.Run(float.Parse(p[1], CultureInfo.InvariantCulture)); break;
					// The press counts only in the next frame, so one frame is run right away to
					// let the scripts see it.
					case "tap": Host.Press("Fire1"); Host.Frame(); break;
					case "back": Host.Press(KeyCode.Escape); Host.Frame(); break;
					// ARG stays a string here; the call converts it to the method's parameter
					// type.
					case "send": Host.Send(p[1], p[2], p.Length > 3 ? p[3] : null); break;
					// The result is matched by its exact name, such as OKAY or CLOSED.
					case "dialog": (AndroidDialog.open ?? throw new InvalidOperationException("No dialog is open")).Answer(Enum.Parse<AndroidDialogResult>(p[1])); break;
					case "dump": Console.Write(Host.Dump()); break;
					default: Console.WriteLine("Commands: wait S, tap, back, send OBJECT METHOD [ARG], dialog RESULT, dump, quit"); break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
			}
		}
	}
}
