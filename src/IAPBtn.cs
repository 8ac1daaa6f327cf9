/*
 * Clicking the button plays its ching clip if one is set, logs the pack type, and then does one of
 * two things. For Pack1 to Pack5 it starts an in-app purchase with the id "1" to "5"; for Free it
 * shows offers. Each time the button is enabled, its volume is set from the saved sound setting.
 */
using UnityEngine;

public class IAPBtn : MonoBehaviour {
	
	public enum IAPType {
		Pack1,
		Pack2,
		Pack3,
		Pack4,
		Pack5,
		Free
	}
	
	public IAPType	iapType;
	
	public AudioClip	audioChing;
	public AudioClip	audioActivate;
	
	private void OnEnable()
	{
		gameObject.audio.volume = PlayerData.settingsSoundVolume;
	}
	
	void OnClick()
	{
		audio.clip = audioChing;
		if(audio.clip!=null) {
			audio.Play();
		}
		
		purchaseItem();
	}
	
	void purchaseItem()
	{
		FlurryController.LogEvent("@ "+iapType);
		
		if(iapType != IAPType.Free)
		{
			PurchaseController.PurchaseInAppProduct(getPackageString());
		}
		else {
			Muneris.ShowOffers(new MunerisOfferDelegate());
		}
	}
	
	string getPackageString()
	{
		switch (iapType)
		{
		case IAPType.Pack1:
			return "1";
		case IAPType.Pack2:
			return "2";
		case IAPType.Pack3:
			return "3";
		case IAPType.Pack4:
			return "4";
		case IAPType.Pack5:
			return "5";
		default:
			return string.Empty;
		}
	}
}
