/*
 * Each test gets a fresh instance whose constructor redirects the console to a buffer, deletes the
 * save file, resets the donation and billing flags and the volume, and then plays the splash for
 * three seconds so that the test starts in the menu. The scene builders are registered once, in
 * the static constructor. Tests drive the game through Host.Press, Host.Send and Host.Run, then
 * check component state, the static GlobalVars and the printed log.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The engine stand-in holds one global scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the scenes that the example builds, started as the game starts: splash, then menu.
/// </summary>
public class Pruebas
{
	/// <summary>
	/// Holds everything the scripts print, so tests can look for lines such as "Purchase" or "URL
	/// opened".
	/// </summary>
	private readonly StringWriter salida = new StringWriter();

	static Pruebas() { Programa.RegistrarEscenas(); }

	public Pruebas()
	{
		Console.SetOut(salida);
		// No save exists at the start of a test; File.Delete does not throw when the file is
		// missing.
		File.Delete("Data.sav");
		GameDataExample.IsDonationMade = false;
		Billing.AnswerPaidForTests(false);
		AudioListener.volume = 1f;
		Host.LoadScene("Splash");
		// Three seconds are 180 frames, past the switch to the menu that the first test places
		// between 2.4 and 2.6 s.
		Host.Run(3f);
	}

	/// <summary>
	/// Find skips inactive objects, so a hidden object makes this throw instead of returning null.
	/// </summary>
	private static T Componente<T>(string objeto) where T : Component { return GameObject.Find(objeto).GetComponent<T>(); }

	/// <summary>
	/// Sets the last score and the game count first, so the menu that loads next works with them;
	/// 0.5 s is 30 frames.
	/// </summary>
	private static void Menu(int puntos, int partidas = 0)
	{
		GlobalVars.Puntos = puntos;
		GlobalVars.NPartidas = partidas;
		Host.LoadScene("Menu");
		Host.Run(0.5f);
	}

	/// <summary>
	/// From the menu: start the game, give the scene change 18 frames, then tap once to end the
	/// intro.
	/// </summary>
	private static void Jugar()
	{
		Host.Run(0.5f);
		Host.Send("UI", "cargarNivel");
		Host.Run(0.3f);
		Host.Press("Fire1");
		Host.Run(0.1f);
	}

	[Fact]
	public void ElSplashCargaElGuardadoYLuegoElMenu()
	{
		Host.LoadScene("Splash");
		// At 2.4 s the splash is still up and has already written the save; 0.2 s later the menu
		// is loaded.
		Host.Run(2.4f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.True(File.Exists("Data.sav"));
		Host.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ElGuardadoDevuelveLosValoresYNoEsTextoPlano()
	{
		GlobalVars.NPartidas = 7; GlobalVars.NSaltos = 8; GlobalVars.PuntosTotales = 9; GlobalVars.Record = 12345; GlobalVars.Puntuado = true;
		Assert.True(SaveData.Save());
		byte[] archivo = File.ReadAllBytes("Data.sav");
		// The record must not sit in the file as a plain 32-bit integer at byte 104.
		Assert.NotEqual(12345, BitConverter.ToInt32(archivo, 104));
		GlobalVars.ResetVars();
		Assert.True(SaveData.Load());
		Assert.Equal((7, 8, 9, 12345, true), (GlobalVars.NPartidas, GlobalVars.NSaltos, GlobalVars.PuntosTotales, GlobalVars.Record, GlobalVars.Puntuado));

		// A tampered file is refused and overwritten with the values in memory
		archivo[100] ^= 0xFF;
		File.WriteAllBytes("Data.sav", archivo);
		GlobalVars.Record = 3;
		// The altered file fails to load, and the record in memory stays at 3.
		Assert.False(SaveData.Load());
		Assert.Equal(3, GlobalVars.Record);
		// So is a file cut short
		File.WriteAllBytes("Data.sav", archivo[..100]);
		// The first load fails on the short file and rewrites it from memory, so the second load
		// succeeds.
		Assert.False(SaveData.Load());
		Assert.True(SaveData.Load());

		// A second delete finds no file; the load after it fails but leaves a file written again.
		Assert.True(SaveData.Delete());
		Assert.False(SaveData.Delete());
		Assert.False(SaveData.Load());
		Assert.True(File.Exists("Data.sav"));
	}

	[Fact]
	public void ElMenuMuestraLaUltimaPuntuacionYElRecord()
	{
		GlobalVars.Record = 50;
		Menu(42);
		Assert.Equal("42", Componente<UILabel>("ScoreLabel").text);
		Assert.Equal("50", Componente<UILabel>("RecordLabel").text);
		// The score is also reported to the stub leaderboard under its board name.
		Assert.Equal(42, PlayGamesPlatform.Instance.scores["marcador_puntos"]);
		Assert.Equal("sound", Componente<UISprite>("BackgroundSound").spriteName);

		// No finished game since the last visit: the last score is hidden
		Host.LoadScene("Menu");
		Host.Run(0.5f);
		Assert.False(Componente<UILabel>("ScoreLabel").enabled);
		Assert.False(Componente<UISprite>("LastScore").enabled);
	}

	[Fact]
	public void ElDialogoDeDonacionSaleCadaTreintaPartidasMientrasNoSePague()
	{
		// Game counts 0, 29 and 31 show no dialog; 30 and 60 do, and 90 does not once the donation
		// is paid.
		foreach (int partidas in new[] { 0, 29, 31 })
		{
			Menu(0, partidas);
			Assert.Null(AndroidDialog.open);
		}

		Menu(0, 30);
		AndroidDialog.open.Answer(AndroidDialogResult.CLOSED);
		// Closing the dialog never tries a purchase.
		Assert.DoesNotContain("Purchase", salida.ToString());

		Billing.AnswerPaidForTests(true);
		Menu(0, 60);
		AndroidDialog.open.Answer(AndroidDialogResult.OKAY);
		Assert.True(GameDataExample.IsDonationMade);

		Menu(0, 90);
		Assert.Null(AndroidDialog.open);
	}

	[Fact]
	public void LosPanelesYBotonesDelMenu()
	{
		Host.LoadScene("Menu");
		Host.Frame();
		// Facebook opens no URL, and starting the game right after it leaves the menu in place for
		// 1.5 s.
		Host.Send("UI", "AbrirFacebook");
		Host.Send("UI", "cargarNivel");
		Host.Run(1.5f);
		Assert.DoesNotContain("URL opened", salida.ToString());
		Assert.Equal("Menu", Application.loadedLevelName);

		// Escape slides the exit group to the origin and turns on the blocking filter; hiding the
		// group makes it unfindable and turns the filter off.
		Host.Press(KeyCode.Escape);
		Host.Run(0.5f);
		Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("GrupoSalir").transform.localPosition);
		Assert.True(Componente<BoxCollider>("filtroMenu").enabled);
		Host.Send("UI", "esconderGrupoSalir");
		Host.Run(1f);
		Assert.Null(GameObject.Find("GrupoSalir"));
		Assert.False(Componente<BoxCollider>("filtroMenu").enabled);

		Host.Send("UI", "MostrarCreditos");
		Assert.NotNull(GameObject.Find("Creditos"));
		Host.Send("UI", "OcultarCreditos");
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("Creditos"));

		// Each call flips both the volume and the sound icon.
		Host.Send("UI", "cambiarSonido");
		Assert.Equal((0f, "no-sound"), (AudioListener.volume, Componente<UISprite>("BackgroundSound").spriteName));
		Host.Send("UI", "cambiarSonido");
		Assert.Equal((1f, "sound"), (AudioListener.volume, Componente<UISprite>("BackgroundSound").spriteName));

		// Twitter, unlike Facebook, opens a URL.
		Host.Send("UI", "AbrirTwitter");
		Assert.Contains("URL opened", salida.ToString());
		Host.Send("UI", "cargarNivel");
		Host.Run(0.3f);
		Assert.Equal("Juego", Application.loadedLevelName);
	}

	[Fact]
	public void LaPartidaSaltaAterrizaYTerminaUnaVez()
	{
		Host.Send("UI", "cargarNivel");
		Host.Run(0.3f);
		var main = Componente<MainScript>("Scene");
		var jugador = Componente<PlayerScript>("Player");
		// In the first game the speed is 0 until the first tap, which brings back the 5 it had
		// stored and starts fading the tap icon.
		Assert.True(main.intro);
		Assert.Equal(0f, main.velocidad);
		Host.Press("Fire1");
		Host.Run(0.1f);
		Assert.False(main.intro);
		Assert.Equal(5f, main.velocidad, 1);
		Assert.True(Componente<TweenAlpha>("ICONOTAP").enabled);

		// A jump sets the gravity and the upward velocity to 200; a second jump in the air changes
		// neither, yet both are counted.
		Host.Press("Fire1");
		Host.Frame();
		Assert.Equal(200f, jugador.miGravedad);
		Assert.Equal(200f, jugador.rigidbody2D.velocity.y);
		Host.Press("Fire1");
		Host.Frame();
		Assert.Equal(200f, jugador.miGravedad);
		Assert.Equal(2, GlobalVars.NSaltos);

		// Two landings in one frame still leave gravity 50 and the player flipped to -180 on x.
		Host.Send("Player", "OnCollisionEnter2D");
		Host.Send("Player", "OnCollisionEnter2D");
		Host.Frame();
		Assert.Equal(50f, jugador.miGravedad);
		Assert.Equal(-180f, jugador.transform.rotation.eulerAngles.x);

		// With godMode on, a trigger does not end the game.
		jugador.godMode = true;
		Host.Send("Player", "OnTriggerEnter2D");
		Assert.False(GlobalVars.Puntuado);
		jugador.godMode = false;

		Host.Run(3f);
		Assert.True(main.velocidad > 5f);
		Assert.NotEqual(0f, jugador.transform.rotation.eulerAngles.z);
		// The speed that cambiarVel sets holds frame after frame
		main.enabled = false;
		jugador.cambiarVel(-90f);
		float antes = jugador.transform.rotation.eulerAngles.z;
		Host.Run(0.5f);
		Assert.Equal(45f, jugador.transform.rotation.eulerAngles.z - antes, 1);
		main.enabled = true;
		int puntos = GlobalVars.Puntos;
		Assert.True(puntos > 10);
		// Two triggers count as one game: one game played, and both the total and the record equal
		// the run's points.
		Host.Send("Player", "OnTriggerEnter2D");
		Host.Send("Player", "OnTriggerEnter2D");
		Assert.Equal((1, puntos, puntos), (GlobalVars.NPartidas, GlobalVars.PuntosTotales, GlobalVars.Record));
		Assert.Equal(0f, main.velocidad);
		Assert.True(Componente<UISprite>("NEWRECORD").enabled);
		Assert.Equal(puntos.ToString(), Componente<UILabel>("PUNTOS").text);
		Assert.True(Componente<ParticleSystem>("RecordParticles1").isPlaying);

		// Within two seconds the game is back in the menu, which shows the run's score.
		Host.Run(2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(puntos.ToString(), Componente<UILabel>("ScoreLabel").text);
		// Clearing memory and loading again shows the record was saved.
		GlobalVars.ResetVars();
		SaveData.Load();
		Assert.Equal(puntos, GlobalVars.Record);

		// A shorter run beats no record
		Jugar();
		Host.Send("Player", "OnTriggerEnter2D");
		Assert.Equal((2, puntos), (GlobalVars.NPartidas, GlobalVars.Record));
		Assert.False(Componente<UISprite>("NEWRECORD").enabled);
	}

	[Fact]
	public void ElFondoSeMueveConLaVelocidadYSeParaAlFinal()
	{
		Jugar();
		var fondo = Componente<Renderer>("Background").material;
		float inicio = fondo.mainTextureOffset.x;
		Host.Run(1f);
		// The texture offset moves by about 0.1 in one second of play, and it stays put after game
		// over.
		Assert.Equal(0.1f, fondo.mainTextureOffset.x - inicio, 2);
		Host.Send("Player", "OnTriggerEnter2D");
		float final = fondo.mainTextureOffset.x;
		Host.Run(0.5f);
		Assert.Equal(final, fondo.mainTextureOffset.x);
	}

	[Fact]
	public void ElBannerSaleEnElMenuYNoEnElJuegoNiTrasPagar()
	{
		// The banner shows after the splash, hides in the game, and stays after an unpaid
		// donation; only a paid one hides it in the menu.
		Assert.True(Banner.visible);
		Jugar();
		Assert.False(Banner.visible);

		Host.LoadScene("Menu");
		Host.Send("Tienda", "hacerDonacion");
		Host.LoadScene("Menu");
		Assert.True(Banner.visible);
		Billing.AnswerPaidForTests(true);
		Host.Send("UI", "HacerDonacionTienda");
		Host.LoadScene("Menu");
		Assert.False(Banner.visible);
	}

	[Fact]
	public void LosScriptsDelInventario()
	{
		// After one frame the equip script has removed itself, the unknown ID was skipped, and the
		// helmet has its only allowed level, 3.
		Host.LoadScene("Inventario");
		Host.Frame();
		var equipo = Componente<InvEquipment>("Personaje");
		Assert.Null(equipo.GetComponent<EquipItems>());
		Assert.Equal(new[] { "Espada", "Casco" }, equipo.equippedItems.Where(i => i != null).Select(i => i.baseItem.name));
		Assert.Equal(3, equipo.GetItem(InvBaseItem.Slot.Head).itemLevel);

		// After 60 random clicks all four slots hold an item, each within its level range.
		for (int i = 0; i < 60; i++) Host.Send("BotonAleatorio", "OnClick");
		Assert.Equal(4, equipo.equippedItems.Count(i => i != null));
		Assert.All(equipo.equippedItems.Where(i => i != null), i => Assert.InRange(i.itemLevel, i.baseItem.minItemLevel, i.baseItem.maxItemLevel));

		// The first click lifts the weapon onto the cursor and the second puts back the same
		// instance.
		InvGameItem arma = equipo.GetItem(InvBaseItem.Slot.Weapon);
		Host.Send("Ranura", "OnClick");
		Assert.Null(equipo.GetItem(InvBaseItem.Slot.Weapon));
		Host.Send("Ranura", "OnClick");
		Assert.Same(arma, equipo.GetItem(InvBaseItem.Slot.Weapon));
	}
}
