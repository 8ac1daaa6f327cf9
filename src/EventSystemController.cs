using UnityEngine;
using System;

/// <summary>
/// Asks the event server for the current event and its banner.
/// </summary>
public class EventSystemController : MonoBehaviour
{
	public static event Action OnQueryCompleted;
	public static event Action<Texture2D, string> OnEventBannerLoadCompleted;
	public static event Action<string> OnEventBannerLoadFailed;
	
	private static EventSystemController _Instance;
	
	void Awake()
	{
		_Instance = this;
	}
	
	/// <summary>
	/// Queries the event server, at the address the app config names, when the game starts.
	/// </summary>
	void Start()
	{
		StartCoroutine(EventServer.query(AppConfigController.GetCurrentAppConfig().eventServerAddress, onQueryAnswered));
	}
	
	public static EventSystemController GetInstance()
	{
		return _Instance;
	}
	
	public void loadEventBanner()
	{
		StartCoroutine(EventServer.loadBanner(AppConfigController.GetCurrentAppConfig().eventServerAddress, onEventBannerLoaded, onEventBannerLoadFailed));
	}
	
	private void onQueryAnswered()
	{
		if(OnQueryCompleted != null)
			OnQueryCompleted();
	}
	
	private void onEventBannerLoaded(Texture2D t, string url)
	{
		if(OnEventBannerLoadCompleted != null)
			OnEventBannerLoadCompleted(t, url);
	}
	
	private void onEventBannerLoadFailed(string error)
	{
		Debug.Log("Event banner not loaded: " + error);
		if(OnEventBannerLoadFailed != null)
			OnEventBannerLoadFailed(error);
	}
}
