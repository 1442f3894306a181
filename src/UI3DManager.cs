/*
 * Keeps one shared set of 3D item models, puzzle objects and a player status model across scenes.
 * Items are looked up by item name, and only one is shown at a time, because each show call closes
 * the previous item first. Puzzles are shown by name and hidden together, and their child objects
 * follow the puzzle component's enabled state. Pause and resume are forwarded to every item.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class UI3DManager : SingletonMonoBehaviour<UI3DManager>,IPausable
{
    
	public GameObject playerStatusObject;
	private Animator playerStatusAnimator;
	public List<UI3DItem> ui3DItemList = new List<UI3DItem>();
	
	UI3DItem currentShowingUI3DObject;

	public List<UI3DPuzzle> ui3DPuzzleList=new List<UI3DPuzzle>();
	
	bool isPaused=false;

	void Awake()
	{
		CheckInstance();
		DontDestroyOnLoad(gameObject);

		// Everything starts hidden. Disabling each puzzle component also hides its objects through
		// UI3DPuzzle.OnDisable.
		ui3DItemList.ForEach(item => item.gameObject.SetActive(false));
		ui3DPuzzleList.ForEach(puzzle=>puzzle.enabled=false);

		playerStatusAnimator=playerStatusObject.GetComponent<Animator>();
		EnablePlayerStatusModel=false;
	}

	public bool IsPaused
	{
		get{ return isPaused; }
	}

	public void ShowItemInGameMode(MultiLang.ItemName itenName)
	{
		CloseItem();

		// The name must match an item in ui3DItemList. Otherwise Find returns null and the next
		// call throws.
		currentShowingUI3DObject=ui3DItemList.Find(item=>item.itemName==itenName);
		currentShowingUI3DObject.ShowWithExpandAnimation();
	}

	public void ShowItemMenuMode(MultiLang.ItemName itenName)
	{
		CloseItem();

		currentShowingUI3DObject=ui3DItemList.Find(item=>item.itemName==itenName);
		if (currentShowingUI3DObject == null)
			Debug.LogError("no 3d object "+itenName.ToString());

		currentShowingUI3DObject.ShowAtMenuPosition();
	}

	public void ShowPuzzleObject(string name)
	{
		// First throws if no puzzle GameObject has this name. The GameObject is activated before
		// the component is enabled, so UI3DPuzzle.OnEnable shows its objects.
		ui3DPuzzleList.First(puzzle=>puzzle.name==name).gameObject.SetActive(true);
		ui3DPuzzleList.First(puzzle => puzzle.name == name).enabled = true;
	}

	public void CloseItem()
	{
		if (currentShowingUI3DObject != null)
		{
			currentShowingUI3DObject.Close();
		}
	}

	public bool EnablePlayerStatusModel
	{
		set{playerStatusObject.SetActive(value);}
	}

	public void OnPause()
	{
		isPaused=true;
        ui3DItemList.ForEach(item=>item.OnPause());
	}

	public void OnResume()
	{
		isPaused=false;
		ui3DItemList.ForEach(item=>item.OnResume());
	}

	public void SetPlayerModelLife(int lifePoint)
	{
		// Passes the value to the TiredLevel parameter of the player status model's animator.
		playerStatusAnimator.SetInteger("TiredLevel",lifePoint);
	}

	public GameObject GetUI3DPuzzleFromName(string puzzleName,string name)
	{
		UI3DPuzzle puzzle=ui3DPuzzleList.Find(pz=>pz.name==puzzleName);
		// Both arguments are GameObject names: the puzzle's own name and the name of one object in
		// its objectList.
		GameObject puzzleObject=puzzle.objectList.Find(ob => ob.name == name);
		if (puzzleObject == null)
			Debug.LogError("not found "+name);
		return puzzleObject;
	}

	public void DisableAllPuzzleObject()
	{
		// Components are disabled first, which hides each puzzle's objects, and then the puzzle
		// GameObjects are deactivated.
		ui3DPuzzleList.ForEach(p => p.enabled = false);
		ui3DPuzzleList.ForEach(puzzle=>puzzle.gameObject.SetActive(false));
	}

    

}
