/*
 * Picks cut-scene actors from a list by GameObject name and forwards animation triggers and move
 * start or stop to the pick; a name not in the list is logged and changes nothing. Every lookup
 * stores its match as currentActor, so SetCurrentActorAnimation acts on whichever actor was last
 * enabled, started or ended. Awake hides every actor not flagged visible in game and clears the
 * pick.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CutSceneActorManager :MonoBehaviour
{
	private CutSceneActor currentActor;
	public List<CutSceneActor> actors = new List<CutSceneActor>();
	
	public void Awake()
	{
		DisableAllActors();
	}
	
	public void SetCurrentActorAnimation(string triggerName)
	{
		// Ignored until an actor has been picked.
		if ( currentActor == null )
		{
			return;
		}
		
		currentActor.SetAnimation(triggerName);
	}
	
	public void EnableActor(string actorName)
	{
		try 
		{
			// When names repeat, the first actor in list order wins.
			currentActor = actors.First(a => a.gameObject.name == actorName);
		} 
		catch 
		{
				Debug.LogError("not found actor named " + actorName);
				return;
		}			
		
		currentActor.gameObject.SetActive(true);
	}
	
	public void DisableAllActors()
	{
		if ( actors != null )
		{
			// アクティブじゃなくした後に、currentで該当アクターを見れないから先に取っておいてからアクティブじゃなくする
			var actorsToHide = actors.Where(a => a.isVisibleWhenInGame == false).ToList();
			actorsToHide.ForEach( a => a.gameObject.SetActive( false ) );
		}
		currentActor = null;
	}
	
	public void StartActorAction(string actorName)
	{
		try 
		{
			currentActor = actors.First(a => a.gameObject.name == actorName);
		} 
		catch 
		{
				Debug.LogError("not found actor named " + actorName);
				return;
		}			
		
		currentActor.StartActorAction();
	}
	
	public void EndActorAction(string actorName)
	{
		try 
		{
			currentActor = actors.First(a => a.gameObject.name == actorName);
		} 
		catch 
		{
				Debug.LogError("not found actor named " + actorName);
				return;
		}			
		
		currentActor.EndActorAction();
	}
	
}
