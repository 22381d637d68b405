/*
 * Each frame, shows the icon only on the Home screen when the remote flag allows it, no dialog is
 * open and the tutorial frame is inactive, and hides it otherwise.
 */
using UnityEngine;

public class HomeAdIconController : MonoBehaviour
{
    public NendAdIcon icon;

    public GameObject dummy;

    public StateManager screens;

    // Update is called once per frame
    void Update()
    {
        if (screens.currentStateName == "Home" && Services.main.GetService<DebuClickerRemoteController>().showOptions
            && !DialogUtils.FindDialog() && !TutorialGuide.current.frame.activeInHierarchy)
        {
            ShowIcon();
        }
        else
        {
            HideIcon();
        }
    }

    private void ShowIcon()
    {
        // In the editor, only the dummy object is toggled and the icon itself is never called.
        if (Application.isEditor)
        {
            dummy.SetActive(true);
            return;
        }

        dummy.SetActive(false);
        icon.Show();
    }

    private void HideIcon()
    {
        if (Application.isEditor)
        {
            dummy.SetActive(false);
            return;
        }

        dummy.SetActive(false);
        icon.Hide();
    }
}
