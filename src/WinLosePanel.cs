/*
 * Switches the win/lose panel between an image for English and localized text for every other
 * language, following LocalizeManager's current language. Start sets the visibility once, and
 * Update repeats it every frame, so a language change shows without reopening the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinLosePanel : MonoBehaviour 
{	
	public GameObject image;
	public GameObject text;
	public GameObject textShadow;
	
	// Use this for initialization
	void Start () 
	{
		if( LocalizeManager.Instance.m_CurrentLanguage == "EN" )	
		{
			image.SetActive(true);
			text.SetActive(false);
			textShadow.SetActive(false);
			
		}
		else
		{
			image.SetActive(false);
			text.SetActive(true);
			textShadow.SetActive(true);
		}
	}
	
	void Update()
	{
		if( LocalizeManager.Instance.m_CurrentLanguage == "EN" )	
		{
			image.SetActive(true);
			text.SetActive(false);
			textShadow.SetActive(false);
			
		}
		else
		{
			image.SetActive(false);
			text.SetActive(true);
			textShadow.SetActive(true);
		}
		
		// The text is bold except for these language codes, and the shadow is always normal.
		if( LocalizeManager.Instance.m_CurrentLanguage == "CNS" || 
			LocalizeManager.Instance.m_CurrentLanguage == "CNT" || 
			LocalizeManager.Instance.m_CurrentLanguage == "JP" || 
			LocalizeManager.Instance.m_CurrentLanguage == "KR"||
			LocalizeManager.Instance.m_CurrentLanguage =="VN")
		{
			text.GetComponent<Text>().fontStyle = FontStyle.Normal;	
			textShadow.GetComponent<Text>().fontStyle = FontStyle.Normal;	
		}
		else
		{
			text.GetComponent<Text>().fontStyle = FontStyle.Bold;	
			textShadow.GetComponent<Text>().fontStyle = FontStyle.Normal;	
		}
	}
}
