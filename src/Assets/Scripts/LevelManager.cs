/*
 * Asks for confirmation before restarting the level. The restart key builds a dialog entirely in
 * code: a screen-overlay canvas with a dark panel, a question, and Yes and No buttons.
 * isConfirming stops further key presses from stacking dialogs. No destroys the dialog and clears
 * the flag. Yes reloads the active scene and resets the static kill total.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelManager : MonoBehaviour
{
    public KeyCode restartKey = KeyCode.R;

    private bool isConfirming = false;

    void Update()
    {
        // The flag is set before the dialog is built, so holding or repeating the key opens only
        // one dialog.
        if (Input.GetKeyDown(restartKey) && !isConfirming)
        {
            isConfirming = true;
            ConfirmRestart();
        }
    }

    /// <summary>
    /// Buttons receive clicks only through an EventSystem with an input module, so one is created
    /// if the scene has none.
    /// </summary>
    void ConfirmRestart()
    {
        // Add an EventSystem if it doesn't exist
        if (FindObjectOfType<EventSystem>() == null)
        {
            GameObject eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();
        }

        GameObject confirmationDialog = new GameObject("ConfirmationDialog");
        Canvas canvas = confirmationDialog.AddComponent<Canvas>();
        // A screen-space overlay canvas draws on top of everything and needs no camera.
        canvas.renderMode = RenderMode.ScreenSpaceOverlay; // Draw the dialog over the screen
        confirmationDialog.AddComponent<CanvasScaler>();
        // The GraphicRaycaster lets the buttons on this canvas be hit by pointer clicks.
        confirmationDialog.AddComponent<GraphicRaycaster>();

        GameObject panel = new GameObject("Panel");
        panel.transform.SetParent(confirmationDialog.transform);
        RectTransform panelRectTransform = panel.AddComponent<RectTransform>();
        panelRectTransform.sizeDelta = new Vector2(300, 150); // Adjusted size
        // A new RectTransform is anchored at its parent's centre by default, so zero places the
        // panel mid-screen.
        panelRectTransform.anchoredPosition = Vector2.zero; // Panel in the center
        panel.AddComponent<CanvasRenderer>();
        Image panelImage = panel.AddComponent<Image>();
        panelImage.color = new Color(0, 0, 0, 0.8f); // Dark background for better visibility


        // Adds text for asking
        GameObject textGO = new GameObject("Text");
        textGO.transform.SetParent(panel.transform);
        RectTransform textRectTransform = textGO.AddComponent<RectTransform>();
        textRectTransform.sizeDelta = new Vector2(280, 100);
        // Layout in the 300x150 panel: text centred 20 above the middle, buttons 40 below. The
        // 120-wide buttons at x -70 and 70 span -130..-10 and 10..130, leaving a 20-unit gap.
        textRectTransform.anchoredPosition = new Vector2(0, 20); // Text slightly above buttons
        Text textComponent = textGO.AddComponent<Text>();
        textComponent.text = "Are you sure you want to restart the level?";
        textComponent.alignment = TextAnchor.MiddleCenter;
        textComponent.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
        textComponent.fontSize = 20;


        // Adds Yes button
        GameObject yesButtonGO = new GameObject("ConfirmButton");
        yesButtonGO.transform.SetParent(panel.transform);
        RectTransform yesButtonRectTransform = yesButtonGO.AddComponent<RectTransform>();
        yesButtonRectTransform.sizeDelta = new Vector2(120, 50);
        yesButtonRectTransform.anchoredPosition = new Vector2(-70, -40); // Positioned on the left
        yesButtonRectTransform.localScale = Vector3.one;
        yesButtonGO.AddComponent<CanvasRenderer>();
        Image yesButtonImage = yesButtonGO.AddComponent<Image>();
        yesButtonImage.color = Color.green; // Changed to green for better visualization
        Button yesButton = yesButtonGO.AddComponent<Button>();
        // The dialog is destroyed right after the scene load is requested; isConfirming is left as
        // is on this path.
        yesButton.onClick.AddListener(() =>
        {
            RestartLevel();
            Destroy(confirmationDialog);
        });

        CreateButtonText(yesButtonGO.transform, "Yes");

        // Adds No button
        GameObject noButtonGO = new GameObject("CancelButton");
        noButtonGO.transform.SetParent(panel.transform);
        RectTransform noButtonRectTransform = noButtonGO.AddComponent<RectTransform>();
        noButtonRectTransform.sizeDelta = new Vector2(120, 50);
        noButtonRectTransform.anchoredPosition = new Vector2(70, -40); // Positioned on the right
        noButtonRectTransform.localScale = Vector3.one;
        noButtonGO.AddComponent<CanvasRenderer>();
        Image noButtonImage = noButtonGO.AddComponent<Image>();
        noButtonImage.color = Color.red; // Kept as red for clear contrast
        Button noButton = noButtonGO.AddComponent<Button>();
        noButton.onClick.AddListener(() =>
        {
            // Clearing the flag allows the restart key to open a new dialog.
            Destroy(confirmationDialog);
            isConfirming = false;
        });

        // A local function, so it can be called above its declaration in this method.
        Text CreateButtonText(Transform parent, string buttonText)
        {
            GameObject textGo = new GameObject("Text");
            textGo.transform.SetParent(parent);
            RectTransform textRt = textGo.AddComponent<RectTransform>();
            textRt.sizeDelta = new Vector2(100, 30);
            textRt.anchoredPosition = Vector2.zero; // Center within the button
            textRt.localScale = Vector3.one;
            Text buttonTextComponent = textGo.AddComponent<Text>();
            buttonTextComponent.text = buttonText;
            buttonTextComponent.alignment = TextAnchor.MiddleCenter;
            buttonTextComponent.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
            buttonTextComponent.fontSize = 18;
            buttonTextComponent.color = Color.white;
            return buttonTextComponent;
        }

        CreateButtonText(noButtonGO.transform, "No");
    }

    void RestartLevel()
    {
        // Reloads the current scene
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // LoadScene finishes its load later in the frame, so this reset still runs. The static
        // kill total survives scene loads, so it must be reset by hand.
        EnemySpawner.totalKills = 0; // Resets total kills to 0
    }
}
