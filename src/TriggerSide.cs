using UnityEngine;

public class TriggerSide : MonoBehaviour
{
	public enum TRIGGER_SIDE { DERECHA, IZQUIREDA }

	// con este, indicamos si es el trigger del lado derecho o izquierdo
    [SerializeField]
    TRIGGER_SIDE side;

	// el controlador del coche que manda
	CarController controller;

	private void Awake()
	{
		// cargamos al controller del coche raiz
		controller = transform.root.GetComponent<CarController>();
	}

	// cuando entremos en este
	void OnTriggerEnter(Collider other)
	{
		// si no es nulo
		if (controller != null)
		{
			// nos guardamos de que lado saltar el evento
			controller.LastCollisionSide = side;
		}

		// mensajico
		Debug.Log(
			string.Format("{0} {1} {2}", 
				side, 	
				transform.root.name, 
				other.transform.name)
		);
	}
}
