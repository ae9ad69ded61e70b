/*
 * Reuses prefab instances across repeated rebuilds of a set of child objects. Each rebuild calls
 * Mark, then AddTo once per item, then Trim; instances are handed out in list order, and Trim
 * detaches and deactivates the ones used in the previous pass but not this one, keeping them for
 * later reuse. Count and enumeration cover only the instances handed out in the current pass.
 */
using System.Collections;
using System.Collections.Generic;

namespace drataVio.core
{
    public static class GOPool
    {
        public static GOPool<T> Create<T>(T prefab) where T : UnityEngine.MonoBehaviour {
            return new GOPool<T>(prefab);
        }
    }

    public sealed class GOPool<T> : IEnumerable<T> where T : UnityEngine.MonoBehaviour
    {
        private readonly T _prefab;
        private readonly List<T> _objects;
        private int _numInUse;
        /// <summary>
        /// -1 means no Mark is pending; otherwise it holds the in-use count from before the last
        /// Mark.
        /// </summary>
        private int _prevNumInUse;
        
        public GOPool(T prefab) {
            _prefab = prefab;
            _objects = new List<T>();
            _numInUse = 0;
            _prevNumInUse = -1;
        }

        public T AddTo(UnityEngine.GameObject container) {
            T go;
            // Relies on _numInUse <= _objects.Count; SetAsLastSibling makes hierarchy order follow
            // the order of AddTo calls.
            if (_numInUse < _objects.Count) { // reuse
                go = _objects[_numInUse];
                go.transform.SetParent(container.transform, false);
                go.transform.SetAsLastSibling();
                go.SetActive(true);
            } else if (_numInUse == _objects.Count) { // add
                go = UnityEngine.Object.Instantiate(_prefab, container.transform, false);
                go.transform.SetAsLastSibling();
                _objects.Add(go);
            } else {
                throw new System.InvalidOperationException("numInUse = " + _numInUse + ", _objects.Count = " + _objects.Count);
            }
            _numInUse++;
            return go;
        }
        
        public T AddTo(UnityEngine.Component container) {
            return AddTo(container.gameObject);
        }

        public void Mark() {
            if (_prevNumInUse != -1) {
                // Only warns; the pending count is replaced by the current one.
                UnityEngine.Debug.LogWarning("Mark() w/o Trim()");
            }
            _prevNumInUse = _numInUse;
            _numInUse = 0;
        }

        public void Trim() {
            if (_prevNumInUse == -1) {
                throw new System.InvalidOperationException("Trim() w/o Mark()");
            }
            // E.g. 5 used before Mark and 3 after: indices 3 and 4 are detached to the scene root
            // and hidden; if this pass used more, the loop does nothing.
            for (var i = _numInUse; i < _prevNumInUse; i++) {
                _objects[i].transform.SetParent(null, false);
                _objects[i].SetActive(false);
            }
            _prevNumInUse = -1;
        }
        
        public int Count => _numInUse;

        public IEnumerator<T> GetEnumerator() {
            // The enumerator copies the current in-use count, so items added later are not
            // visited.
            return new GOPoolEnumerator(_objects, _numInUse);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return new GOPoolEnumerator(_objects, _numInUse);
        }

        private sealed class GOPoolEnumerator : IEnumerator<T>
        {
            readonly List<T> _objects;
            readonly int _numInUse;
            int _index;

            public GOPoolEnumerator(List<T> objects, int numInUse) {
                _objects = objects;
                _numInUse = numInUse;
                _index = -1;
            }

            public bool MoveNext() {
                return ++_index < _numInUse;
            }

            public void Reset() {
                _index = -1;
            }

            public void Dispose() {}

            public T Current => _objects[_index];

            object IEnumerator.Current => _objects[_index];
        }
    }
}
