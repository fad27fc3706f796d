/*
 * Kills an enemy that is hit hard enough and takes it off the level's enemy count. When the count
 * reaches zero it shows the star result and raises the saved unlock level. Die sets the guard flag
 * first, then plays the effect and sound, and only then updates the shared counter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Killenemy : MonoBehaviour
{

    public ParticleSystem EnemyDeathEffect;

    float health = 5.5f;

    // Set by Die, because Destroy is deferred and more hits can arrive in the same step.
    bool isDead = false;


    LevelSpecifiDetails myLevelSpecifiDetailsScript;
    InGameUi myInGameUiScript;
    Score myScoreScript;




    // Start is called before the first frame update
    void Start()
    {
        myLevelSpecifiDetailsScript = FindObjectOfType<LevelSpecifiDetails>();
        myInGameUiScript = FindObjectOfType<InGameUi>();
        myScoreScript = FindObjectOfType<Score>();


    }

    void OnCollisionEnter2D(Collision2D ColInfo)
    {
        // Kills only when the impact speed exceeds health. With 5.5, a hit at 6 kills and a hit at
        // 5 does not.
        if (ColInfo.relativeVelocity.magnitude > health && !isDead)
        {
            Die();
        }

    }


    void Die()
    {
        isDead = true;
        Instantiate(EnemyDeathEffect, transform.position, Quaternion.identity);



        FindObjectOfType<AudioManager>().play("EnemyDeath");

        myLevelSpecifiDetailsScript.EnemyCounter--;

        if ( myLevelSpecifiDetailsScript.EnemyCounter <= 0) {
            Debug.Log("all dead");

            if (SceneManager.GetActiveScene().name != "MainMenu")
            {

                myScoreScript.CalStar();

                myInGameUiScript.DisScore();
            }



            // GetInt gives 0 when the key is missing, so any positive NextLevel is stored on the
            // first clear. A stored 2 with NextLevel 3 writes 3, while a stored 5 is left
            // unchanged.
            int CurrentLevel = PlayerPrefs.GetInt("levelReached");

            if (CurrentLevel < myLevelSpecifiDetailsScript.NextLevel)
            {
                PlayerPrefs.SetInt("levelReached", myLevelSpecifiDetailsScript.NextLevel);

            }

        }
        Destroy(gameObject);
    }
}
