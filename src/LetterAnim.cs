/*
 * Drives a letter tile's animator and layout. Its public methods fire triggers for ownership
 * changes, scoring, rack validation and bad words. Other methods record from/to positions and
 * scales that Update interpolates while the matching public step field is above zero, so whatever
 * sets those fields controls progress. ReturnToRack and FakeDragAndDropToTarget reparent the
 * RectTransform and record endpoints. RetrunedToRack, called from ReturnToRackAnimationBehavior on
 * state exit, and OnFinished restore stretch anchors. OnFinished also hands a dragged letter to
 * its target cell.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class LetterAnim : AnimBehavior
{
	[SerializeField]
	protected Graphic _graphicsForTempAnimation;

	public bool wasStollen;

	private Vector3 _toPosition;
	private Vector3 _fromPosition;

	private Vector2 _toAnchoredPosition;
	private Vector2 _fromAnchoredPosition;

	/// <summary>
	/// These are the Lerp factors. A value above zero turns on the matching interpolation in
	/// Update, and a value of 1 places the letter at its target.
	/// </summary>
	public float _translationStep;
	public float _translationAnchoredStep;

	private Vector3 _fromScale;
	private Vector3 _toScale;
	public float _scaleStep;

	private CellContainer _draggingTo;

	void Update()
	{
		if(_animateTranslation)
			TranslationAnimation();
		if(_animateScale)
			TranslationScale();

		if(_animateAnchoredTranslation)
			TranslationAnchoredAnimation();
	}

	/// <summary>
	/// ORANGE maps to the ST_Yellow trigger. Any color not listed fires nothing.
	/// </summary>
	public void ChangeOwner(wordox.globals.EPlayerColor toColor)
	{
		switch(toColor)
		{
		case wordox.globals.EPlayerColor.BLUE:
			AddTrigger(ST_Blue);
			break;
		case wordox.globals.EPlayerColor.GREEN:
			AddTrigger(ST_Green);
			break;
		case wordox.globals.EPlayerColor.ORANGE:
			AddTrigger(ST_Yellow);
			break;
		case wordox.globals.EPlayerColor.PINK:
			AddTrigger(ST_Pink);
			break;
		}
	}

	public void StollenBy(wordox.globals.EPlayerColor toColor)
	{
		wasStollen = true;

		switch(toColor)
		{
		case wordox.globals.EPlayerColor.BLUE:
			AddTrigger(ST_Blue);
			break;
		case wordox.globals.EPlayerColor.GREEN:
			AddTrigger(ST_Green);
			break;
		case wordox.globals.EPlayerColor.ORANGE:
			AddTrigger(ST_Yellow);
			break;
		case wordox.globals.EPlayerColor.PINK:
			AddTrigger(ST_Pink);
			break;
		}
	}

	public void LetterAddPoint()
	{
		AddTrigger(AddPoint);
	}

	public void SetLetterState(string state)
	{
		_anim.SetTrigger(state);
	}

	public void ValidateOnRack()
	{
		AddTrigger(Rack);
	}

	public void RackReseted()
	{
		AddTrigger(RackExit);
	}

	public void InitColor(wordox.globals.EPlayerColor toColor)
	{
		LetterColorAnimHelper.InitColor(toColor,_anim);

	}

	public void AddToBadWord()
	{
		AddTrigger(BadWord);
	}

	private bool _animateTranslation { get { return _translationStep > 0;} }
	private bool _animateAnchoredTranslation { get { return _translationAnchoredStep > 0;} }
	private bool _animateScale { get { return _scaleStep > 0;} }

	private void TranslationAnimation()
	{
		gameObject.transform.position = Vector3.Lerp(_fromPosition,_toPosition,_translationStep);
	}

	private void TranslationAnchoredAnimation()
	{
		(gameObject.transform as RectTransform).anchoredPosition = Vector2.Lerp(_fromAnchoredPosition,_toAnchoredPosition,_translationAnchoredStep);
	}

	private void TranslationScale()
	{
		gameObject.transform.localScale = Vector3.Lerp(_fromScale,_toScale,_scaleStep);
	}

	public void ReturnToRack(CellContainer rackCell)
	{
		RectTransform rect = transform as RectTransform;
		RectTransform rackRect = rackCell.gameObject.transform as RectTransform;
		// The starting scale is the letter's size relative to the rack cell. For example, a
		// 100x100 letter returning to a 50x50 cell starts at scale (2,2,1) and shrinks to 1.
		_fromScale = new Vector3(rect.rect.width / rackRect.rect.width,rect.rect.height / rackRect.rect.height,1);
		_toScale = new Vector3(1,1,1);

		rect.anchorMin = new Vector2(.5f,.5f);
		rect.anchorMax = new Vector2(.5f,.5f);

		// Resizes the rect to the rack cell around a centered anchor, so applying _fromScale
		// reproduces its previous on-screen size.
		rect.offsetMin = new Vector2(-rackRect.rect.width / 2,-rackRect.rect.height / 2);
		rect.offsetMax = new	Vector2(rackRect.rect.width / 2,rackRect.rect.height / 2);

		// worldPositionStays keeps the letter where it was on screen. The anchored position read
		// next is its offset from the cell centre, and the animation moves it to zero.
		rect.SetParent(rackCell.transform, true);
		_fromAnchoredPosition = rect.anchoredPosition;
		_toAnchoredPosition = new Vector2(0,0);
		_anim.SetTrigger(GotoToRack);
	}

	public void RetrunedToRack()
	{
		RectTransform rect = transform as RectTransform;
		// Restores stretch anchors with zero offsets so the letter fills its parent cell, and
		// resets the scale used by the return animation.
		rect.anchorMin = new Vector2(0,0);
		rect.anchorMax = new Vector2(1,1);
		rect.offsetMin = new Vector2(0,0);
		rect.offsetMax = new Vector2(0,0);
		rect.localScale = new Vector3(1,1,1);
	}

	public void FakeDragAndDropToTarget(CellContainer dragTo,Transform layer)
	{
		_draggingTo = dragTo;
		CellContainer currentCell = GetComponent<LetterObject>().container;
		RectTransform rect = transform as RectTransform;
		RectTransform fromRect = currentCell.transform as RectTransform;
		RectTransform toRect = dragTo.transform as RectTransform;

		// The letter leaves its current cell before it moves, and is added to dragTo only in
		// OnFinished.
		currentCell.RemoveLetter();

		rect.anchorMin = new Vector2(.5f,.5f);
		rect.anchorMax = new Vector2(.5f,.5f);

		rect.offsetMin = new Vector2(-fromRect.rect.width / 2,-fromRect.rect.height / 2);
		rect.offsetMax = new	Vector2(fromRect.rect.width / 2,fromRect.rect.height / 2);

		// Parents the letter under the layer to capture its start, then into the target at zero
		// anchored position, then back under the layer to read the target in layer space, and
		// finally restores the start.
		rect.SetParent(layer, true);
		_fromAnchoredPosition = rect.anchoredPosition;
		rect.SetParent(toRect,false);
		rect.anchoredPosition = new Vector2(0,0);
		rect.SetParent(layer, true);
		_toAnchoredPosition = rect.anchoredPosition;
		rect.anchoredPosition = _fromAnchoredPosition;

		_fromScale = transform.localScale;
		// The target scale is the size ratio between the cells. For example, moving from a 50-wide
		// cell to a 100-wide cell scales to 2.
		_toScale = new Vector3(toRect.rect.width / fromRect.rect.width,toRect.rect.height / fromRect.rect.height,1);

		AddTrigger(DragAndDrop);
	}

	override public void OnFinished()
	{
		base.OnFinished();
		if(_draggingTo != null)
		{		
			Svc<SvcSound>.Instance.OnDropLetterOnBoard();

			RectTransform rect = transform as RectTransform;
			rect.anchorMin = new Vector2(0,0);
			rect.anchorMax = new Vector2(1,1);
			rect.localScale = new Vector3(1,1,1);

			_draggingTo.AddLetter(GetComponent<LetterObject>());
			// Cleared so that a later OnFinished does not add the letter again.
			_draggingTo = null;
		}
	}

	private static  int ST_Blue = Animator.StringToHash("ST_Blue");
	private static  int ST_Green = Animator.StringToHash("ST_Green");
	private static  int ST_Pink = Animator.StringToHash("ST_Pink");
	private static  int ST_Yellow = Animator.StringToHash("ST_Yellow");

	private static  int AddPoint = Animator.StringToHash("AddPoint");
	private static  int Rack = Animator.StringToHash("ValidateOnRack");
	private static int RackSwap = Animator.StringToHash("RackSwap");
	private static int BadWord = Animator.StringToHash("BadWord");
	private static int RackExit = Animator.StringToHash("RackExit");
	private static int DragAndDrop = Animator.StringToHash("DragAndDrop");

	private static int GotoToRack = Animator.StringToHash("ReturnToRack");

	public void Swap(Transform transform,Transform toTransform)
	{
		// The current position becomes the end point. The letter then jumps by the offset between
		// the two transforms and slides back as the step advances. The parameter named transform
		// hides the component property, so gameObject.transform is used instead.
		_toPosition = gameObject.transform.position;
		Vector3 diff = transform.position - toTransform.position;
		Vector3 newPos = gameObject.transform.position;
		if(diff.sqrMagnitude > 0)
		{
			_anim.SetTrigger(RackSwap);
			gameObject.transform.position = newPos + diff;
			_fromPosition = gameObject.transform.position;
		}
	}
}
