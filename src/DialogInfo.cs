/*
 * Holds the hide and display tweens that DailyBonusController plays on each stamp slot.
 */
using UnityEngine;

public class DialogInfo : MonoBehaviour {
	
	public UIButtonTween uib_Hide;
	public UIButtonTween uib_Display;
	
	
}
