// Stand-in for the video-clip recording plug-in (no recording service here): ShowClips logs.
using UnityEngine;

public class DemoEveryplugin
{
    public static DemoEveryplugin instance = new DemoEveryplugin();

    public void ShowClips() { Debug.Log("Clips: the recorded clips would open"); }
}
