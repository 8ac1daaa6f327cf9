/*
 * Runs a theme-progress map. updateMap marks the markers up to the given theme as reached and
 * starts the pulse tweens on the current marker. It then sets which dot lines between themes are
 * shown and starts a timed dot sweep on the current theme's line. The sweep fields are shared by
 * the self-rescheduling loop and resetMap, which stops the loop, shows every dot of the last swept
 * line and returns all markers to their resting scale and colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeThemeViewController : MonoBehaviour 
{
		private int _currentDot; 
		private doterLinePackage _currentDoterLine; 
		private int _currentTheme;
		public List<UISlicedSprite> themeMarker = new List<UISlicedSprite>();
		public List<doterLinePackage> themeDoterLine = new List<doterLinePackage>();
	 	/// <summary>
	 	/// Sprite names swapped onto markers for reached and not-yet-reached themes.
	 	/// </summary>
	 	private string enableMapMarker = "UI_icon_t3";
	 	private string disableMapMarker = "UI_icon_t4";
	
		public void updateMap(int currentTheme)
		{	
			for(int i=0; i<themeMarker.Count;i++)
			{
				// Theme 0 enables every marker. Otherwise only indices 0..currentTheme are
				// enabled, so currentTheme 2 with five markers enables 0–2 and disables 3 and 4.
				if(currentTheme == 0)
				{
					themeMarker[i].spriteName = enableMapMarker;
				}
				else{
					if(i <= currentTheme)
					{
						themeMarker[i].spriteName = enableMapMarker;
					}
					else
					{
						themeMarker[i].spriteName = disableMapMarker;
					}
				}
				var tweenColor = themeMarker[i].GetComponent<TweenColor>();
				var tweenScale = themeMarker[i].GetComponent<TweenScale>();
				
				// Only the current marker's tweens are enabled and played; resetMap later disables
				// and resets them on every marker.
				if(i == currentTheme)
				{
					tweenColor.enabled = true;
					tweenScale.enabled = true;
					tweenScale.Play(true);
					tweenColor.Play(true);

				}
			}		
			startDoterLineAnimation(currentTheme);
		}
		
		void startDoterLineAnimation(int currentTheme)
		{
			// Restarts the dot sweep from the first dot whenever the map is updated, stopping the
			// sweep already running so that only one loop advances the dots.
			CancelInvoke("doterLineAnimation");
			_currentDot = 0;
			_currentTheme = currentTheme;
			setMapDoterLine();
			doterLineAnimation();
		}
		
		void doterLineAnimation()
		{
			// The line is re-read each tick from _currentTheme, so it follows the theme set by the
			// latest startDoterLineAnimation.
			_currentDoterLine = themeDoterLine[_currentTheme];
			for(int i=0; i<_currentDoterLine.doterLine.Count;i++)
			{
				// Dots 0.._currentDot are shown. With four dots the visible count goes 1, 2, 3, 4,
				// then back to 1 after the wrap below.
				_currentDoterLine.doterLine[i].SetActiveRecursively(i <= _currentDot);
			}
			_currentDot++;
			if(_currentDot >= _currentDoterLine.doterLine.Count)
			{
				_currentDot = 0; 
			}
			// Reschedules itself; only CancelInvoke in resetMap or a new sweep stops the loop.
			Invoke("doterLineAnimation",0.1f);		
		}
		
		void setMapDoterLine()
		{
			for(int i=0;i<themeDoterLine.Count;i++)
			{
				if(_currentTheme == 0)
				{
					if(i < themeDoterLine.Count - 1)
					{
						enableDoterLine(true,i);
					}
				}
				else
				{
					if(i == 0)
					{
						enableDoterLine(false,i);
					}
					else
					{
						enableDoterLine(i < _currentTheme,i);
					}
				}
			}
		}
		
		void enableDoterLine(bool isEnable,int themeIndex)
		{
			for(int j=0;j<themeDoterLine[themeIndex].doterLine.Count;j++)
			{
				themeDoterLine[themeIndex].doterLine[j].SetActiveRecursively(isEnable);
			}
		}			
	
		public void resetMap()
		{
			CancelInvoke("doterLineAnimation");
			for(int i=0;i<_currentDoterLine.doterLine.Count;i++)
			{
				_currentDoterLine.doterLine[i].SetActiveRecursively(true);
			}
			for(int i=0; i<themeMarker.Count;i++)
			{
				var tweenColor = themeMarker[i].GetComponent<TweenColor>();
				var tweenScale = themeMarker[i].GetComponent<TweenScale>();
				themeMarker[i].transform.localScale = new Vector3(26f,26f,26f);
				themeMarker[i].color = new Color32(255,255,255,255);
				tweenScale.Reset();
				tweenColor.Reset();
				tweenColor.enabled = false;
				tweenScale.enabled = false;
			}
		}
	
		[System.Serializable]
		public class doterLinePackage
		{
			public List<GameObject> doterLine;
		}
}
