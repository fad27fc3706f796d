/*
 * Fills twelve level labels once at start from PlayerPrefs strings whose keys match the field
 * names, and can erase every saved preference.
 */
using UnityEngine;
using UnityEngine.UI;



public class DefaultDB : MonoBehaviour
{

    public Text L1Star;
    public Text L2Star;
    public Text L3Star;
    public Text L4Star;
    public Text L5Star;
    public Text L6Star;
    public Text L7Star;
    public Text L8Star;
    public Text L9Star;
    public Text L10Star;
    public Text L11Star;
    public Text L12Star;


    // Start is called before the first frame update
    void Start()
    {



        // A key that was never saved gives the default passed here instead of failing.
        L1Star.text = PlayerPrefs.GetString("L1Star", string.Empty);
        L2Star.text = PlayerPrefs.GetString("L2Star", string.Empty);
        L3Star.text = PlayerPrefs.GetString("L3Star", string.Empty);
        L4Star.text = PlayerPrefs.GetString("L4Star", string.Empty);
        L5Star.text = PlayerPrefs.GetString("L5Star", string.Empty);
        L6Star.text = PlayerPrefs.GetString("L6Star", string.Empty);
        L7Star.text = PlayerPrefs.GetString("L7Star", string.Empty);
        L8Star.text = PlayerPrefs.GetString("L8Star", string.Empty);
        L9Star.text = PlayerPrefs.GetString("L9Star", string.Empty);
        L10Star.text = PlayerPrefs.GetString("L10Star", string.Empty);
        L11Star.text = PlayerPrefs.GetString("L11Star", string.Empty);
        L12Star.text = PlayerPrefs.GetString("L12Star", string.Empty);

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ClearAllDb()
    {
        // Removes every PlayerPrefs key, including levelReached. Afterwards LevelSelector unlocks
        // only its first button, and these labels fall back to their defaults.
        PlayerPrefs.DeleteAll();

    }





}
