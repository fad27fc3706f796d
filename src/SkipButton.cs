/*
 * Skips the current character: it tracks the character tagged "Player", falling back to
 * "UsedPlayer", and on a press detonates it first if its name contains "BombPlayer", then calls
 * slingshot.killplayer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SkipButton : MonoBehaviour {
    private GameObject PlayerToKill;
    private slingshot mySlingshotScript;
    private BombExplosion myBombExplosion;
    void Start()
    {
        
        PlayerToKill = GameObject.FindGameObjectWithTag("Player");
        if(PlayerToKill == null)
        {
            PlayerToKill = GameObject.FindGameObjectWithTag("UsedPlayer");
        }
        mySlingshotScript = PlayerToKill.GetComponent<slingshot>();
    }

    void Update()
    {
        // A destroyed character compares equal to null in Unity, so the next frame looks up the
        // next tagged character and its slingshot.
        if (PlayerToKill == null)
        {
            PlayerToKill = GameObject.FindGameObjectWithTag("Player");
            if (PlayerToKill == null)
            {
                PlayerToKill = GameObject.FindGameObjectWithTag("UsedPlayer");
            }
            mySlingshotScript = PlayerToKill.GetComponent<slingshot>();

        }
    }
    
    public void skipButPress()
    {
        if (PlayerToKill.name.Contains("BombPlayer"))
        {
            myBombExplosion = PlayerToKill.GetComponent<BombExplosion>();
            myBombExplosion.Expload();
        }
        mySlingshotScript.killplayer();
    }
}
