/*
 * Follow camera that eases toward a pose set relative to targetTransform, with offsets and damping
 * for each mode. Each frame, Update moves the current X, Y and Z offsets and the look-ahead toward
 * the targets of the active cameraMode. updateCamera then puts a helper anchor at the target,
 * shifts it along the target's local axes and aims it at a point ahead of the target, and the
 * camera moves toward the anchor. reset restores the START offsets and zero look-ahead. Title mode
 * has no offset targets, so the offsets stay wherever they were.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public enum cameraMode
	{
		title,game,tunnel,characterStore,characterStore_upgrade
	}

	
	public Transform targetTransform;
	
	
	private float _damp;
	public float damp_RUN = 10;
	public float damp_START = 7;
	public float damp_TUNNEL = 10;
	public float damp_CHAR_STORE = 8;
	public float damp_CHAR_STORE_UPGRADE = 10;
	
	public float followDistanceZ_RUN;
	public float followDistanceX_RUN;
	public float followDistanceY_RUN;
	public float followDistanceZ_START;
	public float followDistanceX_START;
	public float followDistanceY_START;
	public float followDistanceZ_TUNNEL;
	public float followDistanceX_TUNNEL;
	public float followDistanceY_TUNNEL;
	
	public float followDistanceX_CHAR_STORE;
	public float followDistanceY_CHAR_STORE;
	public float followDistanceZ_CHAR_STORE;
	
	public float followDistanceX_CHAR_STORE_UPGRADE;
	public float followDistanceY_CHAR_STORE_UPGRADE;
	public float followDistanceZ_CHAR_STORE_UPGRADE;
	
	
	public float lookAhead;
	
	private float _followDistanceZ;
	private float _followDistanceX;
	private float _followDistanceY;
	private float _lookAhead;

	/// <summary>
	/// Empty helper object created in Start; reset and updateCamera both use it, so neither should
	/// run before Start.
	/// </summary>
	private GameObject _anchor;
	

	private cameraMode _cameraMode;
	public cameraMode camMode
	{
		get { return _cameraMode; }
		set { _cameraMode = value; }
	}
	

	// Use this for initialization
	void Start () {
		_anchor = new GameObject();
		reset();
	}
	

	void OnGUI()
	{

	}
	

	/// <summary>
	/// Calls updateCamera with snap false, so the camera eases toward the start pose rather than
	/// jumping there. With a null target, nothing moves.
	/// </summary>
	public void reset()
	{


		_followDistanceX = followDistanceX_START;
		_followDistanceY = followDistanceY_START;
		_followDistanceZ = followDistanceZ_START;
		_lookAhead = 0;
	
		updateCamera(false);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	
		if(targetTransform != null)
		{
			if(_cameraMode == cameraMode.game)
			{
				
				// With t = deltaTime * 0.5 each offset closes about half its gap per second. At 60
				// fps one frame covers 1/120 of the gap, so moving from 2 toward 6 gives about
				// 2.033 after the first step.
				_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN, Time.deltaTime *0.5f);
				_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_RUN, Time.deltaTime *0.5f);
				_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_RUN, Time.deltaTime *0.5f);
				_lookAhead = Mathf.Lerp(_lookAhead, lookAhead, Time.deltaTime*0.25f);
				

			}
			
			if(_cameraMode == cameraMode.tunnel)
			{
				// Tunnel uses factor 10, so at 60 fps each frame covers a sixth of the gap.
				// Because Mathf.Lerp clamps t to 1, any frame longer than 0.1 s jumps straight to
				// the tunnel offsets.
				_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_TUNNEL, Time.deltaTime *10);
				_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_TUNNEL, Time.deltaTime *10);
				_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_TUNNEL, Time.deltaTime *10);
				_lookAhead = Mathf.Lerp(_lookAhead, lookAhead, Time.deltaTime * 10);

			}
			
			if( _cameraMode == cameraMode.characterStore )
			{
				// A new random jitter of up to ±0.5 is added to each target every frame. The slow
				// 0.1 factor averages it into a gentle drift rather than a shake.
				_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_CHAR_STORE + Random.Range(-0.5f,0.5f), Time.deltaTime * 0.1f);
				_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_CHAR_STORE + Random.Range(-0.5f,0.5f), Time.deltaTime * 0.1f);
				_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_CHAR_STORE + Random.Range(-0.5f,0.5f), Time.deltaTime * 0.1f);
				_lookAhead = Mathf.Lerp(_lookAhead, 0, Time.deltaTime * 10);
			}
			
			if( _cameraMode == cameraMode.characterStore_upgrade )
			{
				_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_lookAhead = Mathf.Lerp(_lookAhead, 0, Time.deltaTime * 10);
			}
		
	
			updateCamera(false);
		}
		
		

	
	}
	
	/// <summary>
	/// With snap true the camera copies the anchor pose exactly. Otherwise _damp is picked by mode
	/// and the camera moves deltaTime * _damp of the way each frame, so damp 10 at 60 fps covers a
	/// sixth of the gap.
	/// </summary>
	private void updateCamera(bool snap)
	{
		if(targetTransform != null)
		{
			//use an anchor object to determine where the camera should be
			_anchor.transform.position 	= targetTransform.position;
			_anchor.transform.rotation 	= targetTransform.rotation;
			
			
			//position the anchor object behind the target
			_anchor.transform.Translate(new Vector3(_followDistanceX,_followDistanceY,-_followDistanceZ));
			
			
			//	create a 'super mario'  effect with lookAhead ...
			Vector3 t = targetTransform.position + (targetTransform.forward * _lookAhead);
			
			// LookAt aims the anchor at a point _lookAhead units in front of the target, so a
			// larger look-ahead tips the view further along the target's heading.
			_anchor.transform.LookAt(t);
			
			
			if (!snap) {
				
				//normal move to camera position; lerp position & look direction for smooth transition
				
				if(_cameraMode == cameraMode.game)
				{	
					_damp = damp_RUN;
				}
				else if( _cameraMode == cameraMode.characterStore)
				{
					_damp = damp_CHAR_STORE;
				}
				else if( _cameraMode == cameraMode.characterStore_upgrade)
				{
					_damp = damp_CHAR_STORE_UPGRADE;
				}
				else if( _cameraMode == cameraMode.title)
				{
					_damp = damp_START;
				}
				else if(_cameraMode == cameraMode.tunnel )
				{
					_damp = damp_TUNNEL;
				}
				
				
				// Vector3.Slerp treats both positions as vectors from the world origin and blends
				// their direction and length, so the path bends rather than running in a straight
				// line.
				transform.position = Vector3.Slerp(transform.position, _anchor.transform.position, Time.deltaTime * _damp);
				transform.rotation = Quaternion.Slerp(transform.rotation, _anchor.transform.rotation, Time.deltaTime * _damp);
			} else { 
				//snap camera to position, no damping
				transform.position = _anchor.transform.position;
				transform.rotation = _anchor.transform.rotation;
			}
		}
	}	
}
