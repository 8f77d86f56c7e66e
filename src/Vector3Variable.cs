/*
 * Abstract asset whose Value supplies a Vector3 computed by subclasses.
 */
using UnityEngine;

public abstract class Vector3Variable : ScriptableObject
{
	public abstract Vector3 Value { get; }
}
