using UnityEngine;

public class ExampleWheelController : MonoBehaviour {

	public float acceleration;
	public Renderer motionVectorRenderer;

	Rigidbody m_Rigidbody;

	private static class Uniforms {
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}
	
	void Start() {
		m_Rigidbody = GetComponent<Rigidbody>();
		// Raises the spin cap so the divide by 100 below keeps motion within -1 to 1.
		m_Rigidbody.maxAngularVelocity = 100f;
	}

	void Update() {
		// Up wins when both keys are held, giving negative torque about the local x axis.
		if (Input.GetKey(KeyCode.UpArrow)) {
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
		}
		else if (Input.GetKey(KeyCode.DownArrow)) {
			m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
		}

		// For example, an x spin of -40 rad/s gives 0.4, which the clamp below cuts to 0.25.
		float motion = -m_Rigidbody.angularVelocity.x / 100f;

		if (motionVectorRenderer) {
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motion, -0.25f, 0.25f));
		}
	}

}
