/*
 * Holds per-level settings and ends the level once no enemies remain. Start picks EnemyCounter,
 * NextLevel and PlayerCounter from the active scene's name. Killenemy decrements EnemyCounter, and
 * Update polls it every frame to show the star result and raise the saved levelReached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LevelSpecifiDetails : MonoBehaviour
{

    public int EnemyCounter;

    public int PlayerCounter = 1;

    public int NextLevel = 2;


    bool nextlevelDisplayed = false;

    InGameUi myInGameUiScript;

    Score myScoreScript;


    // Start is called before the first frame update
    void Start()
    {
        // Update cannot run until Start has finished, so both lookups below are done before
        // AllEnemyDead can use them.
        LevelSpecific();

        myInGameUiScript = FindObjectOfType<InGameUi>();

        myScoreScript = FindObjectOfType<Score>();



    }

    // Update is called once per frame
    void Update()
    {

        // A scene name matching no branch keeps its serialized EnemyCounter. If that value is 0,
        // the level ends on the first frame.
        if (EnemyCounter <= 0) {

            // The flag makes the result appear only once, even though the counter stays at zero on
            // later frames.
            if (!nextlevelDisplayed) {
            AllEnemyDead();
            }

        }

    }


    /// <summary>
    /// Names are compared exactly, and an unlisted scene keeps its serialized field values.
    /// </summary>
    void LevelSpecific() {

        if(SceneManager.GetActiveScene().name == "L1") {

            EnemyCounter = 3;

                 NextLevel = 2;

            PlayerCounter = 4;

        }
        else if(SceneManager.GetActiveScene().name == "L@") {

            EnemyCounter = 8;

                 NextLevel = 3;

            PlayerCounter = 4;

        }
        else if(SceneManager.GetActiveScene().name == "L#") {

            EnemyCounter = 5;

                 NextLevel = 4;

            PlayerCounter = 5;

        }
        else if(SceneManager.GetActiveScene().name == "L$") {

            EnemyCounter = 8;

                 NextLevel = 5;

            PlayerCounter = 4;

        }
        else if(SceneManager.GetActiveScene().name == "L%") {

            EnemyCounter = 7;

                 NextLevel = 6;

            PlayerCounter = 6;

        }
        else if(SceneManager.GetActiveScene().name == "L^") {

            EnemyCounter = 6;

                 NextLevel = 7;

            PlayerCounter = 5;

        }
        else if(SceneManager.GetActiveScene().name == "L&") {

            EnemyCounter = 8;

                 NextLevel = 8;

            PlayerCounter = 5;

        }
        else if(SceneManager.GetActiveScene().name == "L8") {

            EnemyCounter = 10;

                 NextLevel = 9;

            PlayerCounter = 7;

        }
        else if(SceneManager.GetActiveScene().name == "L(") {

            EnemyCounter = 3;

                 NextLevel = 10;

            PlayerCounter = 6;

        }
        else if(SceneManager.GetActiveScene().name == "L)") {

            EnemyCounter = 5;

                 NextLevel = 11;

            PlayerCounter = 5;

        }
        else if(SceneManager.GetActiveScene().name == "L_-") {

            EnemyCounter = 7;

                 NextLevel = 12;

            PlayerCounter = 7;

        }
        else if(SceneManager.GetActiveScene().name == "L+=") {

            EnemyCounter = 5;

                 NextLevel = 13;

            PlayerCounter = 7;

        }

        else if(SceneManager.GetActiveScene().name == "MainMenu") {

            // MainMenu also has enemies, so clearing them there reaches AllEnemyDead as well.
            EnemyCounter = 4;

                 NextLevel = 1;

            PlayerCounter = 1;

        }

        





    }


    void AllEnemyDead()
    {
        // In MainMenu nextlevelDisplayed stays false, so this method runs again on every frame
        // while the counter is at or below zero.
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {

            myScoreScript.CalStar();

            myInGameUiScript.DisScore();

            nextlevelDisplayed = true;
        }

        // Follows the same rule as Killenemy.Die: the stored level can only rise, and a missing
        // key reads as 0.
        int CurrentLevel = PlayerPrefs.GetInt("levelReached");

        if (CurrentLevel < NextLevel)
        {
            PlayerPrefs.SetInt("levelReached", NextLevel);

        }

    }
}
