/*
 * Ruby balance kept in PlayerPrefs, defaulting to 0; every assignment saves it and refreshes the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubyCounter : Singleton<RubyCounter>
{
    [Header("References")]
    [SerializeField]
    private Text text;

    public const string memoryKey = "ruby_count";

    public int Count { get { return PlayerPrefs.GetInt(memoryKey, 0); } set
        {
            PlayerPrefs.SetInt(memoryKey, value);
            text.text = Count.CachedString();
        } }

    private void Start()
    {
        Singleton<Level>.Instance.EventOnIslandCleared += (int r) => Count += r;
        // Refreshes the label with the stored value.
        Count = Count;
    }
}
