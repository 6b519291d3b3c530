/*
 * Reparents this object under a new empty object placed at a pivot offset, so rotating that parent
 * turns this object around the offset point instead of its own origin. When asked, it also moves a
 * SmoothTransformConstraint onto the new parent by copying its settings and disabling the
 * original.
 */
using UnityEngine;
using PathologicalGames;

public class ChangeRotationPivot : MonoBehaviour {

    /// <summary>
    /// World-space offset from this object's position to the pivot; it is added unrotated, so it
    /// does not follow this object's own rotation.
    /// </summary>
    public Vector3 newPivot;
	public bool MoveSmoothTransformConstraint = true;

    /// <summary>
    /// Awake runs even while this component is disabled, so the enabled check is what lets a
    /// disabled copy skip the setup.
    /// </summary>
    void Awake() { 

        //only run once
        if (!this.enabled) { 
            return;
        }
		
		GameObject go = new GameObject(this.name);
		go.transform.parent = this.transform.parent;
        go.transform.position = this.transform.position + newPivot;
        go.transform.rotation = this.transform.rotation;

        // Assigning the parent keeps the world pose, e.g. at (0,0,0) with newPivot (0,1,0) and no
        // rotation this object ends at local (0,-1,0).
        transform.parent = go.transform;
		
		//smoothtransformconstraint component changes to the pivot
		if (MoveSmoothTransformConstraint){
			SmoothTransformConstraint sTransformParent = GetComponentInChildren<SmoothTransformConstraint>();
			if (sTransformParent != null){
				SmoothTransformConstraint sTransformChild = go.AddComponent<SmoothTransformConstraint>();
				sTransformChild.constrainPosition = sTransformParent.constrainPosition;
				sTransformChild.constrainRotation = sTransformParent.constrainRotation;
				sTransformChild.constrainScale = sTransformParent.constrainScale;
				sTransformChild.interpolation = sTransformParent.interpolation;
				sTransformChild.multiplierEffect = sTransformParent.multiplierEffect;
				sTransformChild.output = sTransformParent.output;
				sTransformChild.outputPosX = sTransformParent.outputPosX;
				sTransformChild.outputPosY = sTransformParent.outputPosY;
				sTransformChild.outputPosZ = sTransformParent.outputPosZ;
				sTransformChild.positionMaxSpeed = sTransformParent.positionMaxSpeed;
				sTransformChild.positionSpeed = sTransformParent.positionSpeed;
				sTransformChild.position_interpolation = sTransformParent.position_interpolation;
				sTransformChild.rotationSpeed = sTransformParent.rotationSpeed;
				sTransformChild.scaleSpeed = sTransformParent.scaleSpeed;
				sTransformChild._target = sTransformParent._target;
                sTransformChild._mode = sTransformParent._mode;
                sTransformChild._noTargetMode = sTransformParent._noTargetMode;
                // This finds the same first constraint copied above, so only the copy on the new
                // parent stays active.
                GetComponentInChildren<SmoothTransformConstraint>().enabled = false;
			}
		}
		
    }
    
}
