/*
 * Init shows the free-coin button and its children only when offers exist.
 */
using UnityEngine;

public class IAPViewController : MonoBehaviour {
	
	public GameObject go_FreeCoinBtn;
	
	public void Init()
	{
		initFreeBtn();
	}
		
	void initFreeBtn()
	{
		go_FreeCoinBtn.SetActiveRecursively( Muneris.HasOffers() );
	}
}
