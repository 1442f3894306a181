/*
 * Plays a named jingle through the sound manager when any collider enters, and can switch itself
 * off afterwards. Its saved status is simply whether the object is active (1) or not (0), so a
 * spent one-time jingle stays spent after a restore.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class JingleTrigger : MonoBehaviour, IStatusChangeable {
	public string jingleName;
	
	public bool isOneTime;
	
	public void OnTriggerEnter(Collider other)
	{
		// Only a null name skips both the jingle and the one-time switch-off.
		if(jingleName != null)
		{
			RENTELIO.SoundManager.Instance.PlayJingle(jingleName);
			
			if(isOneTime)
			{
				gameObject.SetActive(false);
			}
			
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		BoxCollider thisCollider = GetComponent<BoxCollider> ();
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube (thisCollider.bounds.center,thisCollider.bounds.size);
	}
	
	#region IStatusChangeable implementation
	public string UniqueName ()
	{
		return this.gameObject.name;
	}
	
	public int CurrentStatusIndexNo ()
	{
		return (this.gameObject.activeSelf) ? 1 : 0 ;

	}
	
	public void OnChangeStatus (int statusNo)
	{
		bool isPlay = (statusNo == 1)? true: false;
		this.gameObject.SetActive(isPlay);
	}
	#endregion
}
