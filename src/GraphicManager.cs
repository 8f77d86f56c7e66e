/*
 * Applies a graphics preset chosen by index. This sets the shaders and render queues of shared
 * materials, the Unity quality level, MSAA on the main camera, and a screen resolution scaled from
 * the native size. The index is saved in PlayerPrefs, reapplied in Awake, and changed through the
 * quality menu's event.
 */
using UnityEngine;

public class GraphicManager : Singleton<GraphicManager>
{
    [SerializeField] GraphicPreset[] graphicPresets;

    [SerializeField] Material water;
    [SerializeField] Material towerElements;
    [SerializeField] Material vertexColor;
    [SerializeField] Material rocks;
    [SerializeField] Material legs;
    [SerializeField] Material bridge;

    [Header("Settings")]
    [SerializeField] int rocksRenderQueue = 2001;
    [SerializeField] int legsRenderQueue = 2002;
    [SerializeField] int towerElementsRenderQueue = 2003;
    [SerializeField] int bridgeElementsRenderQueue = 2004;

    int nativeWidth;
    int nativeHeight;

    public const string quality = "quality";
    /// <summary>
    /// Used when nothing is saved, so graphicPresets needs at least three entries.
    /// </summary>
    public const int defaultQuality = 2;

    public int CurrentQuality
    {
        get { return PlayerPrefs.GetInt(quality, defaultQuality); }
        private set 
        {
            SetQuality(graphicPresets[value]);
            PlayerPrefs.SetInt(quality, value);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Singleton<QualitySettingsMenuController>.Instance.EventOnQualityChanged += (l) => { CurrentQuality = l; };
        Camera.main.depthTextureMode = DepthTextureMode.Depth;

        Application.targetFrameRate = 60;

        // Read in Awake before any SetResolution call, so presets scale the original screen size.
        nativeHeight = Screen.height;
        nativeWidth = Screen.width;

        // Reassigning the stored value runs the setter, applying the saved preset at startup.
        CurrentQuality = CurrentQuality;
    }

    void SetQuality(GraphicPreset graphicPreset)
    {
        water.shader = graphicPreset.WaterShader;
        towerElements.shader = vertexColor.shader = graphicPreset.VertexColorShader;
        rocks.shader = graphicPreset.VertexColorDepthShader;
        legs.shader = graphicPreset.VertexColorDepthShader;
        bridge.shader = graphicPreset.VertexColorShader;

        legs.renderQueue = legsRenderQueue;
        rocks.renderQueue = rocksRenderQueue;
        towerElements.renderQueue = towerElementsRenderQueue;
        bridge.renderQueue = bridgeElementsRenderQueue;

        // The level is set before antiAliasing is read, so MSAA follows the new level.
        QualitySettings.SetQualityLevel(graphicPreset.QualityLevel);
        Camera camera = Camera.main;
        camera.allowMSAA = camera.forceIntoRenderTexture = QualitySettings.antiAliasing != 0;
        // Example: resolution 0.5 on a 1080 by 1920 screen gives 540 by 960, full screen.
        Screen.SetResolution(Mathf.RoundToInt(graphicPreset.Resolution * nativeWidth), Mathf.RoundToInt(graphicPreset.Resolution * nativeHeight), true);
    }
}
