/*
 * Sets the text of the first TextMesh on this object or its children.
 */
using UnityEngine;

public class PopTextComponent : MonoBehaviour {
	
	public void SetText(string text)
	{
		GetComponentInChildren<TextMesh>().text = text;
	}
}
