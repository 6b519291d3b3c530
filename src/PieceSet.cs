/*
 * Asset that groups the materials and prefabs for one track theme: start and finish pieces,
 * straights by length, and left curves by size.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewPieceSet", menuName = "TrackGenerator/NewPieceSet")]
public class PieceSet : ScriptableObject {

	/// <summary>
	/// Hidden in the inspector. These five names follow the road, grass, snow, sand, glass order
	/// given in the Material header.
	/// </summary>
	[HideInInspector]
	public string[] MaterialNames = new string[] {"Material_Road", "Material_Grass", "Material_Snow", "Material_Sand", "Material_Glass"};
	[Header("Materials (road, grass, snow, sand, glass)")]
	[Space(5)]
	public Material[] Material;
	/// <summary>
	/// Has no header of its own, so it appears under the Materials header.
	/// </summary>
	public Material[] MaterialSide;

	[Header("Rectas (Start and finish)")]
	[Space(5)]
	public GameObject StartPiece;
	public GameObject FinishPiece;

	[Header("Rectas (Short, Medium, Large, VeryLarge, XL , XXL)")]
	[Space(5)]
	public GameObject[] Straight;

	/// <summary>
	/// The header lists six angles, so each size array below is read as ordered by those angles.
	/// </summary>
	[Header("Left Curves (30, 45, 60, 75, 90, 180)")]
	[Space(5)]
	//Left Curves
	public GameObject[] ShortLeft;
	public GameObject[] MediumLeft;
	public GameObject[] LargeLeft;
	public GameObject[] VeryLargeLeft;
	public GameObject[] XL_Left;
	public GameObject[] XXL_Left;
	
	/// <summary>
	/// Display name for the set. It is separate from the asset's file name.
	/// </summary>
	public string PieceSetName = "New Piece Set";

}
