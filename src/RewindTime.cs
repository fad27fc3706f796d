/*
 * Records an object's position and rotation on every physics step and plays them back in reverse
 * when rewind is triggered. A button sets a static flag that each instance picks up in Update, and
 * then replays its history for up to five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PointInTime
{
    public Vector3 position;
    public Quaternion rotation;

    public PointInTime(Vector3 _position, Quaternion _rotation)
    {
        position = _position;
        rotation = _rotation;
    }
}

public class RewindTime : MonoBehaviour
{

    List<PointInTime> pointsInTime;
    Rigidbody2D rb;

    /// <summary>
    /// Because it is static, one press reaches every instance, and the first coroutine to finish
    /// clears it for all of them.
    /// </summary>
    public static bool BtnActive = false;
   

    public bool isRewinding = false;
    bool rewindStarted = false;
    float RecorTime = 10f;
    public UnityEngine.UI.Button myRewindBtn;


    // Start is called before the first frame update
    void Start()
    {
        pointsInTime = new List<PointInTime>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {

        // StartRewind is called once for each press, on the first frame that sees the flag.
        if (BtnActive && !rewindStarted)
        {
            rewindStarted = true;
            StartRewind();
        }
    }

    private void FixedUpdate()
    {
        if (isRewinding)
        {
            Rewind();
        }
        else
        {
            Record();
        }

    }

    void Rewind()
    {
        Debug.Log("Inside rewind");

        if (pointsInTime.Count > 0)
        {
            // Record inserts at the front, so index 0 is the newest snapshot and replay walks
            // backward in time. An empty list ends the rewind early.
            PointInTime pointInTime = pointsInTime[0];

            transform.position = pointInTime.position;

            transform.rotation = pointInTime.rotation;

            pointsInTime.RemoveAt(0);
        }
        else
        {
            StopRewind();
        }
    }

    void Record()
    {
        // With a fixedDeltaTime of 0.02 the limit is 500. The oldest entry is dropped before each
        // insert, so the list holds at most 501.
        if (pointsInTime.Count > Mathf.Round(RecorTime / Time.fixedDeltaTime))
        {
            pointsInTime.RemoveAt(pointsInTime.Count - 1);
        }

        pointsInTime.Insert(0, new PointInTime(transform.position, transform.rotation));

    }

    public void StartRewind()
    {

        isRewinding = true;

        // Kinematic keeps physics from moving the body while its positions are set directly.
        rb.isKinematic = true;

        StartCoroutine(StopRewind5Seclatter());


    }
    public void StopRewind()
    {

        isRewinding = false;

        rb.isKinematic = false;


    }

    public void RewindBtn()
    {
        FindObjectOfType<AudioManager>().play("Rewind");

        BtnActive = true;

        myRewindBtn.enabled = false;
    }


    private IEnumerator StopRewind5Seclatter()
    {
        yield return new WaitForSeconds(5f);


        StopRewind();
        BtnActive = false;
        rewindStarted = false;

    }



}
