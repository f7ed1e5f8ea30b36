using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The characters, each named after its store item, and the ruby balance of the purchase screen.
/// </summary>
public class PurchaseManager : MonoBehaviour {

	public static PurchaseManager Insatnce;

	public GameObject[] characters;
	public Text rubyBalance;

	void Awake () {
		if (Insatnce == null) {
			Insatnce = this;
		}
	}

	void Start () {
		UpdateBalance ();
	}

	public void UpdateBalance () {
		rubyBalance.text = IStore.GetBalance ("vc").ToString ();
	}

	public bool IsCharactersAvailable () {
		return LockedCharacters ().Count > 0;
	}

	/// <summary>
	/// Gives a random locked character for 100 rubies; null without the rubies or a locked character.
	/// </summary>
	public GameObject UnlockRandomCharacter () {
		List<GameObject> locked = LockedCharacters ();
		if (locked.Count == 0 || IStore.GetBalance ("vc") < 100) {
			return null;
		}
		GameObject character = locked [Random.Range (0, locked.Count)];
		IStore.Take ("vc", 100);
		IStore.Give (character.name, 1);
		return character;
	}

	private List<GameObject> LockedCharacters () {
		return new List<GameObject> (characters).FindAll (c => !IStore.IsPurchased (c.name));
	}
}
