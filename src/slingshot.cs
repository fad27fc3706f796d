/*
 * Drives one launchable character: a touch within 2 units on each axis grabs it, dragging keeps it
 * within MaxDragDistance of rbHook, and lifting the finger frees it for the SpringJoint2D until
 * Release detaches the joint and retags it "UsedPlayer". Update then kills it once its speed falls
 * to 0.9 or below, and OnCollisionEnter2D adds rules for fire, water and fortune characters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class slingshot : MonoBehaviour {
    public Rigidbody2D rb;
    public Rigidbody2D rbHook;
    public GameObject nextplayer;
    public float speed;

    public ParticleSystem PlayerDeathEffect;
    /// <summary>
    /// Delay between release and detaching the spring; Start shortens it to 0.015 s for characters
    /// whose name contains "APlayer".
    /// </summary>
    private float releaseTime = .15f;
    private float MaxDragDistance = 3f;
    private Vector2 touchedpos;
    private Vector2 playerInput;
    public bool touched;
    public bool dontfoll;
    public TrailRenderer mytrailrenderer;
    public GameObject NextPalyer_Image;
    private LevelSpecifiDetails myLevelSpecifiDetailsScript;
    private bool isKilled = false;
	// Use this for initialization
	void Start () {
        myLevelSpecifiDetailsScript = FindObjectOfType<LevelSpecifiDetails>();
        // A character named "Last" reloads the active scene by build index as soon as it starts.
        if(name == "Last")
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }else
        {
            dontfoll = false;
        }
        mytrailrenderer.enabled = false;
        
        if (name.Contains("APlayer"))
        {
            releaseTime = .015f;
            
        }
        playerInput = rb.position;

        playerInput.x = playerInput.x + MaxDragDistance;
        playerInput.y = playerInput.y + MaxDragDistance;
    }
	
	// Update is called once per frame
	void Update () {
        // Only launched characters are checked; at a speed of 0.9 or below they are killed, except
        // one named exactly "BombPlayer".
        if (gameObject.CompareTag("UsedPlayer"))
        {
            speed = rb.velocity.magnitude;
            if (speed <= .9)
            {
                dontfoll = true;
                if(gameObject.name != "BombPlayer")
                {
                killplayer();
                    
                }
            }

        }
        if (touched && gameObject.tag != "UsedPlayer")
        {
            // Example: hook at (0,0) and finger at (6,0) give distance 6, beyond 3, so the
            // character is placed at (3,0); "Launch" plays on every frame the finger stays beyond
            // the limit.
            if (Vector3.Distance(touchedpos, rbHook.position) > MaxDragDistance)
               {
                   rb.position = rbHook.position + (touchedpos - rbHook.position).normalized * MaxDragDistance;
                    FindObjectOfType<AudioManager>().play("Launch");

                }
            else
            {
                rb.position = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            }
        }

        if (Input.touchCount == 1)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touchedpos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                // The grab area is a box 2 units each way from the character, and kinematic mode
                // lets the drag code place it.
                if ((Mathf.Abs(touchedpos.x - rb.position.x)) <= 2)
                {
                    if ((Mathf.Abs(touchedpos.y - rb.position.y)) <= 2)
                    {
                        touched = true;
                        rb.isKinematic = true;
                    }
                }
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                    touchedpos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (touched)
                {
                    touched = false;
                    // Going non-kinematic before Release runs leaves releaseTime for the joint to
                    // pull the character before it detaches.
                    rb.isKinematic = false;
                    StartCoroutine(Release());
                }
            }

        }
    }
    /// <summary>
    /// Activates the next character only the first time, then destroys this one and lowers the
    /// count that Score reads. Destroy is deferred to the end of the frame, so a second call before
    /// then (a collision and the slow-down check in one frame) does nothing.
    /// </summary>
    public void killplayer()
    {
        if (isKilled)
        {
            return;
        }
        isKilled = true;
        Instantiate(PlayerDeathEffect, transform.position, Quaternion.identity);
        if (!nextplayer.activeSelf)
        {
        nextplayer.SetActive(true);
        NextPalyer_Image.SetActive(false);
        }
        Destroy(gameObject);
        myLevelSpecifiDetailsScript.PlayerCounter--;
    }
    IEnumerator Release()
    {
        yield return new WaitForSeconds(releaseTime);

        GetComponent<SpringJoint2D>().enabled = false;
        mytrailrenderer.enabled = true;
        // Retagging turns on the speed check in Update and stops further dragging.
        gameObject.tag = "UsedPlayer";
    }
       private void OnCollisionEnter2D(Collision2D ColInfo)
    {
        if (ColInfo.gameObject.name.Contains("FireHeadEmpty"))
        {
            Debug.Log("its fire BuildingBlock");
            // A water character puts the fire out and plays a splash; any other character dies.
            if(gameObject.name.Contains("WaterPlayer"))
            {
                FindObjectOfType<AudioManager>().play("WaterSplash");
                Destroy(ColInfo.gameObject);
            }else
            {
             killplayer();
            }
            
        }

        // Runs after the fire check, so a water character is killed on every collision, including
        // the one that put a fire out.
        if (gameObject.name.Contains("WaterPlayer"))
        {
            killplayer();
        }
        if (gameObject.name.Contains("FortuneEmojiPlayer"))
        {
            // Only a part of a building block or set counts; an object without a parent is ignored.
            if (ColInfo.transform.parent != null && (ColInfo.transform.parent.name == "BuildingBlock" || ColInfo.transform.parent.name.Contains("set")))
            {
                FindObjectOfType<AudioManager>().play("Magic");
                Destroy(ColInfo.gameObject);
                killplayer();
            }
            
        }
    }
}
