/*
 * Managers singleton type; its children, such as Manager_Language, are reached through singleton.
 */
using UnityEngine;

public class Managers_SingletonMonoBehaviour : SingletonMonoBehaviour<Managers_SingletonMonoBehaviour>
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
