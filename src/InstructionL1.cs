using UnityEngine;

public class InstructionL1 : MonoBehaviour
{

    public GameObject inst_Pannel;

    // Start is called before the first frame update
    void Start()
    {
        
        // The level stays frozen until the player dismisses the instructions.
        Time.timeScale = 0f;

        inst_Pannel.SetActive(true);
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LetsBeginPress() {
inst_Pannel.SetActive(false);

        Time.timeScale = 1f;
    }
}
