/*
 * Stacks tower elements vertically in list order, setting each element's local y to the sum of the
 * local y-scales of the elements before it.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "HeightBehaviour", menuName = "TowerGenerationBehaviour/HeightBehaviour")]
public class HeightBehaviour : TowerGenerationBehaviour
{
	public override void GenerateRandom(List<TowerElement> elements, TowerElement prefab)
	{
		float height = 0f;
		foreach (var element in elements)
		{
			var localPos = element.transform.localPosition;
			localPos.y = height;
			element.transform.localPosition = localPos;
			// Example: y-scales 1, 2 and 1 place the elements at heights 0, 1 and 3.
			height += element.transform.localScale.y;
		}
	}
}
