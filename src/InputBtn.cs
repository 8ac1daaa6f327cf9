/*
 * Passes this button's direction to the InputController on press, but not on release.
 */
using UnityEngine;

public class InputBtn : MonoBehaviour {
	
	public InputController inputController;
	public InputBtnType inputBtnType;
	
	private void OnPress(bool b)
	{
		pressed(b);
	}

	
	private void pressed(bool b)
	{
		if(!b)
			return;
		
		inputController.pressedBtn(inputBtnType);
	}
}
