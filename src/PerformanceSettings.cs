/*
 * Tunes the physics step and render quality to the device. The static constructor sets
 * Time.fixedDeltaTime when the class is first used. Init logs device details and applies game or
 * menu quality depending on the loaded scene index. AdjustPhysicsBasedOnFPS can shorten the step
 * later.
 */
using UnityEngine;

public class PerformanceSettings : MonoBehaviour
{
    static PerformanceSettings()
    {
        // Mobile steps are 0.04 s (25 physics updates per second) on devices IsSuperHighEndDevice
        // accepts, and 0.05 s (20) otherwise; other platforms get 0.025 s (40).
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (IsSuperHighEndDevice())
                Time.fixedDeltaTime = 0.04f;
            else
                Time.fixedDeltaTime = 0.05f;
        }
        else
            Time.fixedDeltaTime = 0.025f;
    }

    /// <summary>
    /// Only ever shortens the step: at 25 fps or more, a step above 0.04 becomes 0.04. E.g. 0.05
    /// with fps 30 becomes 0.04; 0.025 stays.
    /// </summary>
    public static void AdjustPhysicsBasedOnFPS(int fps)
    {
        if (fps >= 25 && Time.fixedDeltaTime > 0.04f)
            Time.fixedDeltaTime = 0.04f;
    }

    public static bool IsSuperHighEndDevice()
    {
        // Unity reports both sizes in megabytes, so the bar is 512 MB of system and 256 MB of
        // video memory.
        if (SystemInfo.systemMemorySize >= 512 && SystemInfo.graphicsMemorySize >= 256)
            return true;
        return false;
    }

    public static bool IsLowEndDevice()
    {
        return false;
    }

    public static void Init()
    {
        Debug.Log(SystemInfo.deviceModel + " type=" + SystemInfo.deviceType + " systemMemorySize=" + SystemInfo.systemMemorySize + " graphicsPixelFillrate=" + SystemInfo.graphicsPixelFillrate + " graphicsMemorySize=" + SystemInfo.graphicsMemorySize);

        // Scenes at index 2 and above get game settings; indices 0 and 1 get menu settings.
        if (Application.loadedLevel >= 2)
            SetupGame();
        else
            SetupMenu();
    }

    public static void SetGameResolution()
    {
    }

    private static void SetupGame()
    {
        // Game scenes use 2x antialiasing only on devices passing IsSuperHighEndDevice, and none
        // otherwise.
        if (IsSuperHighEndDevice())
            QualitySettings.antiAliasing = 2;
        else
            QualitySettings.antiAliasing = 0;

        Terrain terrain = FindObjectOfType(typeof(Terrain)) as Terrain;

        if (IsLowEndDevice())
        {
            RenderSettings.fog = false;
            if(terrain != null)
            {
                if(terrain.basemapDistance > 700)
                    terrain.basemapDistance = 700;
                terrain.castShadows = false;
                if (terrain.heightmapPixelError < 50)
                    terrain.heightmapPixelError = 50;
                terrain.detailObjectDistance = 0f;
                terrain.terrainData.treeInstances = new TreeInstance[0];
            }
        }
        // On mobile, terrain detail is capped: values already below a cap are kept, larger ones
        // are lowered, and terrain shadows are turned off.
        if (WELBELIXUtils.IsMobile())
        {
            if(terrain != null)
            {
                if (terrain.heightmapPixelError < 25)
                    terrain.heightmapPixelError = 25;
                if(terrain.detailObjectDistance > 150f)
                    terrain.detailObjectDistance = 150f;
                if (terrain.basemapDistance > 1000)
                    terrain.basemapDistance = 1000f;
                if (terrain.treeBillboardDistance > 1f)
                    terrain.treeBillboardDistance = 1f;
                if (terrain.treeCrossFadeLength > 0f)
                    terrain.treeCrossFadeLength = 0f;
                terrain.castShadows = false;
                if (terrain.treeDistance > 600)
                    terrain.treeDistance = 600;
            }
        }
        else
        {
            // Elsewhere, only a minimum heightmap pixel error of 20 is enforced.
            if (terrain != null && terrain.heightmapPixelError < 20)
                terrain.heightmapPixelError = 20;
        }
    }

    private static void SetupMenu()
    {
        // On Android, only devices passing IsSuperHighEndDevice get 4x antialiasing and others
        // keep the current setting; every other platform gets 4x.
        if (IsLowEndDevice())
            QualitySettings.antiAliasing = 0;
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (IsSuperHighEndDevice())
                QualitySettings.antiAliasing = 4;
        }
        else
            QualitySettings.antiAliasing = 4;
    }
}
