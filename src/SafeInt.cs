/*
 * Stores the value plus a random per-instance offset of 5–99, which Value subtracts on read and
 * adds on write.
 */
using UnityEngine;

public class SafeInt
{
	private int random;
	private int value;

	public int Value
	{
		get { return value - random; }
		set { this.value = value + random; }
	}
	
	public SafeInt(int value = 0)
	{
		random = Random.Range(5, 100);
		this.value = value + random;
	}
}
