/*
 * Returns a random float between value and secondValue on every read, using Unity's Random.Range.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "RandomFloat", menuName = "Float/RandomFloat")]
public class RandomFloatVariable : FloatVariable
{
	[SerializeField]
	protected float secondValue;

	public override float Value
	{
		get
		{
			return UnityEngine.Random.Range(value, secondValue);
		}
	}
}
