/*
 * A TV kept kinematic with its particle renderer hidden until the first ball hit, which shows the
 * particles, gives tela the broken material and lets physics move the set.
 */
using UnityEngine;

public class TVSet : MonoBehaviour {
	
	private bool hitOnce = false;
	
	public GameObject tela;
	
	public GameObject fundo;
	
	public GameObject particleControl;
	
	public Material brokenTVMaterial;
	
	// Use this for initialization
	void Awake () {
		this.rigidbody.isKinematic = true;
		this.particleControl.renderer.enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	protected void OnCollisionEnter(Collision collision)
	{
		if("Ball".Equals(collision.gameObject.tag)) 
		{
			// hitOnce makes every later hit do nothing.
			if(hitOnce)
			{
				return;
			}
			this.particleControl.renderer.enabled = true;
			this.tela.renderer.material = brokenTVMaterial;
			this.rigidbody.isKinematic = false;
			this.hitOnce = true;
		}
	}
}
