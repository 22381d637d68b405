// Stand-in for Nend's ad views (NendAdIcon, NendAdBanner). No ad network: they log what they are
// asked; the icon, which its controller shows or hides every frame, logs only a change.
using UnityEngine;

public class NendAdIcon : MonoBehaviour
{
    public bool visible { get; private set; }

    public void Show()
    {
        if (!visible)
            Debug.Log("Nend: icon shown");
        visible = true;
    }

    public void Hide()
    {
        if (visible)
            Debug.Log("Nend: icon hidden");
        visible = false;
    }
}

public class NendAdBanner : MonoBehaviour
{
    public void Load()
    {
        Debug.Log("Nend: banner Load");
    }

    public void Show()
    {
        Debug.Log("Nend: banner Show");
    }

    public void Hide()
    {
        Debug.Log("Nend: banner Hide");
    }
}
