/*
 * Supplies scale values to the VectorBehaviour flow from two configurable vectors, and combines
 * the chosen vector with the prefab's local scale through Multiply.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScaleBehaviour", menuName = "TowerGenerationBehaviour/Scale")]
public class ScaleBehaviour : VectorBehaviour
{
	[SerializeField] protected Vector3Variable from;
	[SerializeField] protected Vector3Variable to;

	protected override void FillFromTo(out Vector3 from, out Vector3 to)
	{
		from = this.from.Value;
		to = this.to.Value;
	}

	protected override Vector3 GetOriginalVector(Transform prefab)
	{
		return prefab.localScale;
	}

	protected override void SetNewVector(Transform currentElement, Vector3 newVector, Vector3 originalVector)
	{
		// The result depends on the prefab's scale, so the from and to vectors act on the original
		// scale and do not replace it.
		currentElement.localScale = newVector.Multiply(originalVector);
	}
}
