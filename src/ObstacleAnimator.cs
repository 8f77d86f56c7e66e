/*
 * Slides its object vertically between invisibleY and visibleY and runs a callback when the move
 * finishes. EnableAnimation snaps the object to invisibleY and starts a rise once startDelay has
 * passed. DisableAnimation starts a fall from the current height. Each frame, Update steps the
 * chosen animation while isAnimating is set and the delay time has passed.
 */
using Ext;
using UnityEngine;

public class ObstacleAnimator : MonoBehaviour
{
    [SerializeField] float speed = 4f;
    [SerializeField] float startDelay = 1f;
    [SerializeField] float invisibleY;
    [SerializeField] float visibleY = 0.3f;
    public const float wallHeight = 0.049f;

    System.Action doAfterAnimation;
    System.Action currentAnimation;
    bool isAnimating;
    float delay;
    SmoothFinishInterpolator<float> moveUpInterpolator = new SmoothFinishInterpolator<float>(Mathf.Lerp);
    SmoothStartInterpolator<float> moveDownInterpolator = new SmoothStartInterpolator<float>(Mathf.Lerp);

    public void EnableAnimation(System.Action doAfterAnimation)
    {
        isAnimating = true;
        this.doAfterAnimation = doAfterAnimation;
        Vector3 newPos = transform.position;
        newPos.y = invisibleY;

        moveUpInterpolator.Reuse(invisibleY, visibleY, 0);
        transform.position = newPos;
        currentAnimation = MoveUpAnimation;
        // delay is an absolute time. DisableAnimation leaves it as it is, so a fall starts at once
        // when that time is already past.
        delay = Time.time + startDelay;
    }

    public void DisableAnimation(System.Action doAfterAnimation)
    {
        isAnimating = true;
        this.doAfterAnimation = doAfterAnimation;
        moveDownInterpolator.Reuse(transform.position.y, invisibleY, 0);
        // The fall starts from the current height, so it can begin in the middle of a rise.
        currentAnimation = MoveDownAnimation;
    }

    private void Update()
    {
        if (isAnimating && delay < Time.time)
            currentAnimation();
    }

    private void MoveUpAnimation()
    {
        if (!moveUpInterpolator.IsInterpolated)
        {
            Vector3 newPos = transform.position;
            // The step is deltaTime * speed / wallHeight. With the defaults that is about 81.6
            // times deltaTime per frame.
            newPos.y = moveUpInterpolator.Interpolate(Time.deltaTime / (wallHeight / speed));
            transform.position = newPos;
        }
        else if (doAfterAnimation != null)
        {
            // The callback runs once, is cleared, and animating stops.
            doAfterAnimation();
            doAfterAnimation = null;
            isAnimating = false;
        }
    }

    private void MoveDownAnimation()
    {
        if (!moveDownInterpolator.IsInterpolated)
        {
            Vector3 newPos = transform.position;
            // Uses the same step size as the rise, with a smooth-start curve instead of a
            // smooth-finish one.
            newPos.y = moveDownInterpolator.Interpolate(Time.deltaTime / (wallHeight / speed));
            transform.position = newPos;
        }
        else if (doAfterAnimation != null)
        {
            doAfterAnimation();
            doAfterAnimation = null;
            isAnimating = false;
        }
    }
}
