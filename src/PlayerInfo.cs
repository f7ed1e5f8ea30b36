/*
 * Holds the Image that shows a character's picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour {

	public Image characterImage;
}
