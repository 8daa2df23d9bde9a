/*
 * Reusable message panel. ShowMessage fills the header and body text, shows the panel with one of
 * two button layouts, and stores a callback. Each button's click handler hides the panel and then
 * reports which button was pressed to that callback.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MessageBoxUI : MonoBehaviour
{
    [SerializeField] private GameObject disableEnableObject;

    [SerializeField] private TMP_Text headerText;
    [SerializeField] private TMP_Text bodyText;

    [SerializeField] private Button closeButton;
    [SerializeField] private Button yesButton;
    [SerializeField] private Button noButton;

    /// <summary>
    /// Replaced on every ShowMessage call, so only the latest caller hears the response; null is
    /// allowed and the handlers skip it.
    /// </summary>
    private MessageboxCallbackDelegate responder;

    public enum MessageBoxType
    {
        Close,
        YesNo,
    }

    public enum ButtonPressed
    {
        closeButton,
        yesButton,
        noButton,
    }

    public delegate void MessageboxCallbackDelegate(ButtonPressed response);

    public void CloseClicked()
    {
        // Hiding first lets the callback open a new message without that new panel being hidden
        // straight after.
        CloseDisplay();

        responder?.Invoke(ButtonPressed.closeButton);
    }

    public void YesClicked()
    {
        CloseDisplay();

        responder?.Invoke(ButtonPressed.yesButton);
    }

    public void NoClicked()
    {
        CloseDisplay();

        responder?.Invoke(ButtonPressed.noButton);
    }



    public void ShowMessage(string headerText, string bodyText, MessageBoxType boxType, MessageboxCallbackDelegate callback)
    {
        responder = callback;

        this.headerText.text = headerText;
        this.bodyText.text = bodyText;

        disableEnableObject.SetActive(true);

        // Close shows only the close button, and YesNo shows only yes and no, so each layout has
        // exactly its own buttons visible.
        closeButton.gameObject.SetActive(boxType == MessageBoxType.Close);

        yesButton.gameObject.SetActive(boxType == MessageBoxType.YesNo);
        noButton.gameObject.SetActive(boxType == MessageBoxType.YesNo);
    }

    private void CloseDisplay()
    {
        disableEnableObject.SetActive(false);
    }
}
