/*
 * Supplies position values to the shared VectorBehaviour flow, with a range that runs from
 * halfExtends to its negation.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PositionBehaviour", menuName = "TowerGenerationBehaviour/PositionGenerator")]
public class PositionBehaviour : VectorBehaviour
{
	[SerializeField] Vector3Variable halfExtends;

	protected override void FillFromTo(out Vector3 from, out Vector3 to)
	{
		var extends = halfExtends.Value;
		from = extends;
		to = -extends;
	}

	protected override Vector3 GetOriginalVector(Transform prefab)
	{
		return Vector3.zero;
	}

	protected override void SetNewVector(Transform currentElement, Vector3 newVector, Vector3 originalVector)
	{
		// The original vector here is zero and is ignored, so the chosen vector replaces the local
		// position outright instead of offsetting the prefab's position.
		currentElement.localPosition = newVector;
	}
}
