using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the game's scene: its objects, their components and the values an inspector would hold.
/// Art is blank placeholders: renderers with a blank material, silent clips, empty animations.
/// </summary>
public static partial class SceneBuilder
{
	static Material _blank;
	// Objects the scene holds inactive; they are deactivated with their children once all are built.
	static List<GameObject> _hidden;
	
	public static GameController gameController;
	
	public static void Build()
	{
		Engine.BeginLoad();
		_blank = new Material();
		_blank.name = "Blank";
		_hidden = new List<GameObject>();
		
		GameObject appConfig = obj("AppConfig", null);
		AppConfigController acc = appConfig.AddComponent<AppConfigController>();
		acc.appConfig = new AppConfig();
		acc.appConfig.version = "1.0.0";
		acc.appConfig.bundleID = "com.runner.swipe";
		acc.appConfig.platform = Platform.GOOGLE_PLAY;
		acc.appConfig.productSKUPrefix = "com.runner.coins";
		acc.appConfig.privacyURL = "https://example.com/privacy";
		acc.appConfig.eventServerAddress = "data/events";
		
		GameObject gc = obj("GameController", null);
		gameController = gc.AddComponent<GameController>();
		gameController.globalSettings = gc.AddComponent<GlobalSettings>();
		gc.AddComponent<AudioSource>();
		
		buildRoad();
		buildRun();
		buildMenus();
		buildSocial();
		buildBanner();
		buildStore();
		buildContinue();
		
		foreach(GameObject go in _hidden) go.SetActiveRecursively(false);
		Engine.EndLoad();
	}
	
	#region HELPERS
	static GameObject obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent.transform;
		return go;
	}
	
	/// <summary>
	/// A prefab: kept out of the running scene, copied by Instantiate.
	/// </summary>
	static GameObject prefab(string name)
	{
		return GameObject.CreatePrefab(name);
	}
	
	/// <summary>
	/// A blank visible part.
	/// </summary>
	static GameObject art(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = obj(name, parent);
		go.transform.localPosition = localPosition;
		go.AddComponent<Renderer>().sharedMaterial = _blank;
		return go;
	}
	
	/// <summary>
	/// A TweenScale on the object, still until it is played.
	/// </summary>
	static TweenScale tweenScale(GameObject go, Vector3 from, Vector3 to, float duration)
	{
		TweenScale scale = go.AddComponent<TweenScale>();
		scale.from = from;
		scale.to = to;
		scale.duration = duration;
		scale.enabled = false;
		return scale;
	}
	
	/// <summary>
	/// A TweenScale on the object and the UIButtonTween that plays it, calling back at its end.
	/// </summary>
	static UIButtonTween scaleTween(GameObject go, Vector3 from, Vector3 to, float duration, GameObject receiver, string callback)
	{
		tweenScale(go, from, to, duration);
		UIButtonTween tween = go.AddComponent<UIButtonTween>();
		tween.tweenTarget = go;
		tween.eventReceiver = receiver;
		tween.callWhenFinished = callback;
		return tween;
	}
	
	/// <summary>
	/// An object that takes taps, with the button component that answers them.
	/// </summary>
	static T tapTarget<T>(string name, GameObject parent) where T : Component, new()
	{
		GameObject go = obj(name, parent);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<T>();
	}
	
	static Material material(string name)
	{
		Material m = new Material();
		m.name = name;
		return m;
	}
	
	static AudioClip clip(string name)
	{
		return new AudioClip(name);
	}
	
	static AnimationClip anim(string name, float length)
	{
		AnimationClip c = new AnimationClip(name);
		c.length = length;
		return c;
	}
	
	static List<AnimationClip> anims(Animation animation, params string[] names)
	{
		List<AnimationClip> list = new List<AnimationClip>();
		foreach(string n in names) {
			AnimationClip c = animation.clips.Find(x => x.name == n);
			if(c == null) {
				c = anim(n, 1f);
				animation.clips.Add(c);
			}
			list.Add(c);
		}
		return list;
	}
	#endregion
}
