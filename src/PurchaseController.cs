/*
 * Drives in-app purchases through Muneris. PurchaseInAppProduct raises OnPurchaseLoading, requests
 * the purchase and logs the selection, while the succeeded, failed and cancelled handlers all
 * funnel into intrepretIAPResult. A success grants points for product indexes "1" to "5"; a
 * failure or cancellation shows an alert and logs an event. Analytics event names join a platform
 * prefix, the app's SKU prefix and the product index.
 */
using UnityEngine;

public class PurchaseController : MonoBehaviour {
	
	public static event System.Action OnPurchaseLoading;
	
	void Awake(){
		// Kept across scene loads so purchase results arriving after a scene change still reach
		// this object.
		DontDestroyOnLoad(gameObject);
	}
	
	void onPurchaseSucceeded(string result){
		intrepretIAPResult(true, result);
    }
	
	void onPurchaseFailed(string result){
		intrepretIAPResult(false, result);
    }
	
	void onPurchaseCancelled(string result){
		intrepretIAPResult(false, result);
    }
	
	public static void PurchaseInAppProduct(string productIndex)
	{
		if(OnPurchaseLoading != null)
			OnPurchaseLoading();
		Muneris.RequestPurchase(productIndex);
		FlurryController.LogEvent(GetPurchaseFlurryEventSuffix(productIndex) + "\" selected");		
	}
	
	void intrepretIAPResult(bool succeed, string itemName)
	{
		if (succeed) {
            Debug.Log("!IAP bought: " + itemName);
			FlurryController.LogEvent(GetPurchaseFlurryEventSuffix(itemName) + "\" purchased");
			
			int points = 0;
			// An item name outside "1" to "5" leaves points at 0, and GetVenderPoints is still
			// called with 0.
			switch(itemName)
			{
			case "1":
				points = 30000;
				break;
			case "2":
				points = 90000;
				break;
			case "3":
				points = 420000;
				break;
			case "4":
				points = 1120000;
				break;
			case "5":
				points = 2400000;
				break;
			}
			GameController.GetVenderPoints(points);
        }
		else {
            Muneris.DisplayAlert(string.Empty, "Purchase Failed.", new MunerisAlertDelegate(), "OK");
			FlurryController.LogEvent(GetPurchaseFlurryEventSuffix(itemName) + "\" failed");	
            Debug.Log("Purchase Failed: " + itemName);
        }
	}
	
	public static string GetPurchaseFlurryEventSuffix(string productIndex)
	{
		string flurryPrefix = string.Empty;
		if(Application.platform == RuntimePlatform.Android)
		{
			if(AppConfigController.GetCurrentAppConfig().platform == Platform.KINDLE_FIRE)
			{
				flurryPrefix = "amazoniap: package \"";
			}
			else
			{
				flurryPrefix = "googleiap: package \"";
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			flurryPrefix = "itunesiap: package \"";
		}
		else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			flurryPrefix = "editoriap: package \"";
		}
		else 
		{
			flurryPrefix = "iap: package \"";
		}
		// For an iPhone build and index "2", the result is itunesiap: package " followed by the
		// SKU prefix and "2". Callers append a closing quote and a word such as selected or
		// purchased.
		return flurryPrefix + AppConfigController.GetCurrentAppConfig().productSKUPrefix + productIndex;
	}
	
}
