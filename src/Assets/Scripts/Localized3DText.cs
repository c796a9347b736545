/*
 * At start, fills the attached TextMesh with stringId's text in the system language.
 */
using UnityEngine;

public class Localized3DText : MonoBehaviour {
	
	public Strings.Id stringId;
	
	// Use this for initialization
	void Start () {
		GetComponent<TextMesh>().text = Strings.getLocalizedString(stringId , Application.systemLanguage);
	}
}
