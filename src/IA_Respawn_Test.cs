/*
 * Finds the CarController whose PlayerNum is playerNum + 1, then lets one button call RecoverCar
 * and another toggle the reposition flag passed to it.
 */
using UnityEngine;

public class IA_Respawn_Test : MonoBehaviour {

    public int playerNum = 2;
    public CarController carController;
    public bool reposition = true;
    int currentPlayerNum = 2;

    public Manager_Input.BUTTON respawnButton = Manager_Input.BUTTON.TriggerFrontR;
    public Manager_Input.BUTTON nextCarButton = Manager_Input.BUTTON.TriggerFrontL;

    // Use this for initialization
    void Start() {

    }
    // Update is called once per frame
    void Update() {

        if (!enabled)
            return;

        // The lookup runs on a frame of its own and skips input. If no car matches, carController
        // stays null and the search repeats every frame.
        if (carController == null || currentPlayerNum != playerNum)
        {
            getCarControllerReference(); currentPlayerNum = playerNum;return;
        }

        if (Manager_Input.GetButtonDown(respawnButton))
            carController.RecoverCar(reposition); 
         
        if (Manager_Input.GetButtonDown(nextCarButton))
            reposition = !reposition; 
    }

    void getCarControllerReference()
    {
        foreach (CarController cc in GameObject.FindObjectsOfType<CarController>())
            if (cc.PlayerNum == (playerNum + 1))
            { 
                carController = cc;
                return;
            }
    }

}
