/*
 * A puzzle whose objects in objectList are visible exactly while the component is enabled: they
 * are shown on enable and hidden on disable. Awake hides them unless dontDisableOnStart is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI3DPuzzle : MonoBehaviour,IPausable
{

	public List<GameObject> objectList=new List<GameObject>();

	private bool isPaused=false;
	public bool dontDisableOnStart=false;

	void Awake()
	{
		if (!dontDisableOnStart)
		{
			objectList.ForEach(obj => obj.SetActive(false));
		}
	}

	void OnEnable()
	{
		objectList.ForEach(obj => obj.SetActive(true));
	}

	void OnDisable()
	{
		objectList.ForEach(obj => obj.SetActive(false));
	}

	public bool IsPaused
	{
		get{ return isPaused; }
	}

	public void OnPause()
	{
		isPaused=true;
	}

	public void OnResume()
	{
		isPaused=false;
	}
}

/// <summary>
/// Number lock puzzle that holds references to its body and to three dial objects.
/// </summary>
public class UI3DPuzzle_NumberLock:UI3DPuzzle
{
	public GameObject body;
	public GameObject left,middle,right;

	private Quaternion defaultRotation;
}
