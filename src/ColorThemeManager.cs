/*
 * Applies a colour theme to the scene and then announces it. This covers sky and fog colour, the
 * water material's colours, light colour, ambient lighting and fog distances. A random theme is
 * chosen after each generated level. In Update, U applies the theme at the debug index, and S
 * copies the scene's current values back into the active theme.
 */
using System;
using UnityEngine;

public class ColorThemeManager : Singleton<ColorThemeManager>
{
    [Header("References")]
    [SerializeField] Camera camera;
    [SerializeField] Light light;
    [SerializeField] Material water;

    public const string WATER_MATERIAL_COLOR_PROPERTY_NAME = "_Color";
    public const string WATER_MATERIAL_DEPTH_PERPERTY_NAME = "_DepthColor";

    [Header("Themes")]
    [SerializeField] ColorTheme[] colorThemes;

    [Header("Settings")]
    [Range(0f, 1f)] [SerializeField] float fogModifier = 1;
    
    [Header("Debug")]
    [SerializeField] int newColorTheme;

    public event Action<ColorTheme> EventOnColorThemeChanged;
    public ColorTheme CurrentTheme { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // Picks uniformly among all themes, so the array must not be empty.
        Singleton<LevelGenerator>.Instance.EventOnLevelGenerated += (i) => ChangeTheme(UnityEngine.Random.Range(0, colorThemes.Length));
    }
    void ChangeTheme(int index)
    {
        CurrentTheme = colorThemes[index];

        // Sky colour drives both fog and camera background, so distant geometry fades into the
        // sky.
        RenderSettings.fogColor = camera.backgroundColor = CurrentTheme.skyColor;
        water.SetColor(WATER_MATERIAL_COLOR_PROPERTY_NAME, CurrentTheme.waterColor);
        water.SetColor(WATER_MATERIAL_DEPTH_PERPERTY_NAME, CurrentTheme.waterDepthColor);
        light.color = CurrentTheme.lightColor;
        // Uses the first three environmentLighting entries as sky, equator and ground, so every
        // theme needs at least three.
        RenderSettings.ambientSkyColor = CurrentTheme.environmentLighting[0];
        RenderSettings.ambientEquatorColor = CurrentTheme.environmentLighting[1];
        RenderSettings.ambientGroundColor = CurrentTheme.environmentLighting[2];
        // Example: fogStart 20 with fogModifier 0.5 gives a fog start of 10.
        RenderSettings.fogStartDistance = CurrentTheme.fogStart * fogModifier;
        RenderSettings.fogEndDistance = CurrentTheme.fogEnd * fogModifier;

        EventOnColorThemeChanged?.Invoke(CurrentTheme);
    }

    void Update()
    {
        if(Input.GetKeyUp( KeyCode.U))
        {
            ChangeTheme(newColorTheme);
        }

        // Needs a theme applied first, since CurrentTheme is null until ChangeTheme runs. Values
        // go into the same object held in colorThemes, and the fog distances are stored as
        // applied, already multiplied by fogModifier.
        if(Input.GetKeyUp( KeyCode.S))
        {
            CurrentTheme.environmentLighting[0] = RenderSettings.ambientSkyColor;
            CurrentTheme.environmentLighting[1] = RenderSettings.ambientEquatorColor;
            CurrentTheme.environmentLighting[2] = RenderSettings.ambientGroundColor;
            CurrentTheme.fogStart = RenderSettings.fogStartDistance;
            CurrentTheme.fogEnd = RenderSettings.fogEndDistance;
            CurrentTheme.waterColor = water.GetColor(WATER_MATERIAL_COLOR_PROPERTY_NAME);
            CurrentTheme.waterDepthColor = water.GetColor(WATER_MATERIAL_DEPTH_PERPERTY_NAME);
            CurrentTheme.lightColor = light.color;
        }
    }
}

[Serializable]
public class ColorTheme
{
    [SerializeField] public float fogStart;
    [SerializeField] public float fogEnd;
    [SerializeField] public Color32 oddColor;
    [SerializeField] public Color32 evenColor;
    [SerializeField] public Color32 waterColor;
    [SerializeField] public Color32 waterDepthColor;
    [SerializeField] public Color32 skyColor;
    [SerializeField] public Color32 obstaclesColor;
    [SerializeField] public Color32 lightColor;
    [SerializeField] public Color32[] environmentLighting = new Color32[]
    {
        new Color32(169, 181, 204, 255),
        new Color32(90, 111, 25, 255),
        new Color32(7, 7, 5, 255)
    };
}
