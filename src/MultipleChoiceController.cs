using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The questions that let a dead runner continue, and their countdown.
/// </summary>
public class MultipleChoiceController : MonoBehaviour
{
	[Serializable]
	public class Choice
	{
		public string ID;
		public string text;
	}
	
	[Serializable]
	public class MultipleChoiceQA
	{
		public string ID;
		public string question;
		public List<Choice> choices;
	}
	
	public static event Action<int> OnCountDownUpdated;
	public static event Action<string> OnCountDownCompleted;
	
	public List<MultipleChoiceQA> questions;
	// The right choice's ID for each question, in the same order.
	public List<string> answerIDs;
	// Seconds the player has to answer.
	public int countDownSeconds = 10;
	
	private static MultipleChoiceController _Instance;
	// Each countdown started takes the next number; stopping moves it on, so a countdown that
	// sees another number has been stopped.
	private int _countDown;
	
	void Awake()
	{
		_Instance = this;
	}
	
	public static MultipleChoiceController GetInstance()
	{
		return _Instance;
	}
	
	public MultipleChoiceQA getRandomQuestion()
	{
		return questions[UnityEngine.Random.Range(0, questions.Count)];
	}
	
	public bool isAnswerCorrect(string questionID, string answerID)
	{
		int i = questions.FindIndex(q => q.ID == questionID);
		return answerIDs[i] == answerID;
	}
	
	/// <summary>
	/// Counts the seconds down, raising OnCountDownUpdated with the seconds left each second and
	/// OnCountDownCompleted at zero, unless stopCountDown is called first.
	/// </summary>
	public IEnumerator startCountDown(string questionID)
	{
		int countDown = ++_countDown;
		// The question page listens from its Start on, which runs once it has been shown a frame.
		yield return null;
		for(int i = countDownSeconds; i > 0; i--)
		{
			if(OnCountDownUpdated != null) OnCountDownUpdated(i);
			yield return new WaitForSeconds(1f);
			if(countDown != _countDown) yield break;
		}
		if(OnCountDownCompleted != null) OnCountDownCompleted(questionID);
	}
	
	public void stopCountDown()
	{
		_countDown++;
	}
}
