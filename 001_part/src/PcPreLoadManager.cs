/*
 * On anything other than the Windows player or editor, it loads the Start scene at once. On
 * Windows, it waits for one of the Set methods, each of which picks a windowed portrait resolution
 * and then loads Start.
 */
using UnityEngine;

[System.Serializable]
public class PcPreLoadManager : MonoBehaviour
{
    public virtual void Start()
    {
        if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
            Application.LoadLevel("Start");
    }

    public virtual void Update()
    {
        
    }
    public virtual void Set169()
    {
        Screen.SetResolution(640, 1136, false);
        Application.LoadLevel("Start");
    }
    public virtual void Set43()
    {
        Screen.SetResolution(1536, 2048, false);
        Application.LoadLevel("Start");
    }
    public virtual void Set32()
    {
        Screen.SetResolution(640, 960, false);
        Application.LoadLevel("Start");
    }
}
