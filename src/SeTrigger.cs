/*
 * Plays a named sound effect when any collider enters, and a one-time trigger then switches itself
 * off. A null name does nothing. Unlike the jingle trigger, it keeps no saved status.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class SeTrigger : MonoBehaviour {
	
	public string se;
	
	public bool isOneTime;
	
	public void OnTriggerEnter(Collider other)
	{
		if(se != null)
		{
			RENTELIO.SoundManager.Instance.PlaySE(se);			
			
			if(isOneTime)
			{
				gameObject.SetActive(false);
			}
			
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		Collider thisCollider = GetComponent<Collider> ();
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube (thisCollider.bounds.center,thisCollider.bounds.size);
	}
}
