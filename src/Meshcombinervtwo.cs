using System.Collections.Generic;
using UnityEngine;

public class Meshcombinervtwo : MonoBehaviour
{
	//Only done for Showing Local variable into the inspector
    public bool SeeInspector;
    public bool CombineDone;
	//Calculation variables 
	public List<Material> list_Materials = new List<Material>();
	public List<string> list_Tags = new List<string>();
	
	public List<GameObject> list_CombineObjects = new List<GameObject>();
	public List<GameObject> list_CreatedObjects = new List<GameObject>();
}
