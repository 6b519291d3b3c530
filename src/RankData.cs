using UnityEngine;
using UnityEngine.UI;

// One row of a ranking board: the player's name, position and score.
public class RankData : MonoBehaviour
{
    public Text txt_nickName;
    public Text txt_position;
    public Text txt_score;

    // Plays the animation of the name (the row of the current user).
    public void ActiveAnimationName()
    {
        Animation animationName = txt_nickName.GetComponent<Animation>();
        if (animationName != null)
        {
            animationName.Play();
        }
    }

    // Empties the row and hides it.
    public void ClearRankData()
    {
        Animation animationName = txt_nickName.GetComponent<Animation>();
        if (animationName != null)
        {
            animationName.Stop();
        }

        txt_nickName.text = "";
        txt_position.text = "";
        txt_score.text = "";
        gameObject.SetActive(false);
    }
}
