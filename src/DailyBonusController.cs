/*
 * Runs a three-stamp card: a stamp is added when the stored due time has passed, and a full card
 * plays a gift sequence that grants one random item. The sequence is a chain of tween-finish
 * callbacks, coinThree, coinTwo, coinOne, then the treasure, the gift label and a final reset,
 * each step started by the previous one. _isPlayingGetBonusAnimation and gettingBonus gate the
 * public callbacks, so calls outside a sequence do nothing. The end of a sequence resets the page
 * and raises OnFinishGetBonusGift.
 */
using UnityEngine;
using System.Collections;

public class DailyBonusController : MonoBehaviour
{	
	public static System.Action OnFinishGetBonusGift;
	
	/// <summary>
	/// Indices 0 to 2 are used directly, so at least three slots are needed, in card order.
	/// </summary>
	public DialogInfo[] dialogInfo_Stamp;
	public UISprite uis_bonusIcon;
	public UIButtonTween uibt_Treasure;
	public UISlicedSprite uiss_Treasure;
	
	private bool _isPlayingGetBonusAnimation;
	
	public bool gettingBonus;
	
	public ParticleSystem ps_smoke;
	
	public string[] bonusGiftIconName;
	
	public UILabel uiLabel_IncreaseItem;
	public UIButtonTween uibt_IncreaseItem;
	public UIButtonTween uibt_GiftIcon;
	
	public GameObject go_GiftIcon;
	
	public void initDailyBonusPage(){
		int totalStampCollected = PlayerData.numCollectedStamp;
		for(int i=0; i<dialogInfo_Stamp.Length; i++){
			// Slots below the stored count are shown; a count of 2 shows slots 0 and 1.
			dialogInfo_Stamp[i].gameObject.SetActiveRecursively(i<totalStampCollected);
		}
		uiLabel_IncreaseItem.enabled = false;
		go_GiftIcon.SetActiveRecursively(false);
		
		uiss_Treasure.color = new Color(1f,1f,1f,1f);	
		// A gift sequence cut off when the card was left is not taken up again.
		_isPlayingGetBonusAnimation = false;
		gettingBonus = false;
	}
	
	public void checkGetStamp(){	
		
		// The stored time string is parsed back with DateTime.Parse, so it must keep the format
		// that ToString wrote, in the invariant culture whatever the device's locale.
		float distanceFromNow = (float)(System.DateTime.Parse(PlayerData.nextCollectStampTime, System.Globalization.CultureInfo.InvariantCulture) - TimeManager.GetCurrentDateTime()).TotalSeconds;
		
		// Zero or negative means the due time has been reached.
		if(distanceFromNow <= 0 )
			addStamp();
	}
	
	private void addStamp(){
		// At three stamps no stamp is added and the due time is not moved. The loop and checkBonus
		// below still run, so a full card starts the gift sequence on this check too.
		if(PlayerData.numCollectedStamp < 3){
			FlurryController.LogEvent("Stamp Collection - Got a Stamp");
			PlayerData.numCollectedStamp++;
			// The next stamp becomes due a day, 86400 seconds, from now.
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(86400).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		
		// Only newly due slots that are still hidden get the display tween, so stamps already
		// shown don't replay it.
		for(int i=0; i<dialogInfo_Stamp.Length; i++){
			if(i < PlayerData.numCollectedStamp){
				if(!dialogInfo_Stamp[i].gameObject.active){
					dialogInfo_Stamp[i].gameObject.SetActiveRecursively(true);
					dialogInfo_Stamp[i].uib_Display.Play(true);
				}
			}
		}
		checkBonus();
	}
	
	
	private void checkBonus(){
		if(PlayerData.numCollectedStamp == 3){
			FlurryController.LogEvent("Stamp Collection - Completed a Collection");
			gettingBonus = true;
			// Started by name, so it can be stopped by name with StopCoroutine.
			StartCoroutine("getBonusAnimation");
		}	
	}
	
	
	private IEnumerator getBonusAnimation(){
		// The flag is set only after this wait, so coin callbacks arriving during the first second
		// are ignored.
		yield return new WaitForSeconds(1.0f);
		_isPlayingGetBonusAnimation = true;
		dialogInfo_Stamp[2].gameObject.GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		dialogInfo_Stamp[2].uib_Hide.Play(true);
	}
	
	public void coinThreeFinishTweening(){
		if(!_isPlayingGetBonusAnimation)
			return;
		// Each coin step restores BounceIn on the stamp just hidden and deactivates it. It then
		// starts the hide of the previous slot with EaseIn.
		dialogInfo_Stamp[2].gameObject.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[1].gameObject.GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		dialogInfo_Stamp[2].gameObject.SetActiveRecursively(false);
		dialogInfo_Stamp[1].uib_Hide.Play(true);
	}
	
	public void coinTwoFinishTweening(){
		if(!_isPlayingGetBonusAnimation)
			return;
		dialogInfo_Stamp[1].gameObject.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[0].gameObject.GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		dialogInfo_Stamp[1].gameObject.SetActiveRecursively(false);
		dialogInfo_Stamp[0].uib_Hide.Play(true);
	}
	
	public void coinOneFinishTweening(){
		if(!_isPlayingGetBonusAnimation)
			return;
		dialogInfo_Stamp[0].gameObject.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[0].gameObject.SetActiveRecursively(false);
		
		treasureAnimation();
	}	
	
	private void treasureAnimation(){
		uibt_Treasure.Play(true);
	}
		
	public void treasureFinishAnimation(){
		if(!gettingBonus) return ;
		
		StartCoroutine("treasureParticle");
		
	}
	
	private IEnumerator treasureParticle(){
		// Smoke is emitted at rate 40 for 0.25 seconds, then stopped.
		ps_smoke.emissionRate = 40;
		
		// The reward is granted here, before the reveal delays, so it is kept even if the sequence
		// stops early; the stamps are spent with it, so that no second gift follows.
		genBonus();
		PlayerData.numCollectedStamp = 0;
		
		yield return new WaitForSeconds(0.25f);
		
		ps_smoke.emissionRate = 0;
		// The treasure's scale is put back to one after its tween.
		uibt_Treasure.gameObject.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(1.0f);
		
		getBonusGift();
	}
	
	private void getBonusGift(){
		uiLabel_IncreaseItem.enabled = true;
		uiLabel_IncreaseItem.text = "+1";
		uibt_IncreaseItem.Play(true);
	}
	
	public void getBonusGiftTweeningFinish(){
		// As with the treasure, only a pending bonus ends its sequence.
		if(!gettingBonus) return ;
		StartCoroutine("finishGetBonusProcess");
	}
	
	private IEnumerator finishGetBonusProcess(){
		yield return new WaitForSeconds(1.0f);
		resetAll();
		if(OnFinishGetBonusGift != null)
			OnFinishGetBonusGift();
		
	}
	
	private void genBonus(){
		// Random.Range with int bounds excludes the maximum, so type is 0, 1 or 2. Each value
		// grants one of a different utility and uses that entry of bonusGiftIconName, which needs
		// three entries.
		int type = Random.Range(0,3);
		string iconName = string.Empty;
		if(type == 0){
			FlurryController.LogEvent("Stamp Collection - Reward Got", "type","Resurrect");
			iconName = bonusGiftIconName[0];
			PlayerData.utilsResurrect ++;
		}else if(type == 1){
			FlurryController.LogEvent("Stamp Collection - Reward Got", "type","Ahead 1000");
			iconName = bonusGiftIconName[1];
			PlayerData.utilsAhead1000 ++;
		}else if(type == 2){
			FlurryController.LogEvent("Stamp Collection - Reward Got", "type","Ahead 2500");
			iconName = bonusGiftIconName[2];
			PlayerData.utilsAhead2500 ++;
		}
		
		// The icon starts at a tenth of its size and the gift tween brings it in.
		go_GiftIcon.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		go_GiftIcon.SetActiveRecursively(true);
		uibt_GiftIcon.Play(true);
		uis_bonusIcon.spriteName = iconName;
	}
	
		
	private void resetAll(){
		// The page is set up afresh only after the whole animation ends.
		PlayerData.numCollectedStamp = 0;
		_isPlayingGetBonusAnimation = false;
		uiLabel_IncreaseItem.enabled = false;
		uiLabel_IncreaseItem.text = string.Empty;
		gettingBonus = false;
		
		// With the count at zero, this hides every stamp and the gift icon.
		initDailyBonusPage();
	}
	
}
