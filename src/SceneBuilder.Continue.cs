/*
 * Builds the ask-for-continue dialog, the quiz behind it, the theme map and three HUD labels, and
 * hands each to gameController. The question page shows answers by copying one answer-button
 * template (go_btn) into a one-column grid, while MultipleChoiceController holds the quiz in two
 * parallel lists filled by question(). The map reads gameController.road.roadThemes and _hud is
 * read at the end, so buildRoad and buildRun must already have run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// During and after the run: the ask-for-continue dialog with its question page and the
/// questions, the theme map, the tutorial hint, the cell message and the star meter in the HUD.
/// </summary>
public static partial class SceneBuilder
{
	static void buildContinue()
	{
		GameObject ask = dialog("AskForContinue", "askForContinueTweeningFinish", out gameController.uibt_askForContinue);
		gameController.go_askForContinue = ask;
		label("AskForContinueTitle", ask, "Answer right to continue!");
		gameController.go_continueButton = button("ContinueButton", ask, GuiEvents.GuiEventType.Continue);
		label("ContinueLabel", gameController.go_continueButton, "Use a resurrect");
		// Declining raises MissionReport; the report dialog's own OK button, built in buildRun,
		// then raises GameOver.
		label("NoThanksLabel", button("NoThanksButton", ask, GuiEvents.GuiEventType.MissionReport), "No thanks");
		
		GameObject page = obj("QuestionPage", ask);
		QuestionContinueController qcc = page.AddComponent<QuestionContinueController>();
		qcc.gameController = gameController;
		qcc.uiLabel_question = label("QuestionLabel", page, string.Empty);
		qcc.uiLabel_CountDown = label("CountDownLabel", page, string.Empty);
		qcc.uiGrid_Ans = obj("Answers", page).AddComponent<UIGrid>();
		// maxPerLine 1 stacks the answer buttons in a single column, each row 60 apart.
		qcc.uiGrid_Ans.maxPerLine = 1;
		qcc.uiGrid_Ans.cellHeight = 60f;
		// The answer button is a prefab kept in go_btn as a template; its BoxCollider lets it take
		// taps.
		GameObject btn = prefab("QuestionBtn");
		btn.AddComponent<BoxCollider>();
		QuestionBtn questionBtn = btn.AddComponent<QuestionBtn>();
		questionBtn.questionContinueController = qcc;
		questionBtn.uiLabel_ans = label("AnswerLabel", btn, string.Empty);
		qcc.go_btn = btn;
		gameController.questionContinueController = qcc;
		_hidden.Add(ask);
		
		MultipleChoiceController mcc = obj("MultipleChoice", null).AddComponent<MultipleChoiceController>();
		mcc.questions = new List<MultipleChoiceController.MultipleChoiceQA>();
		mcc.answerIDs = new List<string>();
		question(mcc, "q1", "How many legs has a spider?", "c", "Six", "Four", "Eight");
		question(mcc, "q2", "Which planet is nearest the sun?", "a", "Mercury", "Venus", "Mars");
		question(mcc, "q3", "What is 7 x 8?", "b", "54", "56", "64");
		question(mcc, "q4", "Which animal is the largest?", "a", "Blue whale", "Elephant", "Giraffe");
		
		GameObject map = dialog("Map", "mapTweeningFinish", out gameController.uibt_map);
		gameController.go_map = map;
		gameController.uiLabel_map = label("MapLabel", map, string.Empty);
		ChangeThemeViewController ctv = map.AddComponent<ChangeThemeViewController>();
		// Markers and dotted lines are added in roadThemes order, so index i of themeMarker and of
		// themeDoterLine both belong to theme i.
		for(int i = 0; i < gameController.road.roadThemes.Count; i++) {
			UISlicedSprite marker = obj("Marker" + i, map).AddComponent<UISlicedSprite>();
			marker.transform.localScale = new Vector3(26f, 26f, 26f);
			// The marker starts at 26 and its pulse tween grows it to 34 over 0.5 s; the yellow
			// glow tween starts disabled.
			tweenScale(marker.gameObject, new Vector3(26f, 26f, 26f), new Vector3(34f, 34f, 34f), 0.5f);
			TweenColor glow = marker.gameObject.AddComponent<TweenColor>();
			glow.to = Color.yellow;
			glow.enabled = false;
			ctv.themeMarker.Add(marker);
			
			ChangeThemeViewController.doterLinePackage line = new ChangeThemeViewController.doterLinePackage();
			line.doterLine = new List<GameObject>();
			// Four dots per theme, named Dot<theme>_<dot>, so Dot1_3 is the last dot of theme 1.
			for(int d = 0; d < 4; d++) line.doterLine.Add(obj("Dot" + i + "_" + d, map).AddComponent<UISprite>().gameObject);
			ctv.themeDoterLine.Add(line);
		}
		gameController.changeThemeViewController = ctv;
		_hidden.Add(map);
		
		gameController.uiLabel_tutorial = label("TutorialLabel", _hud, string.Empty);
		gameController.uiLabel_tutorial.enabled = false;
		gameController.uiLabel_cellMessage = label("CellMessageLabel", _hud, string.Empty);
		gameController.uiLabel_starMeter = label("StarMeterLabel", _hud, string.Empty);
	}
	
	/// <summary>
	/// Appends one question and its answer ID at the same index of questions and answerIDs, keeping
	/// the two lists parallel. Choices get IDs from 'a' in order: for q1, Six is a, Four is b and
	/// Eight is c, matching its answer c. Past 26 choices the IDs run beyond 'z'.
	/// </summary>
	static void question(MultipleChoiceController mcc, string id, string text, string answerID, params string[] choices)
	{
		MultipleChoiceController.MultipleChoiceQA qa = new MultipleChoiceController.MultipleChoiceQA();
		qa.ID = id;
		qa.question = text;
		qa.choices = new List<MultipleChoiceController.Choice>();
		for(int i = 0; i < choices.Length; i++) {
			MultipleChoiceController.Choice c = new MultipleChoiceController.Choice();
			c.ID = ((char)('a' + i)).ToString();
			c.text = choices[i];
			qa.choices.Add(c);
		}
		mcc.questions.Add(qa);
		mcc.answerIDs.Add(answerID);
	}
}
