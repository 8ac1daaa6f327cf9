/*
 * Holds the most recently loaded event banner and shows it once when asked. Awake subscribes to
 * EventSystemController events. A completed query requests a banner load. A completed load stores
 * the texture and link URL and raises a pending flag, and a failed load clears that flag.
 * checkShowBanner uses up the flag to activate and animate the banner. The banner and close
 * buttons route through clicked to open the link or hide the banner again.
 */
using UnityEngine;
using System;

public class BannerViewController : MonoBehaviour {
	public UITexture uiTexture_banner;
	
	public TweenScale ts_banner;
	
	private bool _isInBanner 		= false;
	
	public GameObject go_banner;
	private Texture2D bannerTexture;
	private bool _needShowBanner = false;
	private string bannerLinkURL;
	
	
	private static BannerViewController _Instance;
	private void Awake()
	{
		// FindObjectsOfType includes this instance, so a count above one means another exists. In
		// that case this component alone is destroyed, and it returns before registering as the
		// instance or subscribing.
		if (FindObjectsOfType(typeof(BannerViewController)).Length > 1) 
		{
			Debug.Log("more than 1 Banner View Controller");
			
			DestroyImmediate(this);
			
			return;
		}
		
		// register self as singleton
		_Instance = this;
		addListener();
	}
	
	private void OnDestroy()
	{
		removeListener();
	}

	private void addListener()
	{
		EventSystemController.OnEventBannerLoadCompleted 	+= onEventBannerLoaded;
		EventSystemController.OnEventBannerLoadFailed 		+= onEventBannerLoadFailed;
		
		EventSystemController.OnQueryCompleted 				+= OnQueryCompleted;
	}
	
	private void removeListener()
	{
		EventSystemController.OnEventBannerLoadCompleted 	-= onEventBannerLoaded;
		EventSystemController.OnEventBannerLoadFailed 		-= onEventBannerLoadFailed;
		
		EventSystemController.OnQueryCompleted 				-= OnQueryCompleted;
	}
	
	
	private void onEventBannerLoaded(Texture2D t, string URL)
	{
		FlurryController.LogEvent("banner", "banner loading", "completed");
		
		this.bannerTexture 		= t;
		this.bannerLinkURL 		= URL;
		this._needShowBanner 	= true;
	}
	
	
	
	private void onEventBannerLoadFailed(string s)
	{
		FlurryController.LogEvent("banner", "banner loading", "failed");
		FlurryController.LogEvent("banner", "banner loading failed", s);
		
		this._needShowBanner = false;
	}

	private void OnQueryCompleted()
	{
		// Each completed query requests a fresh load, so a later success overwrites the stored
		// texture and URL and raises the flag again.
		EventSystemController.GetInstance().loadEventBanner();
	}

	private void onRegisterCompleted()
	{
		EventSystemController.GetInstance().loadEventBanner();
	}


	
	public static BannerViewController GetInstance()
	{
		return _Instance;
	}
	
	/// <summary>
	/// Shows the banner and returns true only when a load has completed since the last successful
	/// call. Clearing the flag means one load is shown at most once.
	/// </summary>
	public bool checkShowBanner()
	{	
		if(!_needShowBanner)
			return false;
		
		showBanner(true);
		
		_needShowBanner = false;
		
		return true;
		
	}
	
	public void showBanner(bool b)
	{
		this._isInBanner = b;
		
		go_banner.SetActive(b);
		
		updateBanner();
		
		if(b)
		{
			ts_banner.Reset();
			ts_banner.Play(true);
		}
	}
	
	private void updateBanner()
	{
		
		uiTexture_banner.material.mainTexture = bannerTexture;
   		uiTexture_banner.MakePixelPerfect();
		

	}
	
	public void clicked(BannerBtnType bbt)
	{
		switch (bbt)
		{
			case BannerBtnType.Banner:
				clickedBanner();	break;
			
			case BannerBtnType.Close:
				clickedClose();	break;
		}
	}
	
	private void clickedBanner()
	{
		if(bannerLinkURL != System.String.Empty)
			Application.OpenURL(bannerLinkURL);
	}
	
	private void clickedClose()
	{
		showBanner(false);
	}
	
	
	public bool isInBanner()
	{
		return _isInBanner;
	}
	
	public bool needShowBanner ()
	{
		return _needShowBanner;
	}
}
