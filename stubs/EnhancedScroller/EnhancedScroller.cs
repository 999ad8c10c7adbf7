// Stand-in for EnhancedScroller: a list on a ScrollRect whose delegate supplies the cell views; every cell is created and laid out on ReloadData (no virtualisation).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);

		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public int dataIndex;

		/// <summary>True while the cell is laid out in the scroller.</summary>
		public bool active;
	}

	[RequireComponent(typeof(ScrollRect))]
	public class EnhancedScroller : MonoBehaviour
	{
		public enum CellViewPositionEnum { Before, After }

		private IEnhancedScrollerDelegate _delegate;
		private bool _reloadData;

		/// <summary>A new delegate has the cells reloaded from it at the next frame.</summary>
		public IEnhancedScrollerDelegate Delegate
		{
			get { return _delegate; }
			set
			{
				_delegate = value;
				_reloadData = true;
			}
		}
		public ScrollerScrolledDelegate scrollerScrolled;
		public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
		public CellViewWillRecycleDelegate cellViewWillRecycle;

		private readonly List<EnhancedScrollerCellView> _cells = new List<EnhancedScrollerCellView>();
		private readonly List<float> _offsets = new List<float>();
		private readonly List<float> _sizes = new List<float>();
		private ScrollRect _scrollRect;

		public ScrollRect ScrollRect
		{
			get { return _scrollRect != null ? _scrollRect : (_scrollRect = GetComponent<ScrollRect>()); }
		}

		private bool Vertical { get { return ScrollRect.vertical; } }

		/// <summary>Speed along the scroll axis, positive towards later cells.</summary>
		public float LinearVelocity
		{
			get { return Vertical ? ScrollRect.velocity.y : -ScrollRect.velocity.x; }
		}

		/// <summary>Size of the visible area along the scroll axis.</summary>
		public float ScrollRectSize
		{
			get
			{
				Rect r = (ScrollRect.transform as RectTransform).rect;
				return Vertical ? r.height : r.width;
			}
		}

		/// <summary>Distance scrolled from the first cell.</summary>
		public float ScrollPosition
		{
			get
			{
				Vector2 p = ScrollRect.content.anchoredPosition;
				return Vertical ? p.y : -p.x;
			}
			set
			{
				Vector2 p = ScrollRect.content.anchoredPosition;
				if (Vertical) p.y = value;
				else p.x = -value;
				ScrollRect.content.anchoredPosition = p;
				if (scrollerScrolled != null) scrollerScrolled(this, ScrollRect.normalizedPosition, value);
			}
		}

		/// <summary>Index of the first cell visible at the current scroll position.</summary>
		public int StartDataIndex
		{
			get
			{
				float pos = ScrollPosition;
				for (int i = 0; i < _offsets.Count; i++)
				{
					if (_offsets[i] + _sizes[i] > pos) return i;
				}
				return _offsets.Count > 0 ? _offsets.Count - 1 : 0;
			}
		}

		void Update()
		{
			if (_reloadData) ReloadData();
		}

		/// <summary>Recycles the current cells, then asks the delegate for every cell and lays them out one after another under the content.</summary>
		public void ReloadData()
		{
			foreach (EnhancedScrollerCellView old in _cells)
			{
				old.active = false;
				if (cellViewWillRecycle != null) cellViewWillRecycle(old);
				Destroy(old.gameObject);
			}
			_reloadData = false;
			_cells.Clear();
			_offsets.Clear();
			_sizes.Clear();
			if (Delegate == null) return;
			RectTransform content = ScrollRect.content;
			float offset = 0f;
			int count = Delegate.GetNumberOfCells(this);
			for (int i = 0; i < count; i++)
			{
				float size = Delegate.GetCellViewSize(this, i);
				EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
				_offsets.Add(offset);
				_sizes.Add(size);
				if (cell != null)
				{
					cell.transform.SetParent(content, false);
					RectTransform rt = cell.transform as RectTransform;
					if (rt != null)
					{
						Vector2 s = rt.sizeDelta;
						if (Vertical) { s.y = size; rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -offset); }
						else { s.x = size; rt.anchoredPosition = new Vector2(offset, rt.anchoredPosition.y); }
						rt.sizeDelta = s;
					}
					cell.dataIndex = i;
					cell.active = true;
					_cells.Add(cell);
					if (cellViewVisibilityChanged != null) cellViewVisibilityChanged(cell);
				}
				offset += size;
			}
			Vector2 cs = content.sizeDelta;
			if (Vertical) cs.y = offset;
			else cs.x = offset;
			content.sizeDelta = cs;
		}

		/// <summary>A new instance of the prefab, to be returned from the delegate's GetCellView.</summary>
		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			EnhancedScrollerCellView cell = Instantiate(cellPrefab.gameObject).GetComponent<EnhancedScrollerCellView>();
			cell.gameObject.SetActive(true);
			return cell;
		}

		/// <summary>Scroll position where the cell starts (Before) or ends (After).</summary>
		public float GetScrollPositionForCellViewIndex(int cellViewIndex, CellViewPositionEnum insertPosition)
		{
			if (cellViewIndex < 0 || cellViewIndex >= _offsets.Count) return 0f;
			return _offsets[cellViewIndex] + (insertPosition == CellViewPositionEnum.After ? _sizes[cellViewIndex] : 0f);
		}

		/// <summary>Scrolls so that the point cellOffset (0–1) along the cell sits at scrollerOffset (0–1) of the visible area.</summary>
		public void JumpToDataIndex(int dataIndex, float scrollerOffset, float cellOffset)
		{
			if (dataIndex < 0 || dataIndex >= _offsets.Count) return;
			ScrollPosition = _offsets[dataIndex] + cellOffset * _sizes[dataIndex] - scrollerOffset * ScrollRectSize;
		}
	}
}
