/*
 * Colours a MeshRenderer through a MaterialPropertyBlock, so objects sharing a material can show
 * different colours. One static block is shared by every instance; each set writes _Color into it
 * and applies it to this object's renderer.
 */
using UnityEngine;

public class PaintableInstanced : Paintable
{
    public const string COLOR_PROPERTY = "_Color";

    static MaterialPropertyBlock propertyBlock;
    MeshRenderer renderer;

    public override Color32 Color
    {
        get { return color; }
        set
        {
            // Initialization happens on the first colour set.
            if (!isInitialized)
                Initialize();
            propertyBlock.SetColor(COLOR_PROPERTY, value);
            renderer.SetPropertyBlock(propertyBlock);
            color = value;
        }
    }

    protected override void Initialize()
    {
        if(propertyBlock == null)
            propertyBlock = new MaterialPropertyBlock();
        renderer = GetComponent<MeshRenderer>();
        isInitialized = true;
    }
}
