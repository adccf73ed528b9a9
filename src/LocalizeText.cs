using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text m_TextID in the current language on this object's Text, again whenever the
/// language changes.
/// </summary>
public class LocalizeText : MonoBehaviour
{
    public string m_TextID;
    private string shownLanguage;

    void Update()
    {
        if (shownLanguage != LocalizeManager.Instance.m_CurrentLanguage)
            ChangeText();
    }

    public void ChangeText()
    {
        shownLanguage = LocalizeManager.Instance.m_CurrentLanguage;
        GetComponent<Text>().text = LocalizeManager.Instance.GetText(m_TextID);
    }
}
