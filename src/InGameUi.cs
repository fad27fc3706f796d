/*
 * Runs the in-level interface: the pause and exit panels, the star result panels, and scene
 * changes for next level, restart and menu. Start hides every panel. DisScore shows one result
 * panel based on Score.LevelScore, and StarNextButPress loads the scene matching
 * LevelSpecifiDetails.NextLevel. Pausing sets Time.timeScale to zero, and both menu paths set it
 * back to one before loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class InGameUi : MonoBehaviour
{

    public GameObject PausePanel;

    public GameObject ExitPanel;

    public Button RestartBut;

    public Button RewindBut;

    public GameObject OneStarPannel;

    public GameObject TwoStarPannel;

    public GameObject ThreeStarPannel;


    Score myScoreScript;
    LevelSpecifiDetails myLevelSpecifiDetailsScript;

    // Start is called before the first frame update
    void Start()
    {
        myScoreScript = FindObjectOfType<Score>();

        myLevelSpecifiDetailsScript = FindObjectOfType<LevelSpecifiDetails>();



        OneStarPannel.SetActive(false);
        TwoStarPannel.SetActive(false);
        ThreeStarPannel.SetActive(false);

        PausePanel.SetActive(false);
        ExitPanel.SetActive(false);



    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DisScore()
    {


        // Only scores 1, 2 and 3 show a panel. Nothing is hidden here, so each call can only add a
        // panel.
        if (myScoreScript.LevelScore == 3)
        {

            ThreeStarPannel.SetActive(true);

        }
        else if (myScoreScript.LevelScore == 2)
        {

            TwoStarPannel.SetActive(true);

        }
        else if (myScoreScript.LevelScore == 1)
        {

            OneStarPannel.SetActive(true);
        }



    }


    public void StarNextButPress()
    {

        // A NextLevel outside 2 to 12 matches no branch and loads nothing.
        if (myLevelSpecifiDetailsScript.NextLevel == 2)
        {
            SceneManager.LoadScene("L@");
        }
        else if (myLevelSpecifiDetailsScript.NextLevel == 3)
        {
            SceneManager.LoadScene("L#");
        }
        else if (myLevelSpecifiDetailsScript.NextLevel == 4)
        {
            SceneManager.LoadScene("L$");
        }
        else if (myLevelSpecifiDetailsScript.NextLevel == 5)
        {
            SceneManager.LoadScene("L%");

        } else if (myLevelSpecifiDetailsScript.NextLevel == 6)
        {
            SceneManager.LoadScene("L^");
        } else if (myLevelSpecifiDetailsScript.NextLevel == 7)
        {
            SceneManager.LoadScene("L&");
        }
        else if (myLevelSpecifiDetailsScript.NextLevel == 8)
        {
            SceneManager.LoadScene("L8");
        }
        else if (myLevelSpecifiDetailsScript.NextLevel == 9)
        {
            SceneManager.LoadScene("L(");
        } else if (myLevelSpecifiDetailsScript.NextLevel == 10)
        {
            SceneManager.LoadScene("L)");
        }
      else if (myLevelSpecifiDetailsScript.NextLevel == 11)
        {
            SceneManager.LoadScene("L_-");
        } else if (myLevelSpecifiDetailsScript.NextLevel == 12)
        {
            SceneManager.LoadScene("L+=");
        }



    }




    public void PauseButPress()
    {

        PausePanel.SetActive(true);
        RestartBut.enabled = false;
        RewindBut.enabled = false;
        // Zero stops physics steps and scaled time until Resume sets it back to 1.
        Time.timeScale = 0f;
    }

    public void Resume_PausePanel_Press()
    {
        RestartBut.enabled = true;
        RewindBut.enabled = true;

        PausePanel.SetActive(false);
        Time.timeScale = 1f;
    }

    public void Menu_PausePanel_Press()
    {
        // timeScale carries over across scene loads, so the menu would load frozen without this
        // reset.
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }

    public void Exit_PausePanel_Press()
    {

        // Swaps the panels without touching timeScale, so the game stays paused while the exit
        // prompt is shown.
        PausePanel.SetActive(false);

        ExitPanel.SetActive(true);

    }

    public void Resume_ExitPanel_Press()
    {
        PausePanel.SetActive(true);
        ExitPanel.SetActive(false);

    }

    public void Exit_ExitPanel_Press()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }


    public void RestartButPress()
    {

        // The reload completes after this frame, so the sound call below still runs, through the
        // AudioManager that survives the load.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        FindObjectOfType<AudioManager>().play("Restart");
    }



}
