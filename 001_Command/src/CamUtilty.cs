/*
 * Applies UICameraAdjustor.DeltaHeight through the AdjustScreen extension to every active Camera
 * that FindObjectsOfType returns, skipping any GameObject named BGCamera.
 */
using UnityEngine;

public class CamUtilty
{
    public static void AdjustScreen()
    {
        Camera[] cameras = Object.FindObjectsOfType<Camera>();
        var nMax = cameras.Length;

        for (var i = 0; i < nMax; ++i)
        {
            Camera obj = cameras[i];
            if (obj.gameObject.name.Equals("BGCamera"))
                continue;

            obj.AdjustScreen(UICameraAdjustor.DeltaHeight);
        }
    }
}
