using UnityEngine;
using UnityEngine.UI;

public class TPMGenericButton : MonoBehaviour 
{
    // Inspector Set
    public string m_strDisplayText;

    public Text m_Text;
    public Text m_TextShadow;


    // Use this for initialization
    void Start () 
    {
        // Inspector text applies only while the label still shows the "Button Text" placeholder,
        // so text already set elsewhere is kept.
        if(m_strDisplayText != "" && m_Text.text == "Button Text")
        {
            m_Text.text = m_strDisplayText;
            m_TextShadow.text = m_strDisplayText;
        }	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
