/*
 * Builds the friends' ranking dialog. It hands the dialog's login button, loading label, drag
 * camera, row parent, user material and row prefab to the FacebookRankingController it carries,
 * and stores the dialog and the controller on gameController. It then adds the same three social
 * buttons to the title and game-over dialogs. Because it reads gameController, _title and
 * _gameOver, it must run after those are set.
 */
using UnityEngine;

/// <summary>
/// The friends' ranking dialog with its login button, row prefab and draggable camera, and the
/// Facebook, post-score and leaderboard buttons of the title and game-over dialogs.
/// </summary>
public static partial class SceneBuilder
{
	static void buildSocial()
	{
		GameObject list = dialog("FacebookRanking", "facebookTweeningFinish", out gameController.uibt_facebookList);
		gameController.go_facebookList = list;
		label("FacebookTitle", list, "Friends' ranking");
		FacebookRankingController ranking = list.AddComponent<FacebookRankingController>();
		gameController.facebookRanking = ranking;
		
		GameObject login = obj("FacebookLogin", list);
		login.AddComponent<BoxCollider>();
		login.AddComponent<AudioSource>();
		login.AddComponent<FacebookBtn>().audioActivate = clip("click");
		label("FacebookLoginLabel", login, "Log in with Facebook");
		ranking.facebookLoginBtn = login;
		
		ranking.uiLabel_Loading = label("FacebookLoading", list, "Loading...");
		// The loading label fades from alpha 1 to 0 over one second. The fade starts disabled, so
		// the label stays still until something enables the tween.
		TweenColor loading = ranking.uiLabel_Loading.gameObject.AddComponent<TweenColor>();
		loading.from = Color.white;
		loading.to = new Color(1f, 1f, 1f, 0f);
		loading.duration = 1f;
		loading.enabled = false;
		ranking.tc_Loading = loading;
		
		GameObject listCamera = obj("FacebookCamera", list);
		listCamera.AddComponent<Camera>();
		ranking.uiDragCam = listCamera.AddComponent<UIDraggableCamera>();
		ranking.uiDragCam.enabled = false;
		ranking.facebookBtnGenTran = obj("FacebookRows", list).transform;
		ranking.userMaterial = material("FacebookUser");
		// The row is a prefab, kept outside the dialog and the running scene, so hiding the dialog
		// leaves it alone. The ranking keeps it for copying.
		ranking.go_FacebookBtn = facebookRow();
		button("FacebookClose", list, GuiEvents.GuiEventType.ToPreviousState);
		_hidden.Add(list);
		
		foreach(GameObject dialog in new GameObject[] { _title, _gameOver })
		{
			button("FacebookButton", dialog, GuiEvents.GuiEventType.Facebook);
			button("PostScoreButton", dialog, GuiEvents.GuiEventType.PostScoreFB);
			button("LeaderBoardButton", dialog, GuiEvents.GuiEventType.LeaderBoard);
		}
	}
	
	/// <summary>
	/// One row of the ranking: rank, name, score, picture and background.
	/// </summary>
	static GameObject facebookRow()
	{
		GameObject row = prefab("FacebookRow");
		// The collider is what lets NGUI send taps and drags to each copied row.
		row.AddComponent<BoxCollider>();
		row.AddComponent<UIDragCamera>();
		FacebookBtnInfo info = row.AddComponent<FacebookBtnInfo>();
		// The labels start empty. FacebookBtnInfo keeps them so that each copy can be filled in.
		info.uiLabel_Rank = label("FacebookRank", row, string.Empty);
		info.uiLabel_UserName = label("FacebookUserName", row, string.Empty);
		info.uiLabel_Score = label("FacebookScore", row, string.Empty);
		info.uiTexture_UserPic = obj("FacebookUserPic", row).AddComponent<UITexture>();
		info.uiss_BackGround = obj("FacebookRowBackground", row).AddComponent<UISlicedSprite>();
		return row;
	}
}
