/*
 * Declares an empty Unity component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MicrosoftManager : MonoBehaviour
{
}
