// The game's rules that need no scene.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Wraps a new GameObject's freshly added T component in EngineHost.MakePrefab, so each
        /// test gets its own template object under the given name.
        /// </summary>
        static T Prefab<T>(string name) where T : Component =>
            EngineHost.MakePrefab(new GameObject(name).AddComponent<T>());

        [Fact]
        public void SaverKeepsADateTimeAndGivesTheDefaultForAMissingFile()
        {
            Play.Fresh();
            var date = new DateTime(2026, 12, 14, 9, 30, 15);
            Saver.Save("saver-test", date);
            Assert.Equal(date, Saver.Load<DateTime>("saver-test"));
            // Nothing is saved under this key, so Load must fall back to default(DateTime), which
            // is DateTime.MinValue, rather than fail.
            Assert.Equal(default(DateTime), Saver.Load<DateTime>("saver-missing"));
        }

        [Fact]
        public void PoolReusesWhatWasPutBack()
        {
            Play.Fresh();
            // The size argument is 1, yet two Gets below give distinct objects, so Get still hands
            // out a new instance when none is free.
            var pool = new Pool<PoolableMonoBehaviour>(Prefab<PoolableMonoBehaviour>("bridge"), 1);
            var first = pool.Get();
            var second = pool.Get();
            Assert.NotSame(first, second);
            // Put deactivates the object, and the next Get must return that same object active
            // again instead of making another.
            pool.Put(first);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, pool.Get());
            Assert.True(first.gameObject.activeSelf);
        }

        [Fact]
        public void SimplePoolHidesWhatARoundDidNotHandOut()
        {
            Play.Fresh();
            var prefab = Prefab<PoolableMonoBehaviour>("toggle");
            var pool = new SimplePool<PoolableMonoBehaviour>(() => UnityEngine.Object.Instantiate(prefab), 3);
            pool.OnStartPooling();
            var handed = new[] { pool.Get(), pool.Get() };
            // Ending the round keeps the handed-out instances first in Instances, in Get order,
            // and deactivates the one that was left over.
            pool.OnEndPooling();
            Assert.Equal(pool.Instances.Take(2), handed);
            Assert.False(pool.Instances[2].gameObject.activeSelf);
            pool.OnStartPooling();
            // A new round starts handing out from the first instance again, and no fourth instance
            // is created.
            Assert.Same(handed[0], pool.Get());
            Assert.Equal(3, pool.Instances.Count);
        }

        [Fact]
        public void BatchPoolReusesItsInstancesAndPutsAwayTheRest()
        {
            Play.Fresh();
            var pool = new BatchPool<EnvironmentElement>(new[] { Prefab<EnvironmentElement>("rock") }, 3);
            pool.OnStartPooling();
            var used = new[] { pool.Get(), pool.Get() };
            pool.OnEndPooling();
            // "(Clone)" is the name Unity gives an Instantiate copy; only the two clones taken
            // this round may stay active.
            Assert.Equal(2, EngineHost.Objects.Count(o => o.activeSelf && o.name == "rock(Clone)"));
            pool.OnStartPooling();
            var again = new[] { pool.Get(), pool.Get(), pool.Get() };
            pool.OnEndPooling();
            // Assert.Subset(superset, subset): both earlier instances are among the three, and the
            // count below shows that only one new clone was made.
            Assert.Subset(again.ToHashSet(), used.ToHashSet());
            Assert.Equal(3, EngineHost.Objects.Count(o => o.name == "rock(Clone)"));
        }

        [Fact]
        public void ColorInterpolatorReversesAFadeMidwayFromTheMirroredProgress()
        {
            var fade = new ColorInterpolator(Color.Lerp);
            fade.FadeIn(Color.black, Color.white);
            var before = fade.Interpolate(0.3f);
            // Reversing partway resumes from the current color: 0.3 into the fade-in leaves 0.7 to
            // go, so Interpolate(0) repeats that color and a further 0.7 reaches black (red below
            // 0.001).
            fade.FadeOut(Color.black, Color.white);
            Assert.Equal(before, fade.Interpolate(0f));
            Assert.True(fade.Interpolate(0.7f).r < 0.001f);
            Assert.True(fade.IsInterpolated);
        }

        [Fact]
        public void GetRandomByParameterGivesMinusOneOrOnlyMatchingIndexes()
        {
            var values = new[] { 1, 2, 3, 4, 5, 6 };
            // No element passes the predicate, so the result is -1.
            Assert.Equal(-1, values.GetRandomByParameter(v => v > 6));
            // It returns indexes, not values: the even values 2, 4, 6 sit at indexes 1, 3, 5, and
            // 200 draws make it near certain that all three appear.
            var picked = Enumerable.Range(0, 200).Select(_ => values.GetRandomByParameter(v => v % 2 == 0)).Distinct().OrderBy(i => i);
            Assert.Equal(new[] { 1, 3, 5 }, picked);
        }
    }
}
