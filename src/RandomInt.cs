/*
 * Returns a random integer from value to maxValue, both inclusive, on every read.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "RandomInt", menuName = "Int/RandomInt")]
public class RandomInt : IntVariable
{
	[SerializeField]
	private int maxValue;

	public override int Value
	{
		get
		{
			return UnityEngine.Random.Range(value, maxValue + 1);
		}
	}
}
