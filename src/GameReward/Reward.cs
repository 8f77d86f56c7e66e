/*
 * A pooled reward that has to be shot open. OnGet activates it and rolls a hardness, which is also
 * kept as Amount. Each hit subtracts the shot power, and once the hardness drops below 1 the
 * subclass open hook runs and a destroy sound plays. Subclasses supply the per-hit and open
 * reactions and the return to the pool.
 */
using System;
using UnityEngine;

namespace GameReward
{
    public abstract class Reward : MonoBehaviour, IPoolable
    {
        [Header("Settings")]
        [SerializeField] private int minHardness = 3;
        [SerializeField] private float hardnessRandomness = 0.5f;
        private int currentHanrdness;

        public int CurrentHardness { get => currentHanrdness; }
        public int Amount { get; private set; }

        public abstract event Action EventOnOpened;

        public void OnShot(int power)
        {
            currentHanrdness -= power;
            if (currentHanrdness < 1)
            {
                OnOpen();
                Singleton<AudioManager>.Instance.OnSnowDestroy();
            }


            OnShot();
        }

        protected abstract void OnShot();
        protected abstract void OnOpen();

        public int CalculateHardness()
        {
            // With the defaults 3 and 0.5 the extra part is at most 1.5, truncated to 0 or 1, so
            // the hardness is 3 or 4.
            return currentHanrdness = minHardness + (int)(UnityEngine.Random.value * hardnessRandomness * minHardness);
        }

        public virtual void OnGet()
        {
            gameObject.SetActive(true);
            Amount = currentHanrdness = CalculateHardness();
        }

        public void OnPut()
        {
            gameObject.SetActive(false);
        }

        public abstract void Pool();
    }
}
