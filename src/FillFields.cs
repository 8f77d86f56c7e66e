/*
 * An edit-mode component holding serialized wall references, a start index and a model path; its
 * OnValidate body is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class FillFields : MonoBehaviour
{
    [SerializeField] private SnowWall[] walls;
    [SerializeField] private int startFrom;
    [SerializeField] private string fbxPath = "Assets/Models/Snow/Line1.fbx";

    private void OnValidate()
    {
    }
}
