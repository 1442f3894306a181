/*
 * Sound entry for the TV overlay layer; it hands its SEs to RENTELIO.SoundManager.
 */

public class AltSoundManager
{
    static AltSoundManager _instance = new AltSoundManager();
    public static AltSoundManager Instance { get { return _instance; } }

    public void PlaySE(string name)
    {
        RENTELIO.SoundManager.Instance.PlaySE(name);
    }
}
