using UnityEngine;

public class DebuClickerGUIWindowToggle : MonoBehaviour
{
    public GUIControls.Window window;

    void OnClick()
    {
        // Brings the window back after its close button hid it, or hides it.
        window.visible = !window.visible;
    }
}
