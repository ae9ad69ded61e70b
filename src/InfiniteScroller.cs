/*
 * Shows an array of any length in a ScrollRect with a fixed ring of row objects, one more than the
 * viewport holds, which are moved and rebound as the content scrolls. Init builds the ring from
 * the content's children, cloning the first child as needed. SetData or AddData then size the
 * content to one row per element, and PrepareItems places the ring at the current scroll position.
 * Update recycles rows between the ends of the ring through Render. Subclasses learn through OnEod
 * or OnNotEod whether the last element is within the ring.
 */
using System;
using System.Collections;
using drataVio.core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Non-generic base, so Entry.Init can receive the scroller without knowing T; the attribute makes
/// Unity add a ScrollRect alongside it.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public abstract class InfiniteScroller : UIBehaviour
{
}

public abstract class InfiniteScroller<T> : InfiniteScroller
{
    #region private vars
    private T[] _data = new T[0];
    protected T[] data
    {
        get { return _data; }
    }

    private RectTransform _contentTx;
    /// <summary>
    /// Minus the first child's height, so a row index times this value gives that row's y: 100-unit
    /// rows give -100, and row 3 sits at -300.
    /// </summary>
    private float _prefabHeight;
    /// <summary>
    /// Positive reciprocal of the row height, 0.01 for 100-unit rows, used to turn lengths into row
    /// counts.
    /// </summary>
    private float _invertedPrefabHeight;
    private Item[] _items;
    private ScrollRect _scrollRect;
    /// <summary>
    /// Data index of the top row; it goes below zero during overscroll, where Render hides the row.
    /// </summary>
    private int _modelIndex;
    private float _contentPos;
    /// <summary>
    /// Ring slot of the top row; the slot before it in ring order holds the bottom row.
    /// </summary>
    private int _itemsIndex;
    #endregion

    #region events
    protected override void OnRectTransformDimensionsChange()
    {
        if (!_scrollRect || !gameObject.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(MaybeResize());
    }

    private IEnumerator MaybeResize()
    {
        // Waits out the canvas layout pass, so the viewport height read below is final.
        while (CanvasUpdateRegistry.IsRebuildingLayout())
        {
            yield return null;
        }
        float scrollerHeight = _scrollRect.viewport ? _scrollRect.viewport.rect.height : (transform as RectTransform).rect.height;
        int numRequired = Mathf.CeilToInt(scrollerHeight * _invertedPrefabHeight) + 1;
        if (numRequired <= _items.Length)
        {
            Debug.Log("numRequired = " + numRequired + " <= _items.Length = " + _items.Length);
            yield break;
        }
        int numPooled = _items.Length;
        Array.Resize(ref _items, numRequired);
        // Rows the content already holds beyond the old pool are taken into use before any clone.
        for (var i = numPooled; i < Math.Min(numRequired, _contentTx.childCount); ++i)
        {
            _items[i] = new Item(_contentTx.GetChild(i), this);
        }
        FillEmUp(numRequired, _contentTx.childCount, _items[0]);
        PrepareItems();
    }

    private void FillEmUp(int numRequired, int numChildren, Item firstItem)
    {
        for (var i = numChildren; i < numRequired; ++i)
        {
            _items[i] = new Item(Instantiate(firstItem.tx, _contentTx, false), this);
        }

        for (var i = numRequired; i < numChildren; ++i)
        {
            _contentTx.GetChild(i).SetActive(false);
        }
    }

    protected override void Start()
    {
        Init();
    }

    private void Init()
    {
        if (_scrollRect == null)
        {
            _scrollRect = GetComponent<ScrollRect>();
            // Fixes the wheel step at 30 units and keeps the sign set in the inspector.
            _scrollRect.scrollSensitivity = _scrollRect.scrollSensitivity >= 0 ? 30 : -30;
            _contentTx = _scrollRect.content;
            int numChildren = _contentTx.childCount;
            if (numChildren == 0)
            {
                // The first child is the template: its height sets the row height, and it is
                // cloned to fill the ring.
                throw new InvalidOperationException("no children");
            }

            Item firstItem = new Item(_contentTx.GetChild(0), this);
            _prefabHeight = -firstItem.tx.sizeDelta.y;
            _invertedPrefabHeight = 1f / -_prefabHeight;

            float scrollerHeight = _scrollRect.viewport ? _scrollRect.viewport.rect.height : (transform as RectTransform).rect.height;
            // A 450-unit viewport with 100-unit rows needs ceil(4.5) + 1 = 6 rows, leaving room
            // for a partly visible row at each edge.
            int numRequired = Mathf.CeilToInt(scrollerHeight * _invertedPrefabHeight) + 1;

            _items = new Item[numRequired];
            _items[0] = firstItem;
            for (var i = 1; i < Math.Min(numRequired, numChildren); ++i)
            {
                _items[i] = new Item(_contentTx.GetChild(i), this);
            }
            FillEmUp(numRequired, numChildren, firstItem);
        }
    }

    private void Render(int index, Entry e)
    {
        // Out-of-range indices hide the row: negative ones during overscroll, or ones past the end
        // of a short array.
        if (index >= 0 && index < _data.Length)
        {
            e.SetData(_data, index);
            e.SetActive(true);
        }
        else
        {
            e.SetActive(false);
        }
    }

    void Update()
    {
        var rowsMoved = false;
        // The content has scrolled more than a row past the top row, so the top row moves below
        // the bottom one. With 6 rows, _modelIndex 0 and content y 130, the test 130 > 100 sends
        // the row to y -600 showing index 6; _contentPos then becomes -100, which leaves 30 and
        // ends the loop.
        while (_contentTx.anchoredPosition.y + _contentPos > -_prefabHeight)
        {
            rowsMoved = true;
            Item itemToReuse = _items[_itemsIndex];
            itemToReuse.tx.anchoredPosition = new Vector2(0, (_items.Length + _modelIndex) * _prefabHeight);
            Render(_items.Length + _modelIndex, itemToReuse.e);
            ++_itemsIndex;
            if (_itemsIndex == _items.Length)
            {
                _itemsIndex = 0;
            }
            ++_modelIndex;
            _contentPos += _prefabHeight;
        }
        // The top row's upper edge has come into view, so the bottom row moves above it. With
        // _modelIndex 1, _contentPos -100 and content y 70, the sum is -30 < 0, so index 0 is
        // shown at y 0.
        while (_contentTx.anchoredPosition.y + _contentPos < 0)
        {
            rowsMoved = true;
            --_itemsIndex;
            if (_itemsIndex == -1)
            {
                _itemsIndex = _items.Length - 1;
            }
            --_modelIndex;
            _contentPos -= _prefabHeight;
            Item itemToReuse = _items[_itemsIndex];
            itemToReuse.tx.anchoredPosition = new Vector2(0, _modelIndex * _prefabHeight);
            Render(_modelIndex, itemToReuse.e);
        }
        if (rowsMoved)
        {
            HandleEvents();
        }
    }

    /// <summary>
    /// Handles the events. OnEod when the last item is visible, OnNotEod else
    /// </summary>
    private void HandleEvents()
    {
        // The sum is one past the bottom row's data index: 6 rows starting at index 14 over 20
        // elements give 20 >= 20, so OnEod is raised.
        if (_items.Length + _modelIndex >= _data.Length)
        {
            OnEod();
        }
        else
        {
            OnNotEod();
        }
    }

    private void PrepareItems()
    {
        _itemsIndex = 0;
        // Highest top index that keeps the whole ring inside the content: 2000 units of 100-unit
        // rows with 6 rows allow a top index of 14 at most.
        var maxModelIndexToUse = Mathf.RoundToInt(_contentTx.sizeDelta.y * _invertedPrefabHeight) - _items.Length;
        var fittingModelIndexToUse = Mathf.FloorToInt(_contentTx.anchoredPosition.y * _invertedPrefabHeight);
        // Content y 350 gives floor(3.5) = 3. The floor of 0 places arrays shorter than the ring
        // at the top, and Render hides the surplus rows.
        _modelIndex = Math.Max(Math.Min(fittingModelIndexToUse, maxModelIndexToUse), 0);
        _contentPos = _modelIndex * _prefabHeight;
        Vector2 nextPos = new Vector2(0, _contentPos);

        for (var i = 0; i < _items.Length; ++i)
        {
            Item itemToReuse = _items[i];
            itemToReuse.tx.anchoredPosition = nextPos;
            Render(i + _modelIndex, itemToReuse.e);
            nextPos.y += _prefabHeight;
        }
        HandleEvents();
    }

    private void Resize()
    {
        var newSize = _contentTx.sizeDelta;
        newSize.y = -_prefabHeight * _data.Length;
        _contentTx.sizeDelta = newSize;
        PrepareItems();
    }
    #endregion

    #region public methods
    public bool IsEmpty()
    {
        return _data.Length == 0;
    }

    public void ScrollDown()
    {
        _scrollRect.verticalNormalizedPosition = 0;
    }

    public void SetDataAndReset(T[] data)
    {
        SetData(data, true);
    }

    public void SetData(T[] data)
    {
        SetData(data, false);
    }

    private void SetData(T[] data, bool startAtFirst)
    {
        if (data == null)
        {
            throw new ArgumentException("data is null");
        }
        _data = data;
        // Builds the ring if Start has not run yet, since Resize needs it.
        Init();
        if (startAtFirst)
        {
            _scrollRect.verticalNormalizedPosition = 1;
        }
        Resize();
    }

    protected void AddData(T[] newData)
    {
        if (newData == null)
        {
            throw new ArgumentException("newData is null");
        }
        // Passed by ref so the field can be replaced with the combined array; Resize keeps the
        // current scroll position.
        drataVio.core.Utilities.AddAll(ref _data, newData);
        Resize();
    }

    #endregion

    #region listener
    /// <summary>
    /// Called after PrepareItems and after each frame in which rows moved, so it can fire
    /// repeatedly while the end stays in reach.
    /// </summary>
    protected virtual void OnEod()
    {
    }

    protected virtual void OnNotEod()
    {
    }
    #endregion

    public abstract class Entry : MonoBehaviour
    {
        public virtual void Init(InfiniteScroller scroller)
        {
        }

        public virtual void SetData(T data)
        {
        }

        /// <summary>
        /// Override this to bind using neighbouring elements; the default passes only data[index].
        /// </summary>
        public virtual void SetData(T[] data, int index)
        {
            SetData(data[index]);
        }
    }

    /// <summary>
    /// Holds a row's Entry and RectTransform. Every row object must carry an Entry, and its Init
    /// runs in the constructor.
    /// </summary>
    private struct Item
    {
        public readonly Entry e;
        public readonly RectTransform tx;

        public Item(Transform t, InfiniteScroller scroller)
        {
            e = t.GetComponent<Entry>();
            tx = t as RectTransform;
            e.Init(scroller);
        }
    }
}
