/*
 * Opens and closes the main menu's play, credits and exit panels, and quits the application. While
 * one of these panels is open, the Play, Exit and Credits buttons are disabled, and each close
 * handler enables all three again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


public class MainMenu : MonoBehaviour
{

    public GameObject PlayPanel;
    public GameObject SettingsPanel;
    public GameObject ExitPanel;
    public GameObject CreditsPanel;

    public Button PlayBut;
    public Button ExitBut;
    public Button CreditBut;


    public AudioMixer myaudiomixer;

    // Start is called before the first frame update
    void Start()
    {

        // SettingsPanel is not changed here, so it starts in whatever state the scene saved.
        PlayPanel.SetActive(false);
        ExitPanel.SetActive(false);
        CreditsPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayPress()
    {
        PlayPanel.SetActive(true);
        // A disabled Button stays visible behind the panel but stops reacting to clicks.
        ExitBut.enabled = false;
        PlayBut.enabled = false;
        CreditBut.enabled = false;

    }
    public void ClosePlayPanel_ButPress()
    {

        PlayPanel.SetActive(false);
        ExitBut.enabled = true;
        PlayBut.enabled = true;
        CreditBut.enabled = true;
    }

  

    public void CreditsPress()
    {
        CreditsPanel.SetActive(true);
        PlayBut.enabled = false;
        ExitBut.enabled = false;
        CreditBut.enabled = false;

    }
    public void CloseCreditPanel_ButPress()
    {

        CreditsPanel.SetActive(false);
        ExitBut.enabled = true;
        PlayBut.enabled = true;
        CreditBut.enabled = true;
    }

    public void ExitPress()
    {
        ExitPanel.SetActive(true);

        PlayBut.enabled = false;
        ExitBut.enabled = false;
        CreditBut.enabled = false;

    }
    public void ResumePlay_ExitPanel_Press()
    {

        ExitPanel.SetActive(false);
        PlayBut.enabled = true;
        ExitBut.enabled = true;
        CreditBut.enabled = true;

    }


    public void Exit_ExitPanel_Press()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();

    }
  
  
  

}
