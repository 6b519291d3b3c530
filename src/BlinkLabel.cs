/*
 * Fades a UILabel on and off by flipping its alpha between 1 and 0 every blinkSpeed tenths of a
 * second while enabled; otherwise keeps it opaque.
 */
using UnityEngine;

public class BlinkLabel : MonoBehaviour {

	public UILabel label;
	
	[Range(1f,9f)]
	public int blinkSpeed = 1;
	
	float timer;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(label.enabled == true)
			Blink();
		else
			label.alpha = 1.0f;
	}

	void Blink()
	{
		if(label.alpha == 1)
		{
			timer += Time.deltaTime;
		
			// Example: blinkSpeed 3 flips the label after 0.3 seconds.
			if(timer > blinkSpeed * 0.1f)
			{
				label.alpha = 0;
				timer = 0;
			}	
		}else{
			timer += Time.deltaTime;
		
			if(timer > blinkSpeed * 0.1f)
			{
				label.alpha = 1;
				timer = 0;
			}
		}
	}
}
