/*
 * Volume row. Right and left change the master volume by one integer step. The label updates only
 * when SoundManager reports success; otherwise the cancel sound plays.
 */
using MultiLang;

namespace MenuSystem
{
    class VolumeSystemMenu : SystemMenuElement, ISystemMenuElement
    {
        public VolumeSystemMenu()
        {
        }

        public override void Right()
        {
            // A false result leaves the label unchanged.
            bool isSucceed = RENTELIO.SoundManager.Instance.AddMasterVolumeInt(1);

            if(isSucceed){
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
                // The label reads the volume back from SoundManager instead of computing it here.
                ui_Menu_System.SetVolumeParam(RENTELIO.SoundManager.Instance.GetCurrentMasterVolumeInt());
            }else{
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
            }
        }

        public override void Left()
        {
            bool isSucceed = RENTELIO.SoundManager.Instance.AddMasterVolumeInt(-1);

            if(isSucceed){
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCheck");
                ui_Menu_System.SetVolumeParam(RENTELIO.SoundManager.Instance.GetCurrentMasterVolumeInt());
            }else{
                RENTELIO.SoundManager.Instance.PlayMenuSE("ItemCancel");
            }
        }

        public override void Select()
        {
            ui_Menu_System.SelectVolume();
        }

    }
}
