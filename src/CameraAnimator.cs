/*
 * Triggers the animator's Shake on the camera whenever a bullet hits a wall.
 */
using UnityEngine;

public class CameraAnimator : MonoBehaviour
{
    [SerializeField] Animator animator;
    public const string shake = "Shake";

    void Awake()
    {
        Singleton<BulletsManager>.Instance.EventOnBulletHitWall += OnBulletHitWall;
    }
    void OnBulletHitWall()
    {
        animator.SetTrigger(shake);
    }
}
