/*
 * Shows a message panel with the given text by activating this object, and hides it again on
 * close.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomAlert : MonoBehaviour
{
    public Text m_LabelMessage;
    
	// Use this for initialization
	void Start () {
		
	}

    public void ShowMessageBox(string message)
    {
        m_LabelMessage.text = message;
        gameObject.SetActive(true);
    }

    public void CloseMessageBox()
    {
        gameObject.SetActive(false);
    }
}
