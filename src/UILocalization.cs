/*
 * Sets this object's Text to the localized value keyed by the GameObject's name, or to empty text
 * if the key is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalization : MonoBehaviour 
{
	void Start ()
	{
		if(Localize.Instance != null)
		{
			GetComponent<Text>().text = Localize.Instance.GetTextValue(name);
		}
	}

	void OnEnable ()
	{
		if(Localize.Instance != null)
		{
			GetComponent<Text>().text = Localize.Instance.GetTextValue(name);
		}
	}
}
