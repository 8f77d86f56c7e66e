/*
 * Twists a tower around the y axis by turning each element's local position and rotation through
 * an angle that grows with its index, shaped by a randomly chosen interpolation mode.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "RotationBehaviour", menuName = "TowerGenerationBehaviour/RotationBehaviour")]
public class RotationBehaviour : TowerGenerationBehaviour
{
	[SerializeField] IntVariable range;
	[SerializeField] FloatVariable angleStep;

	public override void GenerateRandom(List<TowerElement> elements, TowerElement prefab)
	{
		float step = angleStep.Value;
		float r = range.Value;
		float totalAngle = step * r;
		// The index advances by 1/range per element, so it passes a whole number after every range
		// elements.
		float indexStep = 1f / r;

		var prefabPosition = prefab.transform.localPosition;

		// Integer Random.Range excludes its upper bound, so this yields 1, 2 or 3, with 3 handled
		// by the default branch.
		int interpolation = Random.Range(1, 4);
		int isRandom = interpolation == 0 ? 1 : Random.Range(0, 2);

		float currentIndex = 0f;
		for (int i = 0; i < elements.Count; i++)
		{
			var element = elements[i].transform;
			float currentAngle = 0f;

			switch (interpolation)
			{
				case 0: //LERP
					{
						currentAngle = Interpolation(isRandom, Mathf.Repeat(currentIndex, 1)) * totalAngle;
						break;
					}
				case 1: //PING PONG
					{
						// Example: range 4 and step 10 give a total of 40 degrees, and indices 0,
						// 0.25 … 1, 1.25 give 0, 10 … 40, 30, so the twist swings back and forth.
						currentAngle = Interpolation(isRandom, Mathf.PingPong(currentIndex,1)) * totalAngle;
						break;
					}
				case 2: //MODULO
				default:
					{
						// Repeat plus Floor rebuilds the index itself, so the angle is i times
						// step and the twist keeps climbing, for example 10 degrees more per
						// element.
						currentAngle = (Interpolation(isRandom, Mathf.Repeat(currentIndex, 1)) + Mathf.Floor(currentIndex)) * totalAngle;
						break;
					}
			}

			var rotation = Quaternion.Euler(0, currentAngle, 0);
			// Rotating the existing local position orbits the element around the tower axis, so
			// offsets set by earlier behaviours turn with it.
			element.localPosition = rotation * element.localPosition;
			element.localRotation = rotation;
			currentIndex += indexStep;
		}
	}

	float Interpolation(int random, float percent)
	{
		return random == 0 ? Mathf.Lerp(0f, 1f, percent) : percent;
	}
}
