/*
 * Turns arrow keys, a swipe of the first touch and on-screen button presses into four direction
 * actions, sent out through the static InputEvent delegate. The scene's control type decides which
 * sources count: Update ignores keys and touches when the type is Button, and pressedBtn ignores
 * buttons when it is Swipe. init loads the saved sensitivity, which sets how far a touch must move
 * in a frame before it counts. activeInputControlRelated shows the game pad only in Button mode.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

	
	public delegate void InputEventHandler(inputAction action);
	/// <summary>
	/// Static, so every InputController instance raises to the same subscribers, and handlers stay
	/// attached until they are removed.
	/// </summary>
	public static InputEventHandler InputEvent;
	
	public enum inputAction{
		swipeUp,
		swipeDown,
		swipeLeft,
		swipeRight
	}

	public float yInputBias = 1.2f;
	private float _sensitivity;
	
	public float swipeTolerance = 0.005f;
	/// <summary>
	/// Cleared when a touch swipe fires and set again only once no finger is down, so one
	/// continuous touch gives at most one swipe.
	/// </summary>
	private bool _isEnabledForNewInput=true;
	
	
	
	public GameObject go_gamePad;
	
	public void init(){
		
		_sensitivity = PlayerData.settingsSensitivity;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Button)
			return;
		
		//keyBoard input and event
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			raiseEvent(inputAction.swipeLeft);
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			raiseEvent(inputAction.swipeRight);
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			raiseEvent(inputAction.swipeUp);
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			raiseEvent(inputAction.swipeDown);
		}
		
		
		//touch input and event
		
		if(!_isEnabledForNewInput && Input.touchCount==0)
		{
			_isEnabledForNewInput = true;
		}
		
		
		if(_isEnabledForNewInput && Input.touchCount>0)
		{
			Touch fingerTouch = Input.touches[0];
			// Frame movement scaled by deltaTime. For example, a delta of (30,60) over 0.02 s
			// gives (0.6,1.2), whose squared length 1.8 passes swipeTolerance.
			Vector3 deltaPosition = fingerTouch.deltaPosition * fingerTouch.deltaTime;
			
			if(deltaPosition.sqrMagnitude >= swipeTolerance)
			{
				// With sensitivity 0.9 the threshold is 0.1. For (0.6,1.2), 1.2×1.2 = 1.44 is
				// greater than 0.6, so the vertical branch is taken and 1.2 > 0.1 fires swipeUp.
				// Before init runs, _sensitivity is 0, so the threshold is 1.
				float _tol = 1f-_sensitivity;
				
				if(Mathf.Abs(deltaPosition.y)*yInputBias > Mathf.Abs(deltaPosition.x))
				{
					if(deltaPosition.y>_tol)
					{
						_isEnabledForNewInput = false;
						raiseEvent(inputAction.swipeUp);
					}
					
					if(deltaPosition.y<-_tol)
					{
						_isEnabledForNewInput = false;
						raiseEvent(inputAction.swipeDown);
					}
				}
				else {
					if(deltaPosition.x>_tol)
					{
						_isEnabledForNewInput = false;
						raiseEvent(inputAction.swipeRight);
					}
					if(deltaPosition.x<-_tol)
					{
						_isEnabledForNewInput = false;
						raiseEvent(inputAction.swipeLeft);
					}
				}
				
			}
		}
	}
	
	void raiseEvent(inputAction action){
		if(InputEvent!=null)	InputEvent(action);
	}
	
	public void pressedBtn(InputBtnType ibt)
	{
		
		if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Swipe)
			return;
		
		switch(ibt)
		{
		case InputBtnType.Up:
			raiseEvent(inputAction.swipeUp);
			break;
		case InputBtnType.Down:
			raiseEvent(inputAction.swipeDown);
			break;
		case InputBtnType.Right:
			raiseEvent(inputAction.swipeRight);
			break;
		case InputBtnType.Left:
			raiseEvent(inputAction.swipeLeft);
			break;
		}
		
	}
	
	public void activeInputControlRelated()
	{
		if(go_gamePad == null)
			return;
		
		go_gamePad.SetActiveRecursively(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Button);
	}
}
