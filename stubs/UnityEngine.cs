// Stand-in for the game engine (UnityEngine), which is not here: no rendering and no physics.
// It holds one scene of objects and runs the scripts headless the way the engine does: Awake,
// Start, Update and the messages sent by name, coroutines and a fixed frame time of 1/60 s.
// Host is the host's part: it registers the scene builders, loads a scene, presses input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objetos = new List<GameObject>();
		static readonly Dictionary<string, Action> escenas = new Dictionary<string, Action>();
		static readonly List<(MonoBehaviour dueño, IEnumerator rutina, float hasta)> rutinas = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<object> pulsados = new HashSet<object>(), siguientes = new HashSet<object>();
		internal static string escenaPendiente;
		static bool construyendo;
		internal static int frame;

		public static void RegisterScene(string nombre, Action constructor) { escenas[nombre] = constructor; }

		// Drops the scene's objects and coroutines, builds the named scene, then sends Awake to all of it
		public static void LoadScene(string nombre)
		{
			objetos.Clear();
			rutinas.Clear();
			Application.loadedLevelName = nombre;
			construyendo = true;
			escenas[nombre]();
			construyendo = false;
			// Awake reaches every script of the scene, enabled or not, after the whole scene is
			// built. Unity likewise builds the scene first and calls Awake on disabled scripts
			// too.
			foreach (var c in objetos.SelectMany(o => o.componentes).OfType<MonoBehaviour>().ToList()) Mensaje(c, "Awake");
			Debug.Log("Scene loaded: " + nombre);
		}

		// A button name ("Fire1") or a KeyCode, down during the next frame only
		public static void Press(object entrada) { siguientes.Add(entrada); }
		internal static bool Pulsado(object entrada) { return pulsados.Contains(entrada); }

		public static void Run(float segundos)
		{
			for (int i = 0, n = (int)Math.Round(segundos / Time.deltaTime); i < n; i++) Frame();
		}

		public static void Frame()
		{
			frame++;
			pulsados = siguientes;
			siguientes = new HashSet<object>();
			foreach (var mb in Activos()) if (!mb.iniciado) { mb.iniciado = true; Mensaje(mb, "Start"); }
			foreach (var mb in Activos()) if (mb.iniciado) Mensaje(mb, "Update");
			foreach (var r in rutinas.ToList())
				if (Time.time >= r.hasta && rutinas.Remove(r)) Seguir(r.dueño, r.rutina);
			if (escenaPendiente != null)
			{
				string nombre = escenaPendiente;
				escenaPendiente = null;
				LoadScene(nombre);
			}
		}

		// Sends METHOD to an object as a UI button or the physics would, with ARG read as the method's parameter type
		public static void Send(string objeto, string metodo, string arg = null)
		{
			(GameObject.Find(objeto) ?? throw new ArgumentException("No active object " + objeto)).SendMessage(metodo, arg);
		}

		// The scene as the engine's inspector shows it: each active object, then its components' visible state
		public static string Dump()
		{
			var texto = new System.Text.StringBuilder();
			foreach (var o in objetos.Where(o => o.activeInHierarchy))
			{
				texto.AppendLine(o.name);
				foreach (var c in o.componentes)
				{
					texto.Append("  " + c.GetType().Name);
					for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					{
						const BindingFlags publicos = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
						foreach (var f in t.GetFields(publicos)) texto.Append(" " + f.Name + "=" + Texto(f.GetValue(c)));
						foreach (var p in t.GetProperties(publicos)) texto.Append(" " + p.Name + "=" + Texto(p.GetValue(c)));
					}
					texto.AppendLine();
				}
			}
			return texto.ToString();
		}

		static string Texto(object valor)
		{
			if (valor is IEnumerable lista && !(valor is string)) return "[" + string.Join(", ", lista.Cast<object>().Select(Texto)) + "]";
			return Convert.ToString(valor ?? "null", CultureInfo.InvariantCulture);
		}

		static List<MonoBehaviour> Activos()
		{
			return objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes).OfType<MonoBehaviour>().Where(mb => mb.enabled).ToList();
		}

		internal static void Añadido(Component c)
		{
			if (!construyendo && c is MonoBehaviour mb) Mensaje(mb, "Awake");
		}

		internal static void Seguir(MonoBehaviour dueño, IEnumerator rutina)
		{
			if (rutina.MoveNext())
				rutinas.Add((dueño, rutina, Time.time + (rutina.Current is WaitForSeconds w ? w.segundos : 0f)));
		}

		// Calls a method by name, public or private, on the script or its base classes. A value left
		// out is passed as the parameter's default; a string is read as the parameter's type.
		internal static bool Mensaje(MonoBehaviour c, string metodo, object valor = null)
		{
			for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethod(metodo, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (m == null) continue;
				var p = m.GetParameters();
				object[] args = null;
				if (p.Length > 0)
				{
					var tipo = p[0].ParameterType;
					if (valor is string s && tipo != typeof(string))
						valor = tipo.IsEnum ? Enum.Parse(tipo, s) : Convert.ChangeType(s, tipo, CultureInfo.InvariantCulture);
					else if (valor == null && tipo.IsValueType)
						valor = p[0].HasDefaultValue ? p[0].DefaultValue : Activator.CreateInstance(tipo);
					args = new[] { valor };
				}
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				return true;
			}
			return false;
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Only components are handled: passing a GameObject fails the cast here, and the component
		/// is removed at once. Unity also destroys whole objects and waits until the end of the
		/// frame.
		/// </summary>
		public static void Destroy(Object componente)
		{
			((Component)componente).gameObject.componentes.Remove((Component)componente);
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Host.objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes).OfType<T>().ToArray();
		}

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> componentes = new List<Component>();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string nombre)
		{
			name = nombre;
			Host.objetos.Add(this);
			transform = AddComponent<Transform>();
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only the flag changes here. Unity also sends OnEnable or OnDisable to the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool valor) { activeSelf = valor; }

		public static GameObject Find(string nombre)
		{
			return Host.objetos.Find(o => o.name == nombre && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this, name = name };
			componentes.Add(c);
			Host.Añadido(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return componentes.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() where T : Component
		{
			return activeInHierarchy ? GetComponent<T>() ?? Host.objetos.Where(o => o.transform.parent == transform)
				.Select(o => o.GetComponentInChildren<T>()).FirstOrDefault(c => c != null) : null;
		}

		/// <summary>
		/// A string argument is converted to the receiver's parameter type here, and a missing one
		/// becomes the parameter's default. Unity passes the value as given.
		/// </summary>
		public void SendMessage(string metodo, object valor = null)
		{
			bool recibido = false;
			foreach (var mb in componentes.OfType<MonoBehaviour>().ToList()) recibido |= Host.Mensaje(mb, metodo, valor);
			if (!recibido) Debug.LogError("SendMessage " + metodo + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string metodo, object valor = null) { gameObject.SendMessage(metodo, valor); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so toggling it sends no OnEnable or OnDisable as it does in Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool iniciado;

		// Runs to the first yield at once; the rest goes on in the frames that follow
		public void StartCoroutine(IEnumerator rutina) { Host.Seguir(this, rutina); }
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation;

		public Vector3 position
		{
			// Adds the parent's position only. Unity also applies the parent's rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform FindChild(string nombre)
		{
			return Host.objetos.Find(o => o.transform.parent == this && o.name == nombre)?.transform;
		}
	}

	/// <summary>
	/// Nothing ever moves a body by this velocity here, since there is no physics.
	/// </summary>
	public class Rigidbody2D : Component { public Vector2 velocity; }
	public class Material { public Vector2 mainTextureOffset; public override string ToString() { return "offset " + mainTextureOffset; } }
	public class Renderer : Component { public Material material = new Material(); }
	public class BoxCollider : Behaviour { }
	public class Collision2D { }
	public class Collider2D : Component { }
	public class AudioClip : Object { public AudioClip(string nombre) { name = nombre; } }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public static class AudioSource
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 posicion) { Debug.Log("Sound: " + clip); }
	}

	public static class AudioListener { public static float volume = 1f; }

	public class WaitForSeconds
	{
		internal readonly float segundos;
		public WaitForSeconds(float segundos) { this.segundos = segundos; }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed here, while Unity measures each frame; Time.time is therefore the frame count
		/// divided by 60.
		/// </summary>
		public const float deltaTime = 1f / 60f;
		public const float smoothDeltaTime = deltaTime;
		public static float time { get { return Host.frame * deltaTime; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetButtonDown(string boton) { return Host.Pulsado(boton); }
		public static bool GetKeyDown(KeyCode tecla) { return Host.Pulsado(tecla); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// The working directory here, where Unity gives a folder of its own for each app.
		/// </summary>
		public static string persistentDataPath { get { return System.IO.Directory.GetCurrentDirectory(); } }
		// The scene changes at the end of the frame
		public static void LoadLevel(string nombre) { Host.escenaPendiente = nombre; }
		public static void OpenURL(string url) { Debug.Log("URL opened: " + url); }
		public static void Quit() { Debug.Log("Application quit"); }
	}

	public static class Debug
	{
		public static void Log(object mensaje) { Console.WriteLine(mensaje); }
		public static void LogWarning(object mensaje) { Console.WriteLine("Warning: " + mensaje); }
		public static void LogError(object mensaje) { Console.WriteLine("Error: " + mensaje); }
		public static void LogException(Exception e) { Console.WriteLine(e); }
	}

	public static class Random
	{
		static readonly System.Random generador = new System.Random();
		// The upper bound is left out
		public static int Range(int min, int max) { return generador.Next(min, max); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
		public override string ToString() { return eulerAngles.ToString(); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
