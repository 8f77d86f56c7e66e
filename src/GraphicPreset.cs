/*
 * Asset describing one graphics preset: a Unity quality level index, the water and vertex-colour
 * shaders, and a resolution fraction from 0 to 1 that GraphicManager multiplies by the native
 * screen size.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GraphicPreset", menuName = "GraphicPreset")]
public class GraphicPreset : ScriptableObject
{
    [SerializeField] int qualityLevel;
    [SerializeField] Shader waterShader;
    [SerializeField] Shader vertexColorShader;
    [SerializeField] Shader vertexColorDepthShader;
	[Range(0, 1)]
    [SerializeField] float resolution;

    public int QualityLevel{get { return qualityLevel; }}
    public Shader WaterShader{get { return waterShader; }}
    public Shader VertexColorShader{get { return vertexColorShader; }}
    public Shader VertexColorDepthShader{get { return vertexColorDepthShader; }}
    public float Resolution{get {return resolution;}}
}
