/*
 * Destroys the parent object, removing the whole pop text along with this component.
 */
using UnityEngine;

public class PopText : MonoBehaviour {
	
	public void KillText()
	{
		Destroy(transform.parent.gameObject);
	}
}
