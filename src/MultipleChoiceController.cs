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
	
	private static MultipleChoiceController _Instance;
	
	public static MultipleChoiceController GetInstance()
	{
		return _Instance;
	}
	
	public bool isAnswerCorrect(string questionID, string answerID)
	{
		return false;
	}
	
	public IEnumerator startCountDown(string questionID)
	{
		yield return null;
	}
	
	public void stopCountDown()
	{
	}
}
