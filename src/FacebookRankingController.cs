/*
 * Builds the friends' score list from leaderboard results, one instantiated row per entry, and
 * fills in row pictures as thumbnails arrive. It subscribes to the leaderboard and login events in
 * Awake and drops them in OnDestroy. Init shows the login button when logged out and clears the
 * rows. When logged in, it requests scores and shows the loading label. Rows are built only once
 * until resetFBFDScore destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookRankingController : MonoBehaviour {
	
	public GameObject facebookLoginBtn;
	public Transform facebookBtnGenTran;
	public GameObject go_FacebookBtn;
	public UIDraggableCamera uiDragCam;
	public Material userMaterial;
	
	/// <summary>
	/// Row i sits at y = i * btnDistance, so with -125 the third row is at -250.
	/// </summary>
	public float btnDistance = -125;
	
	private List<GameObject> _go_GenedBtn = new List<GameObject>();
	
	/// <summary>
	/// Maps fbID to a row for thumbnails. With duplicate IDs only the first row is kept, and later
	/// rows get no picture.
	/// </summary>
	private Dictionary<string, FacebookBtnInfo> _facebookUserMap = new Dictionary<string, FacebookBtnInfo>();
	
	private List<FBLeaderboardController.ScoreInfo> _scoreInfo = new List<FBLeaderboardController.ScoreInfo>();
	
	public TweenColor tc_Loading;
	public UILabel uiLabel_Loading;

	private string currentPlayerBtnBgName = "UI_icon_v2";
	private string friendBtnBgName = "UI_icon_v";
	
	void Awake(){
		addListener();
	}
	
	void OnDestroy(){
		removeListener();
	}
	
	public void Init(){
		facebookLoginBtn.SetActiveRecursively(!SocialNetworkingController.IsLoggedIn());
		
		uiLabel_Loading.enabled = false;
		
		if(SocialNetworkingController.IsLoggedIn()){
			FBLeaderboardController.GetInstance().getScores();
			loadingLeaderBoard();
		}else{
			resetFBFDScore();
		}
		
	}
	
	private void addListener(){
		FBLeaderboardController.OnScoresGet += onScoreGet;
		FBLeaderboardController.OnThumbnailGet += onThmubnailGet;
		SocialNetworkingController.OnSuccessedLogin += onSuccessedLogin;
		
	}
	
	private void removeListener(){
		FBLeaderboardController.OnScoresGet -= onScoreGet;
		FBLeaderboardController.OnThumbnailGet -= onThmubnailGet;
		SocialNetworkingController.OnSuccessedLogin -= onSuccessedLogin;
	}
	
	private void onScoreGet(List<FBLeaderboardController.ScoreInfo> ls){
		
		// Results are ignored unless the ranking list is showing and no rows exist. This stops
		// repeated results from stacking rows before resetFBFDScore runs.
		if(GameController.GetCurrentGameState() != GameController.gameState.facebookList)
			return;
		if(_go_GenedBtn.Count > 0)
			return;
		
		facebookLoginBtn.SetActiveRecursively(!SocialNetworkingController.IsLoggedIn());
		genFacebookFdScore(ls);
	}
	
	private void onThmubnailGet(string id, Texture t){
		placeTexture(id,t);
	}	
	
	private void onSuccessedLogin(){
		loadingLeaderBoard();
	}
	
	
	private void genFacebookFdScore(List<FBLeaderboardController.ScoreInfo> ls){
		_scoreInfo = ls;
		for(int i=0; i<ls.Count; i++){
			_go_GenedBtn.Add((GameObject)Instantiate(go_FacebookBtn));
			_go_GenedBtn[i].transform.parent = facebookBtnGenTran;
			_go_GenedBtn[i].transform.localPosition = new Vector3(0,i*btnDistance,0);
			_go_GenedBtn[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			
			FacebookBtnInfo fbInfo = _go_GenedBtn[i].GetComponent<FacebookBtnInfo>();
			UIDragCamera dragCam = _go_GenedBtn[i].GetComponent<UIDragCamera>();
			dragCam.draggableCamera = uiDragCam;
			fbInfo.uiLabel_Score.text = ls[i].score;
			fbInfo.uiLabel_UserName.text = ls[i].name;
			// Rank comes from list position, so rows appear in the order the results give.
			fbInfo.uiLabel_Rank.text = (i + 1).ToString();
			// Each row gets its own material copy, which resetFBFDScore destroys with the row.
			Material material = Instantiate(userMaterial) as Material; 
			fbInfo.uiTexture_UserPic.material = material;
			fbInfo.uiss_BackGround.spriteName = FBLeaderboardController.GetInstance().isCurrentPlayer(ls[i].fbID) ? currentPlayerBtnBgName : friendBtnBgName;
			if(!_facebookUserMap.ContainsKey(ls[i].fbID))
				_facebookUserMap.Add(ls[i].fbID, fbInfo);
			
		}
	}
	
	private void placeTexture(string s, Texture t){
		if(_facebookUserMap.ContainsKey(s)){
			_facebookUserMap[s].uiTexture_UserPic.mainTexture = t;
		}
	}
	
	public void resetFBFDScore(){
		// Walking backwards keeps RemoveAt from shifting rows not yet visited. _scoreInfo[i] is
		// taken to match row i, since both were filled from the same list.
		for(int i = _go_GenedBtn.Count-1; i >= 0; i--){
			Destroy(_go_GenedBtn[i].GetComponent<FacebookBtnInfo>().uiTexture_UserPic.material);
			Destroy(_go_GenedBtn[i]);
			_go_GenedBtn.RemoveAt(i);
			if(_facebookUserMap.ContainsKey(_scoreInfo[i].fbID))
				_facebookUserMap.Remove(_scoreInfo[i].fbID);
		}
		_scoreInfo = new List<FBLeaderboardController.ScoreInfo>();
	}
	
	public void loadingLeaderBoard(){
		// Nothing is shown if the label's object is inactive. Otherwise the label is made opaque
		// white and its colour tween restarts from the beginning.
		if(!uiLabel_Loading.gameObject.active)
			return;
		uiLabel_Loading.enabled = true;
		uiLabel_Loading.color = new Color(1f, 1f, 1f, 1f);
		tc_Loading.Reset();
		tc_Loading.Play(true);	
	}
}
