// Stand-in for the native windows the plugins open over the game (the review request window,
// LiveAid's popup): the window is drawn as IMGUI text, so the player sees and answers it through
// the host (look, gui N).
using System;
using UnityEngine;

public class NativeWindow : MonoBehaviour
{
    string[] _lines;
    string[] _buttons;
    Action<int> _answer;

    public static void Open(string[] lines, string[] buttons, Action<int> answer)
    {
        var window = new GameObject("NativeWindow").AddComponent<NativeWindow>();
        window._lines = lines;
        window._buttons = buttons;
        window._answer = answer;
    }

    void OnGUI()
    {
        foreach (var line in _lines)
            GUILayout.Label(line);
        for (var i = 0; i < _buttons.Length; i++) {
            if (GUILayout.Button(_buttons[i])) {
                Destroy(gameObject);
                _answer(i);
            }
        }
    }
}
