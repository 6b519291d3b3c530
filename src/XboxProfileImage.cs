/*
 * Holds a RawImage for a profile picture plus private texture, PNG bytes, flags, canvas and menu
 * fields, with no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class XboxProfileImage : MonoBehaviour
{
    public RawImage userImage;
    private Texture2D _texture;
    private byte[] pngImageBytes;
    private bool imageUpdateReady;
    private bool showGamertag;
    private Canvas gamertag;
    private GameObject mainMenu;
}
