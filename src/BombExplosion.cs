/*
 * Pushes nearby rigidbodies away when a bomb object hits something, and plays a blast sound.
 * Collisions are routed by this object's own name. One kind explodes when the slingshot is slow
 * and then kills the player. The other explodes, spawns a blast effect and destroys its parent.
 */
using UnityEngine;


public class BombExplosion : MonoBehaviour
{

    public float power = 10.0f;

    public float radius = 5.0f;

    public float upforce = 1.0f;

    public GameObject BombPlayer;

    public bool Exploded;

    public ParticleSystem DynamiteBlastEffect;

    slingshot mySlingshotScript;


    // Start is called before the first frame update
    void Start()
    {
        mySlingshotScript = FindObjectOfType<slingshot>();
    }

    // Update is called once per frame
    void Update()
    {

        // The lookup is retried every frame while no slingshot has been found.
        if (mySlingshotScript == null)
        {

            mySlingshotScript = FindObjectOfType<slingshot>();

        }

    }
    void OnCollisionEnter2D(Collision2D ColInfo)
    {

        // Exploded guards only this branch, so the Explosive branch can explode again on each
        // qualifying hit.
        if (name.Contains("BombPlayer") && mySlingshotScript.speed < 3f && Exploded == false)
        {
            Expload();

            mySlingshotScript.killplayer();

        }
        if (name == "Explosive" ) {
            Debug.Log("Colided with " + ColInfo.gameObject.name);

            if ( ColInfo.gameObject.name != "ExploHeadEmpty") {
                Expload();

                Instantiate(DynamiteBlastEffect, transform.position, Quaternion.identity);

                // Needs a parent transform, and the whole parent object is removed.
                Destroy(transform.parent.gameObject);
            }
        }
    }

    public void Expload()
    {
        Debug.Log("Inside expload");

        Vector2 explosionPos = transform.position;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radius);

        Exploded = true;

        foreach (Collider2D hit in colliders)
        {

            Rigidbody2D rb = hit.GetComponent<Rigidbody2D>();


            // Force is applied once per collider found, so an object with two colliders in range
            // is pushed twice. Bodies tagged Player or UsedPlayer are never pushed.
            if (rb != null && (rb.gameObject.tag != "Player" && rb.gameObject.tag != "UsedPlayer"))
            {

                rb.CusAddExplosionForce(power, explosionPos, radius, upforce);
            }
        }

        FindObjectOfType<AudioManager>().play("Blast");

    }

}
