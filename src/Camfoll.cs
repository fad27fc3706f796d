/*
 * Moves the camera to follow the Player-tagged object while the zoom-in camera is active, keeping
 * the offset measured at start. Start fixes that offset once, and Update finds the player again
 * after it has been destroyed.
 */
using UnityEngine;



public class Camfoll : MonoBehaviour
{

    CamToggle myCamToggleScript;

    Transform player;

    Vector3 offset;

    GameObject playerObject;

    slingshot mySlingshotScript;



    // Start is called before the first frame update
    void Start()
    {
        myCamToggleScript = FindObjectOfType<CamToggle>();
        mySlingshotScript = FindObjectOfType<slingshot>();


        // player is still unassigned here, so this branch always runs. With no Player-tagged
        // object, playerObject is null and the next line throws.
        if (player == null || mySlingshotScript.dontfoll == true)
        {

            playerObject = GameObject.FindWithTag("Player");
            player = playerObject.transform;

        }


        offset = transform.position - player.transform.position;


    }

    // Update is called once per frame
    void Update()
    {
        if (myCamToggleScript.ZoomInCam.isActiveAndEnabled == true)
        {

            if (player == null)
            {

                playerObject = GameObject.FindWithTag("Player");
                if (playerObject != null)
                {
                    player = playerObject.transform;
                }


            }
            if (player != null)
            {
                Vector3 newPos = player.position + offset;

                // Keeps the camera's own depth so that only x and y follow the player.
                newPos.z = transform.position.z;

                transform.position = newPos;
            }
        }

    }
}
