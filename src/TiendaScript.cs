using UnityEngine;

/// <summary>
/// Tienda: la donacion compra la version sin anuncios
/// </summary>
public class TiendaScript : MonoBehaviour
{
	public void hacerDonacion()
	{
		// Solo una compra pagada quita los anuncios
		if(Billing.Purchase("donacion"))
		{
			GameDataExample.IsDonationMade = true;
		}
	}
}
