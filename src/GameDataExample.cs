/// <summary>
/// Datos del juego que no van en el archivo de guardado
/// </summary>
public static class GameDataExample
{
	public static bool IsDonationMade;
}
