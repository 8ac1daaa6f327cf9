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
		controller.ts_banner = tweenScale(banner, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f);
		controller.uiTexture_banner = bannerButton("Banner", banner, controller, BannerBtnType.Banner).AddComponent<UITexture>();
		controller.uiTexture_banner.material = material("EventBanner");
		bannerButton("BannerClose", banner, controller, BannerBtnType.Close);
		_hidden.Add(banner);
	}
	
	static GameObject bannerButton(string name, GameObject parent, BannerViewController controller, BannerBtnType type)
	{
		BannerBtn btn = tapTarget<BannerBtn>(name, parent);
		btn.bannerViewController = controller;
		btn.bannerBtnType = type;
		return btn.gameObject;
	}
}
