/*
 * Returns either value or secondValue, each with probability one half, never a number between
 * them.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "OneOfFloat", menuName = "Float/OneOfFloat")]
public class OneOfFloatVariable : RandomFloatVariable
{
	public override float Value
	{
		get
		{
			if (UnityEngine.Random.value < 0.5f)
			{
				return value;
			}
			return secondValue;
		}
	}
}
