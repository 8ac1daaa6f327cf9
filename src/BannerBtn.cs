/*
 * Forwards a click on this object, tagged with its button type, to the assigned banner controller.
 */
using UnityEngine;

public class BannerBtn : MonoBehaviour {
	
	public BannerViewController bannerViewController;
	public BannerBtnType bannerBtnType;
	
	
	private void OnClick()
	{
		clicked();
	}
	
	private void clicked()
	{
		Debug.Log("Banner clicked");
		bannerViewController.clicked(bannerBtnType);
	}
	
}
