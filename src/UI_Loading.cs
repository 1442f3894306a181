/*
 * Loading screen that refreshes its language on Show and, at Start, leaves only the loading disc
 * object active, with the tower and its light switched off.
 */
using UnityEngine;

using MultiLang;


public class UI_Loading : UIBase<UI_Loading>{

    public GameObject loadingDisc;

    public GameObject loadingTowerLight;

    public GameObject loadingTower;

    public override void Show()
    {
        base.Show();

        this.SetLanguage();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Start()
    {
        base.Start();


        this.loadingDisc.SetActive(true);
        this.loadingTower.SetActive(false);
        this.loadingTowerLight.SetActive(false);
    }

}
