/*
 * One answer button: updateAnsLabel stores a choice and shows its text, and a click passes that
 * choice's ID to the question controller.
 */
using UnityEngine;

public class QuestionBtn : MonoBehaviour {
	
	public QuestionContinueController questionContinueController;
	MultipleChoiceController.Choice currentChoice;
	public UILabel uiLabel_ans;
	
	private void OnClick()
	{
		clicked();
	}
	
	private void clicked()
	{
		questionContinueController.clickedAns(currentChoice.ID);
	}
	public void updateAnsLabel(MultipleChoiceController.Choice choice){
		currentChoice = choice;
		updateLabel();
	}
	
	private void updateLabel(){
		Debug.Log(currentChoice.text);
		uiLabel_ans.text = currentChoice.text;
	}
}
