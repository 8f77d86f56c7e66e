/*
 * Moves an object on a three-point trip. It travels straight from the start toward the middle
 * point, turns along a quadratic Bezier curve near that point, then goes straight to the end and
 * raises EventOnTripCompleted. Carry starts a full trip and Move sends it straight to a new
 * target. Update advances the current state, and REACHED does nothing.
 */
using System;
using UnityEngine;

public class Carrier : MonoBehaviour
{
    [SerializeField] float movingSpeed = 5.0f;
    /// <summary>
    /// Fraction of the first leg after which the turn begins; the default 0.75 starts turning three
    /// quarters of the way along.
    /// </summary>
    [Range(0, 1)]
    [SerializeField] float startRotation = 3f / 4;

    Vector3 from;
    Vector3 through;
    Vector3 to;

    CarrierState state = CarrierState.REACHED;

    SmoothStartInterpolator<Vector3> movementFromInterpolator = new SmoothStartInterpolator<Vector3>(Vector3.Lerp);
    SmoothFinishInterpolator<Vector3> movementToInterpolator = new SmoothFinishInterpolator<Vector3>(Vector3.Lerp);
    QuadraticBezier rotationBezier = new QuadraticBezier();
    Interpolator<float> rotationInterpolator = new Interpolator<float>(0, 1, Mathf.Lerp);
    float rotationSpeed = 1;

    public event Action EventOnTripCompleted;

    public void Carry(Vector3 from, Vector3 through, Vector3 to)
    {
        this.from = from;
        this.through = through;
        this.to = to;

        movementFromInterpolator.Reuse(from, through, 0);
        state = CarrierState.FROM;
        transform.position = from;
        transform.forward = (through - from).normalized;
    }
    public void Move(Vector3 to)
    {
        state = CarrierState.TO;
        // Jumps straight to the last leg from the current position; the stored end point is not
        // changed and no turn is made.
        movementToInterpolator.Reuse(transform.position, to, 0);
    }

    void Update()
    {
        switch (state)
        {
            case CarrierState.FROM:
                if (movementFromInterpolator.Percent >= startRotation)
                {
                    state = CarrierState.ROTATION;
                    rotationInterpolator.Reset();
                    // The curve runs from the current position past the middle point to a spot on
                    // the second leg set by the fraction reached; with 0.75 that spot lies a
                    // quarter of the way from the middle point toward the end.
                    rotationBezier.Reuse(transform.position, through, Vector3.Lerp(to, through, movementFromInterpolator.Percent));
                    // Scales the turn's rate by the first leg's length over the curve's Magnitude;
                    // example: a 10-unit leg, a 5-unit curve and movingSpeed 5 give 10.
                    rotationSpeed = (through - from).magnitude / rotationBezier.Magnitude * movingSpeed;
                }
                else
                {
                    transform.position = movementFromInterpolator.Interpolate(movingSpeed * Time.deltaTime);
                }
                break;
            case CarrierState.ROTATION:
                if (rotationInterpolator.IsInterpolated == false)
                {
                    rotationBezier.Get(rotationInterpolator.Interpolate(rotationSpeed * Time.deltaTime), out var rotationPosition, out var rotationForward);
                    transform.position = rotationPosition;
                    transform.forward = rotationForward;
                }
                else
                {
                    state = CarrierState.TO;
                    // The last leg starts from wherever the curve ended.
                    movementToInterpolator.Reuse(transform.position, to, 0);
                }
                break;
            case CarrierState.TO:
                if (movementToInterpolator.IsInterpolated == false)
                {
                    transform.position = movementToInterpolator.Interpolate(movingSpeed * Time.deltaTime);
                }
                else
                {
                    state = CarrierState.REACHED;
                    EventOnTripCompleted?.Invoke();
                }
                break;
        }
    }
}
