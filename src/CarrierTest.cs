/*
 * Debug helper: releasing the M key logs a message and sends the carrier on a trip between the
 * three scene transforms.
 */
using UnityEngine;

public class CarrierTest : MonoBehaviour
{
    [SerializeField] Transform from;
    [SerializeField] Transform through;
    [SerializeField] Transform to;
    [SerializeField] Carrier carrier;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.M))
        {
            Debug.Log("Start movment");
            carrier.Carry(from.position, through.position, to.position);
        }
    }
}
