using UnityEngine;
using UnityEngine.UI; // Required for UI elements like Button

/// <summary>
/// Shows the start menu when the scene loads and only hides it when the start button is clicked.
/// </summary>
public class StartGameMenu : MonoBehaviour
{
    public GameObject startMenu; // Reference to the start menu GameObject
    public Button startButton;   // Reference to the start button

    // Start is called before the first frame update
    void Start()
    {
        startMenu.SetActive(true); // Ensure the start menu is active at the start
        startButton.onClick.AddListener(StartGame); // Add listener to the start button
    }

    // Method to start the game
    void StartGame()
    {
        startMenu.SetActive(false); // Deactivate the start menu
    }
}
