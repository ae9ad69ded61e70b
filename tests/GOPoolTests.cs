/*
 * Exercises GOPool's rebuild cycle. Mark starts a pass, AddTo hands out pooled items in their
 * earlier order before making new ones from the prefab under the given parent, and Trim ends the
 * pass. The pool then keeps only the items handed out since Mark.
 */
using System;
using System.Linq;
using drataVio.core;
using prefabs;
using UnityEngine;
using Xunit;

namespace tests
{
    public class GOPoolTests
    {
        // A rebuild with fewer items reuses the first ones and hides the rest; a larger one reuses them all.
        [Fact]
        public void MarkAddToTrimReusesAndHidesTheLeftovers()
        {
            var prefabs = new GameObject("Prefabs");
            // The prefab sits under an inactive parent, so the template is not active in the
            // scene.
            prefabs.SetActive(false);
            var prefab = new GameObject("Row").AddComponent<FullscreenWindow>();
            prefab.transform.SetParent(prefabs.transform, false);
            var list = new GameObject("List");
            GOPool<FullscreenWindow> pool = GOPool.Create(prefab);

            pool.Mark();
            FullscreenWindow[] first = { pool.AddTo(list), pool.AddTo(list), pool.AddTo(list) };
            pool.Trim();
            Assert.Equal(3, list.transform.childCount);

            pool.Mark();
            Assert.Same(first[0], pool.AddTo(list));
            pool.Trim();
            Assert.Equal(1, pool.Count);
            Assert.Equal(new[] { first[0] }, pool.ToArray());
            // Only one child remains although the third item still exists inactive, so trimmed
            // items are taken out of the list as well as hidden.
            Assert.Equal(1, list.transform.childCount);
            Assert.False(first[2].gameObject.activeSelf);

            pool.Mark();
            for (int i = 0; i < 4; i++)
            {
                pool.AddTo(list);
            }
            pool.Trim();
            // With four added, the first three are the old items in the same order and the fourth
            // is new; the hidden third item is active again.
            Assert.Equal(first, pool.Take(3));
            Assert.True(first[2].gameObject.activeSelf);
            Assert.Equal(4, list.transform.childCount);

            // A Trim with no Mark before it throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => pool.Trim());
            UnityEngine.Object.Destroy(list);
            UnityEngine.Object.Destroy(prefabs);
            foreach (FullscreenWindow row in first)
            {
                UnityEngine.Object.Destroy(row.gameObject);
            }
        }
    }
}
