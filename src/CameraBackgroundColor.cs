/*
 * Keeps the camera background equal to the fog colour each frame while fog is on, in edit mode
 * too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraBackgroundColor : MonoBehaviour
{
    Camera camera;

	void Start ()
    {
        camera = GetComponent<Camera>();
	}
	void Update ()
    {
        if(RenderSettings.fog)
        {
            camera.backgroundColor = RenderSettings.fogColor;
        }
	}
}
