/*
 * Recolours groups of mesh vertices chosen by their original vertex colour. On the first Paint the
 * mesh is cloned and the clone is assigned back through the abstract Mesh property, so later edits
 * touch only this copy. Each vertex is then indexed under every mask entry whose colour it equals
 * exactly. Paint sets every vertex in one group and writes the colour array back to the mesh.
 */
using Ext;
using System.Collections.Generic;
using UnityEngine;

public abstract class PaintableMask : MonoBehaviour
{
    [SerializeField]
    Color32[] mask;

    Mesh mesh;
    List<int>[] indexes;
    Color32[] colors;
    bool isInitialized;

    public abstract Mesh Mesh { get; set; }

    public void Paint(Color32 color, int mask)
    {
        if (!isInitialized)
            Initialize();
        // mask selects an entry of the serialized mask array. Example: with mask [red, blue],
        // Paint(green, 1) recolours the vertices that were blue at initialization.
        foreach (int index in indexes[mask])
            colors[index] = color;
        mesh.colors32 = colors;
    }

    public void Initialize()
    {
        indexes = new List<int>[mask.Length];
        for (int i = 0; i < mask.Length; ++i)
            indexes[i] = new List<int>();

        mesh = Instantiate(Mesh);
        Mesh = mesh;

        colors = mesh.colors32;

        // Grouping uses the original colours, so repainting never moves a vertex to another group.
        for (int i = 0; i < colors.Length; ++i)
            for (int j = 0; j < mask.Length; ++j)
                if (Color32Extensions.Equals(colors[i], mask[j]))
                    indexes[j].Add(i);
        isInitialized = true;
    }
}
