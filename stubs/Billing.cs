// Stand-in for the store's in-app billing, which is not rebuilt: a purchase answers unpaid, unless a
// test's own call has set it to answer paid.
using UnityEngine;

public static class Billing
{
	private static bool pagado;

	public static void AnswerPaidForTests(bool pagar) { pagado = pagar; }

	public static bool Purchase(string producto)
	{
		Debug.Log("Purchase " + producto + ": " + (pagado ? "paid" : "unpaid"));
		return pagado;
	}
}
