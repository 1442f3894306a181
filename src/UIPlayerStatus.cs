/*
 * Colours a health sprite by life: below 30 is red, 30 to 59 is yellow and 60 to 100 is green, so
 * for example a life of 45 gives yellow.
 */
using UnityEngine;

/// <summary>
/// プレイヤーのステータスを表示
/// </summary>

[RequireComponent(typeof(UISprite))]
public class UIPlayerStatus : MonoBehaviour {

	private UISprite uiSprite;

	public Color greenColor = Color.white;
	public Color yellowColor = Color.white;
	public Color redColor = Color.white;

	public bool SpriteEnabled
	{
		get
		{
			return uiSprite.enabled;
		}
		set
		{
			uiSprite.enabled = value;
		}
	}

	void Awake()
	{
		uiSprite = GetComponent<UISprite>();
	}

	/// <summary>
	/// プレイヤのライフをセット
	/// </summary>
	/// <param name="life">Life.</param>
	public void SetPlayerLife(int life)
	{
		uiSprite.enabled = true;
		// Above 100 no branch matches, so the sprite is shown but keeps its previous colour.
		if(life < 30)
		{
			uiSprite.color = redColor;
		}
		else if(life < 60)
		{
			uiSprite.color = yellowColor;
		}
		else if(life <= 100)
		{
			uiSprite.color = greenColor;
		}
	}
}
