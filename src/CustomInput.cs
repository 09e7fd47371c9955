/*
 * Shows a text prompt prefilled with the value saved under a PlayerPrefs key. On OK it saves the
 * edited text back under that key, then sends m_MethodName to m_CallBack, which can read the text
 * through GetInputValue. The panel is hidden whether OK or cancel was chosen.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CustomInput : MonoBehaviour
{
    public InputField m_InputValue;
    public Text m_LabelMessage;
    public GameObject m_PanelMessage;
    public GameObject m_CallBack;
    public string m_MethodName;

    /// <summary>
    /// Key remembered from ShowInputBox so CloseMessageBox saves to the same entry.
    /// </summary>
    private string m_ParamName = string.Empty;

    // Use this for initialization
    void Start()
    {
	
    }

    public void ShowInputBox(string message, string paramName)
    {
        m_LabelMessage.text = message;
        m_InputValue.text = PlayerPrefs.GetString(paramName, string.Empty);
        m_ParamName = paramName;
        m_InputValue.gameObject.SetActive(true);
        m_PanelMessage.SetActive(true);
    }

    public string GetInputValue()
    {
		return m_InputValue.text;
    }

    public void CloseMessageBox(bool isOk)
    {
        if (isOk)
        {
            PlayerPrefs.SetString(m_ParamName, m_InputValue.text);
            m_CallBack.SendMessage(m_MethodName);
        }
        m_PanelMessage.SetActive(false);
    }
}
