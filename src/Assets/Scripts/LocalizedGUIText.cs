/*
 * In Awake, caches the stringId text in the system language and a rect sized to it under style;
 * the getters only return these cached values.
 */
using UnityEngine;

public class LocalizedGUIText : MonoBehaviour {
	
	public Strings.Id stringId;
	
	public GUIStyle style;
	
	private GUIContent content;
	
	private Rect containerRect;
	
	// Use this for initialization
	void Awake () {
		content = new GUIContent(getText());		
		Vector2 stringSize = style.CalcSize(content);
		
		// Only the size is measured; the position stays at 0,0 for callers to offset.
		containerRect = new Rect(0,0,stringSize.x, stringSize.y);
		
	}
	
	string getText() {
		return Strings.getLocalizedString(stringId , Application.systemLanguage);
	}
	
	public GUIContent getContent() {
		return content;
	}
	
	public Rect getRectForContent() {
		return containerRect;
	}
	
}
