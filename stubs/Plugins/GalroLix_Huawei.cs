// Stand-in for the store's billing service (GalroLix_Huawei). It answers, as the store does, by a
// message to the named object: a price, and for a purchase or a restore the unpaid answers. Only a
// test's own call to SetPaidForTest makes it answer paid.
using UnityEngine;

public class GalroLix_Huawei : MonoBehaviour
{
	public const string UserCancelled = "30000";
	static bool paid;

	public static void SetPaidForTest() { paid = true; }

	public void GetProudctDetail(string productId, string objectName)
	{
		Answer(objectName, "SetPrice", "CNY 6.00");
	}

	public void PayProduct(string productId, string objectName)
	{
		Answer(objectName, "HideProgressDialog", string.Empty);
		Answer(objectName, paid ? "GetPayProductResult" : "ShowErrorResult", paid ? productId : UserCancelled);
	}

	public void GetPurchaseInfo(string productId, string objectName)
	{
		Answer(objectName, "HideProgressDialog", string.Empty);
		Answer(objectName, paid ? "GetPayProductResult" : "NoPurchaseRecord", productId);
	}

	static void Answer(string objectName, string method, string result)
	{
		Debug.Log("[billing] " + method + " " + result);
		GameObject target = GameObject.Find(objectName);
		if (target) target.SendMessage(method, result);
	}
}
