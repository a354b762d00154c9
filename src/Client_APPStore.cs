/*
 * The song store's purchases. Button_PurchaseTEST asks the store's billing for a product; once it is
 * paid the game server is told to unlock the product's songs, and an unpaid purchase closes the
 * processing box so that GameMenu.Button_No can close the store's box.
 */
using System.Collections;
using UnityEngine;

public class Client_APPStore : MonoBehaviour
{
	// Product 0: 20 songs.
	private string[] ProductSKU = { "song_pack_20" };
	private int[] ProductPrice = { 90 };
	private int[] ProductSongNum = { 20 };

	public void Button_PurchaseTEST(int productID)
	{
		StartCoroutine(Purchase(productID));
	}

	private IEnumerator Purchase(int productID)
	{
		Billing.Purchase purchase = Billing.Buy(ProductSKU[productID]);
		while (!purchase.isDone)
		{
			yield return null;
		}
		if (purchase.Paid)
		{
			Debug.Log("Purchase paid:" + purchase.ProductID);
			GameObject go = GameObject.Find("GameLoading");
			go.GetComponent<SocketNetwork>().SendMessage_PayCashBuySong(ProductPrice[productID], ProductSongNum[productID]);
		}
		else
		{
			Debug.Log("Purchase not paid:" + purchase.ProductID);
			GameObject.Find("MessageBox").GetComponent<ErrMsg>().ErrorMsgClose();
		}
	}
}
