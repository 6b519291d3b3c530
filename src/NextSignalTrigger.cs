using System.Collections.Generic;
using UnityEngine;

public class NextSignalTrigger : MonoBehaviour {

	public NavigationSystem.SIGNAL_TYPE signalType = NavigationSystem.SIGNAL_TYPE.NONE;
	// For particular cases where the inside and outside of a curve must show different signals
	public List<string> onlyDetectCollidersWithName = new List<string> { "SignalChecker", "CarPosition" };
	private int idSignal = -1;

	private void OnTriggerEnter (Collider other) {

		if (signalType == NavigationSystem.SIGNAL_TYPE.NONE)
			return;

		// If we've configured a list of objects
		// ... the code only will continue if the trigger entered was detected by one them
		if (onlyDetectCollidersWithName.Count > 0 && !onlyDetectCollidersWithName.Contains (other.transform.name))
			return;
		
        // The trigger directly above the curve shows the sign.
        // The others will only works as a checker if any signal is showing. In this case it will hide the current showing signal.
        if (other.gameObject.name.Equals("SignalChecker"))
		{
			// Pass also the angle of current transform
			idSignal = NavigationSystem.instance.ShowSignal(signalType, this.gameObject.transform.parent.localEulerAngles.y, idSignal);
		}
		else
		{
			if (idSignal != -1)
				NavigationSystem.instance.HideSignal(idSignal);
        }
    }


}
