/*
 * IndicatorItem is the base for indicator symbols and calls UpdateState only when its selected
 * flag actually changes. PageIndicator stores a page count and a selected index. Setting
 * SelectedIndex clamps the value to the valid page range and raises OnItemChanged if the clamped
 * value differs from the current one. Awake builds a pool of symbols from symbolPrefab with the
 * default sizes, four at first and four per growth.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class IndicatorItem : MonoPoolObject
{
    protected bool _isSelected;

    public void SetSelectedState(bool isSelected)
    {
        // _isSelected starts false, so calling SetSelectedState(false) on a new item does not
        // trigger UpdateState.
        if (_isSelected != isSelected)
        {
            _isSelected = isSelected;
            UpdateState();
        }
    }

    protected abstract void UpdateState();
}

public class PageIndicator : MonoBehaviour
{
    public class OnChangeEvent : UnityEvent<PageIndicator>
    {

    }

    [SerializeField] protected GameObject symbolPrefab;
    [SerializeField] protected OnChangeEvent OnItemChanged = new OnChangeEvent();
    
    protected List<IndicatorItem> _symbols;
    protected List<IndicatorItem> _unselectedSymbols;
    protected IndicatorItem _selectedSymbol;
    protected MonoPooler<IndicatorItem> pooler;

    protected int _pageCount = -1;
    protected int _selectedIndex;

    public int PageCount
    {
        get { return _pageCount; }
        set
        {
            // Changing the page count stores the value only; it raises no event and does not
            // re-clamp the selected index.
            if (_pageCount != value)
            {
                _pageCount = value;
            }
        }
    }

    public int SelectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            // With 5 pages, 7 becomes 4 and -2 becomes 0; with the default count of -1 any value
            // becomes 0.
            value = Mathf.Max(0, Mathf.Min(value, _pageCount-1));
            if (_selectedIndex != value)
            {
                _selectedIndex = value;
                OnItemChanged.Invoke(this);
            }
        }
    }

    void Awake()
    {
        _unselectedSymbols = new List<IndicatorItem>();
        _symbols = new List<IndicatorItem>();
        // symbolPrefab must carry a component derived from IndicatorItem, because the pool takes
        // its template with GetComponent.
        pooler = new MonoPooler<IndicatorItem>(symbolPrefab);
    }

    protected IndicatorItem GetItem()
    {
        // autoActive defaults to true, so the returned symbol is already active.
        return pooler.NextAvailableObject();
    }

    public void Initialize(int pageCount, int selectedIndex=0)
    {
        _pageCount = pageCount;
        // Assigns the fields directly, skipping the SelectedIndex clamp and the OnItemChanged
        // event.
        _selectedIndex = selectedIndex;
    }
}
