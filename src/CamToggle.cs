using UnityEngine;

/// <summary>
/// Switches between a close camera and a wide camera. The design is that exactly one is active at a
/// time.
/// </summary>
public class CamToggle : MonoBehaviour
{

    public Camera ZoomInCam;
    public Camera ZoomOutcam;


    // Start is called before the first frame update
    void Start()
    {
        // Each level opens on the wide camera.
        ZoomInCam.gameObject.SetActive(false);
        ZoomOutcam.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {



    }


    public void CameraToggle()
    {

        // isActiveAndEnabled is false once the GameObject is inactive, so this tests the state set
        // below.
        if (ZoomInCam.isActiveAndEnabled == true)
        {
            ZoomInCam.gameObject.SetActive(false);

            ZoomOutcam.gameObject.SetActive(true);

        }
        else
        {
            ZoomInCam.gameObject.SetActive(true);

            ZoomOutcam.gameObject.SetActive(false);
        }


    }





}
