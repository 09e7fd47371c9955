/*
 * Hides the alert panel when its close button handler is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertBoxController : MonoBehaviour
{
    public Text m_LabelAlert;
	// Use this for initialization
	void Start ()
	{
	
	}

    public void Close_Click()
    {
        gameObject.SetActive(false);
    }
}
