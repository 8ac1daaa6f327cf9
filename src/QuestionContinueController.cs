/*
 * Runs a multiple-choice question that decides whether play continues. updateQuestion shows the
 * question, builds one answer button per choice under the grid and starts the countdown. Countdown
 * ticks update the label, and expiry goes to the mission report. A clicked answer continues the
 * game if it is correct, otherwise goes to the report, and then stops the countdown. The static
 * countdown events are subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestionContinueController : MonoBehaviour {

	public GameController gameController;
	public GameObject go_btn;
	public UILabel uiLabel_question;
	public UILabel uiLabel_CountDown;
	public MultipleChoiceController.MultipleChoiceQA currentQA;
	public UIGrid uiGrid_Ans;
	List<GameObject> list_btn = new List<GameObject>();	
	void Start () {
		addListener();
	}
	
	void addListener(){
		MultipleChoiceController.OnCountDownUpdated += onCountDownUpdated;
		MultipleChoiceController.OnCountDownCompleted += onCountDownCompleted;
	}
	void removeListener(){
		MultipleChoiceController.OnCountDownUpdated -= onCountDownUpdated;
		MultipleChoiceController.OnCountDownCompleted -= onCountDownCompleted;
	}
	void OnDestroy(){
		removeListener();
	}
	
	void onCountDownUpdated(int i){
		updateCountDownLabel(i);
	}
	
	void onCountDownCompleted(string s){	
		gameController.toMissionReport();
	}
	
	void updateCountDownLabel(int i){
			uiLabel_CountDown.text = i.ToString();
	}
	
	public void updateQuestion(MultipleChoiceController.MultipleChoiceQA mcqa){
		currentQA = mcqa;
		uiLabel_question.text = mcqa.question;
		createBtn();
		// The coroutine comes from the MultipleChoiceController singleton but runs on this
		// component, so it stops if this object is disabled or destroyed.
		StartCoroutine(MultipleChoiceController.GetInstance().startCountDown(currentQA.ID));
	}
	
	
	public void clickedAns(string ansID){
		if(MultipleChoiceController.GetInstance().isAnswerCorrect(currentQA.ID, ansID) == true){
			gameController.continueGame();
		}else{
			gameController.toMissionReport();
		}
		// Called after the outcome, so continuing the game or switching to the report happens
		// first.
		MultipleChoiceController.GetInstance().stopCountDown();
	}
	
	private void createBtn(){
		list_btn = new List<GameObject>();
		for(int i = 0, max = currentQA.choices.Count; i < max; i++){
			GameObject temp = (GameObject)Instantiate(go_btn);
			temp.transform.parent = uiGrid_Ans.transform;
			temp.transform.localPosition = Vector3.zero;
			temp.transform.localScale = Vector3.one;
			QuestionBtn questionBtn = temp.GetComponent<QuestionBtn>();
			questionBtn.updateAnsLabel(currentQA.choices[i]);
			
			list_btn.Add(temp);
		}
		uiGrid_Ans.Reposition();
	}
	
	public void closeQuestionPage(){
		resetBtn();
	}
	
	private void resetBtn(){
		if(list_btn.Count == 0){
			return;
		}
		for(int i = list_btn.Count - 1; i >= 0; i--){
			Destroy(list_btn[i]);
		}
	}
	
	
}
