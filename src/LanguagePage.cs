/*
 * Shows the language buttons and marks the current one. Each button's GameObject name is its
 * language key: ChangeLanguage passes it to Localize, refreshes the title and score text, and then
 * gives only the chosen button the selected sprite. ExecuteInEditMode makes Start run in the
 * editor too.
 */
using UnityEngine;
using System;
using Soomla.Store;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LanguagePage : MonoBehaviour {

	public GameObject parent;
	public Text languageTitle;

	public Sprite selectedLanguageButtonSprite;
	public Sprite deselectedLanguageButtonSprite;

	public GameObject[] buttons;
	
	
	void Start () {
		// Compares Localize.currentLanguage with button names, so each button must be named
		// exactly as its language key.
		SelectAndDeselect (Localize.currentLanguage);
	}

	public void ChangeLanguage (GameObject g) {
		Localize.Instance.ChangeLanguage (g.name);

		languageTitle.text = Localize.Instance.GetTextValue ("language");
		FBActionHandler.Instance.UpdateScoreLocalization ();

		SelectAndDeselect (g);
	}

	private void SelectAndDeselect (GameObject selectedButton) {
		for (int i=0; i<buttons.Length; i++) {
			GameObject obj = buttons [i];
			if (selectedButton == obj) {
				// Each button needs children named BG and Text; Transform.Find returns null
				// otherwise, and this line throws.
				Image img = obj.transform.Find ("BG").gameObject.GetComponent<Image> ();
				img.sprite = selectedLanguageButtonSprite;

				Text txt = obj.transform.Find ("Text").gameObject.GetComponent<Text> ();
				txt.color = Color.white;
			} else {
				Image img = obj.transform.Find ("BG").gameObject.GetComponent<Image> ();
				img.sprite = deselectedLanguageButtonSprite;

				Text txt = obj.transform.Find ("Text").gameObject.GetComponent<Text> ();
				txt.color = Color.white;
			}
		}
	}

	private void SelectAndDeselect (String selectedButtonName) {
		for (int i=0; i<buttons.Length; i++) {
			GameObject obj = buttons [i];
			if (selectedButtonName.Equals(obj.name)) {
				Image img = obj.transform.Find ("BG").gameObject.GetComponent<Image> ();
				img.sprite = selectedLanguageButtonSprite;
				
				Text txt = obj.transform.Find ("Text").gameObject.GetComponent<Text> ();
				txt.color = Color.white;
			} else {
				Image img = obj.transform.Find ("BG").gameObject.GetComponent<Image> ();
				img.sprite = deselectedLanguageButtonSprite;
				
				Text txt = obj.transform.Find ("Text").gameObject.GetComponent<Text> ();
				txt.color = Color.white;
			}
		}
	}
}
