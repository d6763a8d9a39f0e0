/*
 * Outside the Windows player or editor, it destroys its own GameObject in Awake. Otherwise, while
 * any of F1 to F4 is held, it reapplies a matching windowed portrait resolution every frame.
 */
using UnityEngine;

[System.Serializable]
public class ScreenRatioSetup : MonoBehaviour
{
    public virtual void Awake()
    {
        if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
            Destroy (gameObject);
    }
    public virtual void Update()
    {
        if (Input.GetKey(KeyCode.F1))
            Screen.SetResolution(640, 1136, false);
        if (Input.GetKey(KeyCode.F2))
            Screen.SetResolution(1536, 2048, false);
        if (Input.GetKey(KeyCode.F3))
            Screen.SetResolution(640, 960, false);
        if (Input.GetKey(KeyCode.F4))
            Screen.SetResolution(768, 1024, false);
    }
}
