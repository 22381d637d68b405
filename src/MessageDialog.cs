using UnityEngine;

public class MessageDialog : MonoBehaviour
{
    /// <summary>
    /// メッセージ
    /// </summary>
    public UILabel _message;

    /// <summary>
    /// メッセージ
    /// </summary>
    public string message
    {
        get
        {
            return _message.text;
        }
        set
        {
            _message.text = value;
        }
    }

    /// <summary>
    /// OKボタンが押下されました。
    /// </summary>
    public void OnOKClick()
    {
        // Both buttons only close; there is no result for the caller.
        DialogUtils.CloseDialog();
    }

    /// <summary>
    /// Xボタンが押下されました。
    /// </summary>
    public void OnCloseClick()
    {
        DialogUtils.CloseDialog();
    }
}
