using UnityEngine;

public class DebuClickerGUIWindowToggle : MonoBehaviour
{
    public GUIControls.Window window;
}
