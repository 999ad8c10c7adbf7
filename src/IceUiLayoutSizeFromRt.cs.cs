/*
 * A layout element whose min and preferred sizes copy the current rect size of another
 * RectTransform, so layout groups size this object like that source. An inspector flag can also
 * exclude it from layout entirely.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode()]
[RequireComponent(typeof(RectTransform))]
public class IceUiLayoutSizeFromRt : UIBehaviour, ILayoutElement, ILayoutIgnorer
{
	#region Inspector serializable fields
	///////////////////////////////////////////////////////////////////////////
	////////////////////////// Inspector serializable fields //////////////////
	///////////////////////////////////////////////////////////////////////////
	[SerializeField()] protected bool _isIgnoreLayout;

	[SerializeField()] protected RectTransform _rtFromTakeSize;
	#endregion

	#region ILayoutElement interface methods and properties
	///////////////////////////////////////////////////////////////////////////
	/////////////////  ILayoutElement interface methods and properties  //////
	///////////////////////////////////////////////////////////////////////////
	public virtual float flexibleHeight {
		// -1 tells Unity's layout system that this element reports no flexible size on either
		// axis.
		get {
			return -1;
		}
	}
	
	public virtual float flexibleWidth {
		get {
			return -1;
		}
	}
	
	public virtual bool ignoreLayout {
		get {
			return _isIgnoreLayout;
		}
	}

	/// <summary>
	/// Priority 1 makes these values win over priority-0 layout elements on the same object, such
	/// as default UI graphics.
	/// </summary>
	public virtual int layoutPriority {
		get {
			return 1;
		}
	}

	/// <summary>
	/// Requires _rtFromTakeSize to be assigned. The size is read at query time, so it reflects the
	/// source rect as it stands when the layout is computed.
	/// </summary>
	public virtual float minHeight {
		get {
			return _rtFromTakeSize.rect.size.y;
		}
	}
	
	public virtual float minWidth {
		get {
			return _rtFromTakeSize.rect.size.x;
		}
	}
	
	public virtual float preferredHeight {
		get {
			return _rtFromTakeSize.rect.size.y;
		}
	}
	
	public virtual float preferredWidth {
		get {
			return _rtFromTakeSize.rect.size.x;
		}
	}

	/// <summary>
	/// Nothing is cached here, because every size getter reads the source rect live.
	/// </summary>
	public virtual void CalculateLayoutInputHorizontal() {
	}

	public virtual void CalculateLayoutInputVertical() {
	}
	#endregion
}
