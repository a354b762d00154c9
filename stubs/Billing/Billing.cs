// Stand-in for the app store's billing: every purchase answers unpaid, on the frame after it is asked.
using UnityEngine;

public class Billing
{
	private static bool paid;

	public class Purchase
	{
		public readonly string ProductID;
		public readonly bool Paid;
		private readonly int askedFrame;

		public Purchase(string productID)
		{
			ProductID = productID;
			Paid = paid;
			askedFrame = Time.frameCount;
		}

		public bool isDone
		{
			get { return Time.frameCount > askedFrame; }
		}
	}

	public static Purchase Buy(string productID)
	{
		Debug.Log("[Billing] purchase " + productID);
		return new Purchase(productID);
	}
}
