/*
 * Removes an effect object in a way chosen by GameMaster.Instance.gameType: for OR the whole
 * object is destroyed, while for F1, RALLY and NASCAR the object or its child light is deactivated
 * instead.
 */
using UnityEngine;

public class ParticleKiller : MonoBehaviour
{
    public float timeAlive;
    public float timeAlivePointLight;

    void Start()
    {
    }

    private void KillMe()
    {
        // Game types with no matching case fall through the switch and leave the object untouched.
        switch ( GameMaster.Instance.gameType )
        {
            case GameType.OR:
                Destroy( this.gameObject );
            break;
            case GameType.F1:
            case GameType.RALLY:
            case GameType.NASCAR:
                this.gameObject.SetActive(false);
            break;
        }
    }

    private void KillPointLight()
    {
        switch (GameMaster.Instance.gameType)
        {
            case GameType.OR:
                Destroy(this.gameObject);
                break;
            case GameType.F1:
            case GameType.RALLY:
            case GameType.NASCAR:
                // The search includes inactive children, and only the first Light found is
                // deactivated while this object stays active.
                if (this.gameObject.GetComponentInChildren<Light>(true) != null)
                {
                    this.gameObject.GetComponentInChildren<Light>(true).gameObject.SetActive(false);
                }

                break;
        }
    }
}
