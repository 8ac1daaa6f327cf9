/*
 * Exposes the scene's AppConfig through a static accessor; the instance registers itself in Awake,
 * which also sets the bundle ID before others read it.
 */
using System;
using UnityEngine;

public enum Platform
{
	GOOGLE_PLAY,
	KINDLE_FIRE,
	IOS
}

[Serializable]
public class AppConfig
{
	public string version;
	public string bundleID;
	public Platform platform;
	public string productSKUPrefix;
	public string privacyURL;
	public string eventServerAddress;
}

/// <summary>
/// Holds the build's settings. The GAME_BUNDLE environment variable, when set, names the bundle.
/// </summary>
public class AppConfigController : MonoBehaviour
{
	public AppConfig appConfig;

	private static AppConfigController _Instance;

	void Awake()
	{
		_Instance = this;
		string bundle = Environment.GetEnvironmentVariable("GAME_BUNDLE");
		if (!string.IsNullOrEmpty(bundle))
		{
			appConfig.bundleID = bundle;
		}
	}

	public static AppConfig GetCurrentAppConfig()
	{
		// Throws a NullReferenceException if called before any instance's Awake has run; the last
		// instance to wake is the one read.
		return _Instance.appConfig;
	}
}
