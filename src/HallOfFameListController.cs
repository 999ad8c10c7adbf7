/*
 * Feeds an EnhancedScroller with hall-of-fame players, one cell of fixed width per entry. The list
 * is reordered whenever data is set and whenever the component is disabled. Reordering draws a
 * fresh random key for each non-null entry and sorts with SortFunction. Recycled cells have their
 * player data cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using EnhancedUI.EnhancedScroller;
using wordox.model.dto;

// COMPONENT THAT CREATE THE HALL OF FAME LIST
public class HallOfFameListController : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField]
    [Header("Text")]
    Text _title;

    [SerializeField]
    [Header("scroller")]
    EnhancedScroller _scroller;
    [SerializeField]
    HallOfFamePlayerController _playerPrefab;
    #region Scroller

    /// <summary>
    /// The comparer delegate is built once in the constructor rather than on every sort.
    /// </summary>
    Comparison<HallOfFamePlayerInfoDto> sortFunc;
    /// <summary>
    /// Filled in ShuffleData just before sorting. SortFunction looks up keys only for non-null,
    /// unseen entries, and all of those received a key. The same DTO instance listed twice shares
    /// one key.
    /// </summary>
    private readonly Dictionary<HallOfFamePlayerInfoDto, float> _sortKeys = new Dictionary<HallOfFamePlayerInfoDto, float>();
    private float _cellWidth;

    public HallOfFameListController()
    {
        sortFunc = SortFunction;
    }
    #endregion

    private List<HallOfFamePlayerInfoDto> _data;

    public string titleKey
    {
        set
        {
            _title.text = Localization.Localize(value);
        }
    }

    public List<HallOfFamePlayerInfoDto> data
    {
        set
        {
            // Keeps the caller's list itself, which ShuffleData then sorts in place.
            _data = value;

            ShuffleData();
        }
    }
    #region Unity Callbacks
    public void Start()
    {
        // The width is read once from the prefab's RectTransform, and every cell uses it.
        _cellWidth = (_playerPrefab.transform as RectTransform).rect.width;
        _scroller.Delegate = this;
        _scroller.cellViewWillRecycle += OnCellRecycled;
    }

    public void Destroy()
    {
        // Removes the recycle handler added in Start.
        _scroller.cellViewWillRecycle -= OnCellRecycled;
    }

    public void OnDisable()
    {
        ShuffleData();
    }
    #endregion

    #region EnhancedScroller delegate

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data == null ? 0 : _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return _cellWidth;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        HallOfFamePlayerInfoDto playerData = _data[dataIndex];
        // EnhancedScroller hands back a recycled view of the prefab's type or creates a new one.
        // Setting playerData then fills it.
        HallOfFamePlayerController playerCtrler = scroller.GetCellView(_playerPrefab) as HallOfFamePlayerController;
        playerCtrler.playerData = playerData;

        return playerCtrler;
    }

    public void OnCellRecycled(EnhancedScrollerCellView cell)
    {
        HallOfFamePlayerController playerCtlrer = cell as HallOfFamePlayerController;
        // Setting null makes the cell drop its texture listener, clear its avatar and hide itself.
        playerCtlrer.playerData = null;
    }
    #endregion

    private void ShuffleData()
    {
        if (_data == null)
        {
            return;
        }

        _sortKeys.Clear();
        foreach (HallOfFamePlayerInfoDto p in _data)
        {
            if (p != null)
            {
                // Random.value is a float from 0 to 1.
                _sortKeys[p] = UnityEngine.Random.value;
            }
        }
        _data.Sort(sortFunc);
        // Reloading makes the scroller request its cells again in the new order.
        _scroller.ReloadData();
    }

    /// <summary>
    /// Replays already seen and null entries go last. The rest are ordered at random, using
    /// keys drawn once per sort so the comparer stays consistent.
    /// </summary>
    private int SortFunction(HallOfFamePlayerInfoDto p1, HallOfFamePlayerInfoDto p2)
    {
        SvcHallOfFame hofSvc = Svc<SvcHallOfFame>.Instance;

        bool last1 = p1 == null || hofSvc.AlreadySeen( p1.lastGameId );
        bool last2 = p2 == null || hofSvc.AlreadySeen( p2.lastGameId );
        if (last1 != last2)
        {
            // For example, when p1's replay was already seen and p2's was not, the result is 1 and
            // p1 sorts after p2.
            return last1 ? 1 : -1;
        }
        if (last1)
        {
            // Two entries that both go last compare as equal. List.Sort is not stable, so their
            // relative order can change.
            return 0;
        }
        return _sortKeys[p1].CompareTo(_sortKeys[p2]);
    }
}
