// Stand-in for the Stan's Assets Android plug-in's Google Play billing (not the store): it connects
// and loads the products, answering on the next frame, but a purchase is never paid unless a test
// sets paying itself; no product is owned unless a test adds it to purchased.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using SA.Common.Models;

namespace SA.Common.Models
{
	public class GooglePurchaseTemplate
	{
		public string SKU;
	}

	public class BillingResult
	{
		public bool IsSuccess;
		public GooglePurchaseTemplate Purchase;
		public int Response;
		public string Message;
	}
}

namespace SA.Android.App
{
	public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>
	{
		public static event Action<BillingResult> ActionBillingSetupFinished;
		public static event Action<BillingResult> ActionRetrieveProducsFinished;
		public static event Action<BillingResult> ActionProductPurchased;

		public List<string> products = new List<string>();
		public bool connected;
		public bool paying;

		public static AndroidInAppPurchaseManager Client
		{
			get { return Instance; }
		}

		public void AddProduct(string SKU)
		{
			products.Add(SKU);
		}

		public void Connect()
		{
			connected = true;
			AnswerLater(() => Raise(ActionBillingSetupFinished, new BillingResult { IsSuccess = true, Message = "Setup successful" }));
		}

		public void RetrieveProducDetails()
		{
			AnswerLater(() => Raise(ActionRetrieveProducsFinished, new BillingResult { IsSuccess = true, Message = "Products loaded" }));
		}

		public void Purchase(string SKU)
		{
			BillingResult result = paying
				? new BillingResult { IsSuccess = true, Purchase = new GooglePurchaseTemplate { SKU = SKU }, Message = "Paid" }
				: new BillingResult { IsSuccess = false, Response = 1, Message = "Not paid" };
			AnswerLater(() => Raise(ActionProductPurchased, result));
		}

		static void Raise(Action<BillingResult> pEvent, BillingResult pResult)
		{
			if (pEvent != null)
			{
				pEvent(pResult);
			}
		}
	}
}

public class UM_InAppPurchaseManager
{
	public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();

	public List<string> purchased = new List<string>();

	public bool IsProductPurchased(string id)
	{
		return purchased.Contains(id);
	}
}
