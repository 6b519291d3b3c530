/*
 * Supplies a point offset sideways from this waypoint by distance, along its own left or right
 * axis, plus the waypoint's rotation.
 */
using UnityEngine;

public class F1WayPoint : MonoBehaviour
{
    
	public enum WayPointLogic
	    {
	        PREVIOUS = -1,
	        THIS = 0,
	        NEXT = 1,
			LASTPASSED = 2
	    };    
	
	public enum WayPointPosition
	{
		LEFT,
		RIGHT,
		RANDOM
	};
	
	public WayPointLogic logic;
	public WayPointPosition position;
	public float distance;
	
	public Vector3 GetNewPosition()
	{   
		Vector3 newpos = transform.position;
		
		switch(position)
		{
			case WayPointPosition.LEFT:
				// TransformDirection turns the local sideways offset into world space, so the
				// offset follows the waypoint's rotation.
				newpos += transform.TransformDirection(Vector3.left*distance);
				break;
			case WayPointPosition.RIGHT:
				newpos += transform.TransformDirection(Vector3.right*distance);
				break;
			case WayPointPosition.RANDOM:
				// Random.Range(0,2) returns 0 or 1, giving an even left or right split, with 1
				// choosing right.
				newpos += transform.TransformDirection((Random.Range(0,2) > 0)? Vector3.right*distance: Vector3.left*distance);
				break;
			// An unmatched position value logs a warning and returns the unshifted waypoint
			// position.
			default:
				Debug.LogWarning("F1WayPoint: way point ("+gameObject.name+") is not configured correctly");
				break;
			
		}

        return newpos;
	}
	
	public Quaternion GetNewRotation()
	{
		return transform.rotation;
	}
}
