using UnityEngine;


/// <summary>
/// Simple script for scenes like "Launcher" (to load first) that will quit the application, when the buttons "back" or "escape" are pressed.
/// </summary>
public class QuitOnEscapeOrBack : MonoBehaviour
{
    private void Update()
    {
        // Unity reports the Android back button as KeyCode.Escape, so this one check covers both.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
