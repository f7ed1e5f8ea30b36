using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu bar with the ruby balance and the ruby info menu.
/// </summary>
public class ContextMenu : MonoBehaviour {

	public static ContextMenu Instance;

	public GameObject rubyInfoMenu;
	public Text UIRubyBalance;
	public Text MenuRubyBalance;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}
}
