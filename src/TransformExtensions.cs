/*
 * Transform and array helpers: a point raised by half the local Y scale, and a random pick among
 * elements that match a predicate.
 */
using UnityEngine;

public static class TransformExtensions
{
	public static Vector3 GetSurfacePosition(this Transform transform)
	{
		var position = transform.position;
		// A position at y 0 with scale y 4 gives y 2.
		position.y += transform.localScale.y / 2;
		return position;
	}
  
  public static int GetRandomByParameter<T>(this T[] array, System.Func<T, bool> predicate)
  {
    var indexMatched = -1;
    for (int i = 0; i < array.Length; i++)
    {
      // Each match has an even chance to be returned at once. Otherwise it replaces the fallback
      // at even odds, and the first match always fills an empty fallback. With two matches the
      // first wins 62.5% of the time; with none the result is -1.
      if (predicate(array[i]) && Random.value < 0.5f)
      {
        return i;
      }

      if (predicate(array[i]))
      {
        if(indexMatched == -1 || Random.value < 0.5f)
        {
          indexMatched = i;
        }
      }
    }

    return indexMatched;
  }
}
