/*
 * Fades a panel in when it is enabled and marks the new-player screen as seen, then slides an
 * optional arrow up into view. Awake zeroes both alphas so the first fades start from transparent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using wordox.model.dto;

[RequireComponent(typeof(CanvasGroup))]
public class CtrlerPanelNewPlayer : MonoBehaviour {

	private CanvasGroup _canvas;

	[SerializeField]
	private GameObject _arrowContainer;

	private void Awake() {
		_canvas = GetComponent<CanvasGroup>();
		_canvas.alpha = 0;
		if (_arrowContainer != null) _arrowContainer.GetComponent<CanvasGroup>().alpha=0;
	}

	void OnEnable(){
		wordox.utils.UserPreferenceUtils.HasSeenNewPlayerScreen = true;
		Tweener fade = _canvas.DOFade(1f, 0.6f).SetDelay(1.5f).SetEase(DG.Tweening.Ease.Linear);
		if(_arrowContainer!=null){
			fade.OnComplete(delegate {
				float arrowContainerHeight=_arrowContainer.GetComponent<LayoutElement>().minHeight;
				Vector3 pos=_arrowContainer.transform.localPosition;
				// The arrow starts three of its minimum heights below and rises to three quarters
				// of one. With minHeight 40, it moves from y -120 to y -30 over one second.
				pos.y = -arrowContainerHeight*3;
				_arrowContainer.transform.localPosition=pos;
				_arrowContainer.GetComponent<CanvasGroup>().DOFade(1f, 0.2f).SetDelay(0.1f).SetEase(DG.Tweening.Ease.Linear);
				_arrowContainer.transform.DOLocalMoveY(-arrowContainerHeight*0.75f, 1f, false).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutQuint);
			});
		}
	}

	public void OnClickNewParty() {
		// The first game is started directly only when ShowTutoIfNeeded returns false.
		if (!TutorialView.ShowTutoIfNeeded("PlayFirstGame", null)) PlayFirstGame();
	}

	private static void PlayFirstGame() {
		WordoxAppRoot.root.gameLauncher.createDefaultBetAndWin(null);
	}
}
