using UnityEngine;
using System;

/// <summary>
/// Asks the event server for the current event and its banner.
/// </summary>
public class EventSystemController : MonoBehaviour
{
	public static event Action OnQueryCompleted;
	public static event Action OnLoginCompleted;
	public static event Action<Texture2D, string> OnEventBannerLoadCompleted;
	public static event Action<string> OnEventBannerLoadFailed;
	
	private static EventSystemController _Instance;
	
	public static EventSystemController GetInstance()
	{
		return _Instance;
	}
	
	public void loadEventBanner()
	{
	}
}
