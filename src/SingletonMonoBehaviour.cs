/**
 * Generic singleton class for MonoBehaviour
 * 
 * Ej:    
 * public class Test : SingletonMonoBehaviour<Test>
 * {
 *  public void OnExampleCall()
 *  {
 *      Debug.Log("example text");  
 *  }
 * }
 * 
 * Now you can invoke the function with the following call:
 * 
 * Test.singleton.OnExampleCall();
 * 
 */

using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance = null;
	public static T singleton
    {
		get
        {
			if (instance == null)
				instance = FindObjectOfType(typeof(T)) as T;

			return instance;
		}
	}
}
