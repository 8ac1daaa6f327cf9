using UnityEngine;

/// <summary>
/// The event banner on the title screen, with its Banner and Close buttons, and the event system
/// that asks the event server for it.
/// </summary>
public static partial class SceneBuilder
{
	static void buildBanner()
	{
		obj("EventSystem", null).AddComponent<EventSystemController>();
		
		GameObject view = obj("BannerView", _ui);
		BannerViewController controller = view.AddComponent<BannerViewController>();
		GameObject banner = obj("EventBanner", view);
		controller.go_banner = banner;
		TweenScale scale = banner.AddComponent<TweenScale>();
		scale.from = new Vector3(0.01f, 0.01f, 0.01f);
		scale.to = Vector3.one;
		scale.duration = 0.3f;
		scale.enabled = false;
		controller.ts_banner = scale;
		controller.uiTexture_banner = bannerButton("Banner", banner, controller, BannerBtnType.Banner).AddComponent<UITexture>();
		controller.uiTexture_banner.material = material("EventBanner");
		bannerButton("BannerClose", banner, controller, BannerBtnType.Close);
		_hidden.Add(banner);
	}
	
	static GameObject bannerButton(string name, GameObject parent, BannerViewController controller, BannerBtnType type)
	{
		GameObject go = obj(name, parent);
		go.AddComponent<BoxCollider>();
		BannerBtn btn = go.AddComponent<BannerBtn>();
		btn.bannerViewController = controller;
		btn.bannerBtnType = type;
		return go;
	}
}
