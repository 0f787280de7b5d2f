using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnClickStartGame()
    {
        // Loads by build index, so the game scene must be second in the build list.
        SceneManager.LoadScene(1);
    }
}
