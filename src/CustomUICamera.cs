/*
 * An NGUI UICamera kept to a single instance. The first copy to wake becomes the instance and
 * later copies destroy themselves. Instance searches the scene whenever the field is null.
 */
using UnityEngine;

public class CustomUICamera : UICamera {
    protected static CustomUICamera instance = null;

	public void Awake(){
		CheckInstance ();
	}

	public void Start(){

	}

	public static CustomUICamera Instance
	{
		get
		{
			// インスタンスが存在しない場合はシーン内で検索
			// (スクリプトの途中でAddComponentされた場合や、
			// 直前までnullを代入していた場合などを想定)
			if (instance == null)
			{
				instance = (CustomUICamera)FindObjectOfType(typeof(CustomUICamera));

				// それでもなければ警告を表示
				if (instance == null)
				{
					UnityEngine.Debug.LogWarning(typeof(CustomUICamera) + "is nothing");
				}
			}

			return instance;
		}
	}

	private bool CheckInstance()
	{
		if (instance == null)
		{
			instance = this;
			return true;
		}
		else if(instance == this)
		{
			return true;
		}

		// Destroys only this component and leaves its GameObject in place.
		Destroy(this);

		return false;
	}
}
