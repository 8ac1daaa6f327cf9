using System.Collections.Generic;
using UnityEngine;

public class FPS : MonoBehaviour
{
	//We use this for tracking raw frames per second as they come in
	float _fpsR;

	//Used to average the avrgFrameRate over a time period
	float _fpsA;

	List<float> _fpsList = new List<float>();

	void Update () 
	{
		_fpsR = 1.0f / Time.deltaTime;
		_fpsList.Add(_fpsR);

		_fpsA = 0.0f;

		foreach (float fps in _fpsList)
		{
			_fpsA += fps;
		}

		_fpsA = _fpsA / _fpsList.Count;

		// The average is taken before trimming, so it covers up to 3601 frames, about one minute
		// at 60 frames per second.
		if (_fpsList.Count > (60 * 60))
		{
			_fpsList.RemoveAt( 0 );
		}
	}

	void OnGUI()
	{
		// This edits the skin's shared label style, so other labels drawn with it also become
		// left-aligned.
		GUIStyle myStyle = GUI.skin.GetStyle("label");
		myStyle.alignment = TextAnchor.MiddleLeft;
		GUI.color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

		GUI.Label(new Rect(10, Screen.height-50, 400, 20), "REAL FPS: " + ((int)_fpsR));
		GUI.Label(new Rect(10, Screen.height-30, 400, 20), "AVRG FPS: " + ((int)_fpsA));
	}
}
