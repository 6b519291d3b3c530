/*
 * Toggles this object's MeshRenderer on and off, keeping each state for blinkSpeed tenths of a
 * second.
 */
using UnityEngine;

public class BlinkController : MonoBehaviour
{
    [Range(1, 9)]
    public int blinkSpeed = 5;

    MeshRenderer rend;
    float timer;
    // Use this for initialization
    void Start()
    {
        // Blink reads rend every frame, so the object needs a MeshRenderer.
        rend = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        Blink();
    }
    

    void Blink()
    {
        if (rend.enabled == true)
        {
            timer += Time.deltaTime;

            // Both branches share one timer that resets on each toggle, so blinkSpeed 5 gives 0.5
            // s visible then 0.5 s hidden.
            if (timer > blinkSpeed * 0.1f)
            {
                rend.enabled = false;
                timer = 0;
            }
        }
        else
        {
            timer += Time.deltaTime;
            if (timer > blinkSpeed * 0.1f)
            {
                rend.enabled = true;
                timer = 0;
            }

        }
    }



}
