/*
 * A serializable pairing of a video clip with the URL opened for it.
 */
using UnityEngine;
using UnityEngine.Video;

[System.Serializable]
public struct VideoAd
{
    public VideoClip Clip => clip;
    public string URL => url;

    [SerializeField]
    private VideoClip clip;

    [SerializeField]
    private string url;
}
