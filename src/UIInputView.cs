using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIInputView : UIMoveAnimationView
{
    public Button confirmButton;
    public Text placeholder;
    public InputField inputField;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Clears the field and replaces earlier confirm listeners, so only this call's callback runs.
    /// On confirm the popup closes first and then cb receives the typed text. limit caps the number
    /// of characters.
    /// </summary>
    public void Setup(Callback<string> cb, string ph, int limit)
    {
        inputField.text = string.Empty;
        confirmButton.onClick.RemoveAllListeners();
        confirmButton.onClick.AddListener(delegate ()
        {
            Close();
			cb(inputField.text);
        });
        placeholder.text = ph;
        inputField.characterLimit = limit;
    }
}
