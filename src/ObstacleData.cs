/*
 * Inspector-editable asset that stores the prefab variants for one obstacle type, plus default,
 * minimum, maximum and step values for its scale and position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewObstacleData", menuName = "TrackGenerator/NewObstacleData")]
public class ObstacleData : ScriptableObject {

	[Header("Prefab variants")]
	public GameObject[] prefab;

	[Header("Escala")]
	public Vector3 scaleDefault = Vector3.one;
	public Vector3 scaleMin = Vector3.one;
	public Vector3 scaleMax = Vector3.one;
	public Vector3 scaleInc = Vector3.one;

	[Header("Posicion")]
	public Vector3 positionDefault = Vector3.zero;
	/// <summary>
	/// With these defaults, x runs from -7.5 to 7.5 in 2.5 steps and z runs from -40 to 40 in 5
	/// steps. y stays at 0.
	/// </summary>
	public Vector3 positionMin = new Vector3(-7.5f,0,-40);
	public Vector3 positionMax = new Vector3(7.5f, 0, 40);
	public Vector3 positionInc = new Vector3 (2.5f, 0, 5);

}
