/*
 * Holds inspector references to a walls line and a collider transform and has no behaviour of its
 * own.
 */
using UnityEngine;

public class WallCollisionTest : MonoBehaviour
{
	[SerializeField]
	private WallsLine wallsLine;

	[SerializeField]
	private Transform collider;
}
