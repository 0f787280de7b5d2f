/*
 * Keeps the running score and writes score and health values into two TextMeshPro labels. It also
 * quits the application when Escape is pressed. PlayerController calls UpdateHealth every frame
 * and UpdateScore on pickups.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{ 

    [SerializeField]
    private TextMeshProUGUI scoreText;
    [SerializeField]
    private TextMeshProUGUI healthText;

    private int _score;
    private bool gameOver;

    private PlayerController playerController;

    // Update is called once per frame
    void Update()
    {
        HandleInput();
    }

    void HandleInput()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            QuitGame();
        }
    }

    public void UpdateHealth(int health)
    {
        healthText.text = "Health: " + health.ToString();
    }

    public void UpdateScore(int score)
    {
        // The argument is an increment, so three 10-point pickups show 10, 20, then 30.
        _score += score;
        scoreText.text = "Score: " + _score.ToString();
        
    }

    public void GameOver()
    {
        gameOver = true;
    }
    void QuitGame()
    {
        Application.Quit();
    }
}
