/*
 * Circles this object around target at orbitDistance horizontally and orbitHeight above it,
 * advancing orbitSpeed degrees per second and turning to face the target every frame. _angle grows
 * without limit, and cos and sin wrap it.
 */
using UnityEngine;

public class Camera_Orbit : MonoBehaviour 
{
	
	public GameObject target;
	public float orbitDistance;
	public float orbitHeight;
	public float orbitSpeed;
	
	float _angle;
	
	void Update () 
	{
		
	
        _angle = _angle + Time.deltaTime * orbitSpeed;
				
				
        float orbitX = Mathf.Cos(_angle * Mathf.Deg2Rad) * orbitDistance;
        float orbitZ = Mathf.Sin(_angle * Mathf.Deg2Rad)  * orbitDistance ;
        
        Vector3 newPosition = new Vector3( target.transform.position.x + orbitX, target.transform.position.y + orbitHeight, target.transform.position.z + orbitZ);
        
        transform.position = newPosition;
        transform.LookAt(target.transform.position);
    }
}
