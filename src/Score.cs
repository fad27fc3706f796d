/*
 * Rates the active level from one to three stars using PlayerCounter from LevelSpecifiDetails,
 * which slingshot.killplayer lowers by one per destroyed character. CalStar finds the active
 * scene's name in its chain, picks a tier from that level's own thresholds, stores one to three
 * asterisks under that level's PlayerPrefs key and copies the star count into LevelScore. Start
 * must have found LevelSpecifiDetails before CalStar runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Score : MonoBehaviour {
    /// <summary>
    /// Found once in Start; if the scene has none, CalStar throws a NullReferenceException as soon
    /// as a scene name matches.
    /// </summary>
    private LevelSpecifiDetails myLevelSpecifiDetailsScript;
    /// <summary>
    /// Stays 0 until a branch matches, and keeps its previous value when no scene name or counter
    /// test matches.
    /// </summary>
    public int LevelScore = 0;
    void Start()
    {
        myLevelSpecifiDetailsScript = FindObjectOfType<LevelSpecifiDetails>();
    }

    void Update()
    {
    }

    /// <summary>
    /// Branches are tested in order and only the first matching scene name runs; SetString updates
    /// the stored preference, while writing it to disk is left to PlayerPrefs.Save or a normal
    /// exit.
    /// </summary>
    public void CalStar()
    {
        // for first level
        if (SceneManager.GetActiveScene().name == "L1")
        {
            // Example: a counter of 1 fails ">= 2", matches "== 1", stores "**" under "L1Star" and
            // sets LevelScore to 2. A negative counter matches no test here, leaving the key and
            // LevelScore unchanged.
            if (myLevelSpecifiDetailsScript.PlayerCounter >= 2)
            {
                PlayerPrefs.SetString("L1Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter == 1)
            {
                PlayerPrefs.SetString("L1Star", "**");
                LevelScore = 2;
            }
            else if (myLevelSpecifiDetailsScript.PlayerCounter == 0)
            {
                PlayerPrefs.SetString("L1Star", "*");
                LevelScore = 1;
            }
        }else if (SceneManager.GetActiveScene().name == "L@")
        {
            // Same tiers as "L1", under "L2Star", with negative counters again matching nothing.
            if (myLevelSpecifiDetailsScript.PlayerCounter >=2)
            {
                PlayerPrefs.SetString("L2Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter ==1)
            {
                PlayerPrefs.SetString("L2Star", "**");
                LevelScore = 2;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter == 0)
            {
                PlayerPrefs.SetString("L2Star", "*");
                LevelScore = 1;
            }
        }else if (SceneManager.GetActiveScene().name == "L#")
        {
            // Two tiers only: any count of 1 or below, negatives included, stores two stars, so
            // this level never stores one star.
            if (myLevelSpecifiDetailsScript.PlayerCounter >=2)
            {
                PlayerPrefs.SetString("L3Star", "***");
                LevelScore = 3;
            }else if(myLevelSpecifiDetailsScript.PlayerCounter <=1)
            {
                PlayerPrefs.SetString("L3Star", "**");
                LevelScore = 2;
            } 
        }else if (SceneManager.GetActiveScene().name == "L$")
        {
            // Thresholds one higher than "L1": 3 or more, exactly 2, then 1 or below. Example: a
            // counter of 2 stores "**" under "L4Star".
            if (myLevelSpecifiDetailsScript.PlayerCounter >= 3)
            {
                PlayerPrefs.SetString("L4Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter == 2)
            {
                PlayerPrefs.SetString("L4Star", "**");
                LevelScore = 2;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter <= 1)
            {
                PlayerPrefs.SetString("L4Star", "*");
                LevelScore = 1;
            }
        }else if (SceneManager.GetActiveScene().name == "L%")
        {
            // Tiers as in "L1", but the last test is "<= 0", so negative counters also store one
            // star.
            if (myLevelSpecifiDetailsScript.PlayerCounter >=2)
            {
                PlayerPrefs.SetString("L5Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter == 1)
            {
                PlayerPrefs.SetString("L5Star", "**");
                LevelScore = 2;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter <= 0)
            {
                PlayerPrefs.SetString("L5Star", "*");
                LevelScore = 1;
            }
        }else if (SceneManager.GetActiveScene().name == "L^")
        {
            // Two tiers: 1 or more stores "***", 0 or below stores "**".
            if(myLevelSpecifiDetailsScript.PlayerCounter >=1)
            {
                PlayerPrefs.SetString("L6Star", "***");
                LevelScore = 3;
            }else if(myLevelSpecifiDetailsScript.PlayerCounter <= 0)
            {
                PlayerPrefs.SetString("L6Star", "**");
                LevelScore = 2;
            }
        }else if (SceneManager.GetActiveScene().name == "L&")
        {
            // Same two tiers as "L^", under "L7Star".
            if(myLevelSpecifiDetailsScript.PlayerCounter >= 1)
            {
                PlayerPrefs.SetString("L7Star", "***");
                LevelScore = 3;
            }else if(myLevelSpecifiDetailsScript.PlayerCounter <= 0)
            {
                PlayerPrefs.SetString("L7Star", "**");
                LevelScore = 2;
            }
        }else if (SceneManager.GetActiveScene().name == "L8")
        {
            // Same tiers as "L%", under "L8Star".
            if (myLevelSpecifiDetailsScript.PlayerCounter >= 2)
            {
                PlayerPrefs.SetString("L8Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter == 1)
            {
                PlayerPrefs.SetString("L8Star", "**");
                LevelScore = 2;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter <= 0)
            {
                PlayerPrefs.SetString("L8Star", "*");
                LevelScore = 1;
            }
        }else if (SceneManager.GetActiveScene().name == "L(")
        {
            // Same thresholds as "L$", under "L9Star".
            if (myLevelSpecifiDetailsScript.PlayerCounter >= 3)
            {
                PlayerPrefs.SetString("L9Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter == 2)
            {
                PlayerPrefs.SetString("L9Star", "**");
                LevelScore = 2;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter <= 1)
            {
                PlayerPrefs.SetString("L9Star", "*");
                LevelScore = 1;
            }

        }else if (SceneManager.GetActiveScene().name == "L)")
        {
            // Two tiers as in "L^", under "L10Star".
            if(myLevelSpecifiDetailsScript.PlayerCounter >= 1)
            {
                PlayerPrefs.SetString("L10Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter <= 0)
            {
                PlayerPrefs.SetString("L10Star", "**");
                LevelScore = 2;
            }
        }else if (SceneManager.GetActiveScene().name == "L_-")
        {
            // 5 or more gives three stars, 3 or 4 gives two, 2 or below gives one; for example, 4
            // fails ">= 5", passes both halves of the next test and stores "**".
            if (myLevelSpecifiDetailsScript.PlayerCounter >= 5)
            {
                PlayerPrefs.SetString("L11Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter < 5 && myLevelSpecifiDetailsScript.PlayerCounter >= 3)
            {
                PlayerPrefs.SetString("L11Star", "**");
                LevelScore = 2;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter <= 2)
            {
                PlayerPrefs.SetString("L11Star", "*");
                LevelScore = 1;
            }
        }else if (SceneManager.GetActiveScene().name == "L+=")
        {
            // Saved under "L12Star", the key DefaultDB shows for level 12.
            if(myLevelSpecifiDetailsScript.PlayerCounter >= 2)
            {
                PlayerPrefs.SetString("L12Star", "***");
                LevelScore = 3;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter == 1)
            {
                PlayerPrefs.SetString("L12Star", "**");
                LevelScore = 2;
            }else if (myLevelSpecifiDetailsScript.PlayerCounter <= 0)
            {
                PlayerPrefs.SetString("L12Star", "*");
                LevelScore = 1;
            }
        }
    }
}
