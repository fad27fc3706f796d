/*
 * Unlocks level buttons up to the saved progress and loads a level scene when its button is
 * pressed. Start reads levelReached, which Killenemy and LevelSpecifiDetails raise. Each handler
 * sets LevelToLoad to a fixed scene name and loads it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour
{

    public Button[] levelButton;

    public Animator anim;

    public int levelReached;

    string LevelToLoad = "L1";


    // Start is called before the first frame update
    void Start()
    {

        // Defaults to 1 when nothing is saved, so only the first button can be used on a fresh
        // start.
        levelReached = PlayerPrefs.GetInt("levelReached", 1);

        for (int i = 0; i < levelButton.Length; i++)
        {

            // Button i stands for level i + 1. With levelReached 3, indices 0 to 2 stay as they
            // are and 3 onward are disabled. Nothing here turns a button back on.
            if (i + 1 > levelReached)
                levelButton[i].interactable = false;
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void One0001Pressed()
    {
        LevelToLoad = "L1";

        // Loading by name needs the scene to be listed in the build settings. Every handler below
        // uses the same pattern.
        SceneManager.LoadScene(LevelToLoad);
    }



    public void Two0010Pressed()
    {
        LevelToLoad = "L@";

        SceneManager.LoadScene(LevelToLoad);
    }



    public void Three0011Pressed()
    {
        LevelToLoad = "L#";

        SceneManager.LoadScene(LevelToLoad);
    }

    public void Four0100Pressed()
    {
        LevelToLoad = "L$";

        SceneManager.LoadScene(LevelToLoad);
    }

    public void Five0101Pressed()
    {
        LevelToLoad = "L%";

        SceneManager.LoadScene(LevelToLoad);
    }
    public void Six0110Pressed()
    {
        LevelToLoad = "L^";

        SceneManager.LoadScene(LevelToLoad);
    }

    public void Seven0111Pressed()
    {
        LevelToLoad = "L&";

        SceneManager.LoadScene(LevelToLoad);
    }

    public void Eight1000Pressed()
    {
        LevelToLoad = "L8";

        SceneManager.LoadScene(LevelToLoad);
    }

    public void Nine1001Pressed()
    {
        LevelToLoad = "L(";

        SceneManager.LoadScene(LevelToLoad);
    }
    public void Ten1010Pressed()
    {
        LevelToLoad = "L)";

        SceneManager.LoadScene(LevelToLoad);
    }
    public void Eleven1001Pressed()
    {
        LevelToLoad = "L_-";

        SceneManager.LoadScene(LevelToLoad);
    }
    public void Twelve1100Pressed()
    {
        LevelToLoad = "L+=";

        SceneManager.LoadScene(LevelToLoad);
    }

}
