/*
 * Plays the animated intro that presents both players' names, scores, level pictures and medals,
 * and signals when it has finished. `SetDataForPlayer1` and `SetDataForPlayer2` fill the panels
 * and set color triggers, `StartAnim` starts the intro, and `AnimationEnded(0)` raises the
 * finished event. The Animator is fetched in `Start`, so all of these must be called afterwards.
 */
using wordox.model;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using wordox.model.dto;
using com.selrilio.core.services;

public class IntroController : MonoBehaviour
{
  [SerializeField]
  private PlayerImageController _playerLeftController;
  [SerializeField]
  private PlayerImageController _playerRightController;
  [SerializeField]
  private Text _playerLeftName;
  [SerializeField]
  private Text _playerLeftScore;
  
  [SerializeField]
  private Text _playerRightName;
  [SerializeField]
  private Text _playerRightScore;
  
  Animator _animator;
  
  /// <summary>
  /// Parameter names are hashed once and shared by every instance instead of being hashed on each
  /// call.
  /// </summary>
  private static int READY_KEY = Animator.StringToHash("Ready");
  private static int OUTRO_KEY = Animator.StringToHash("Outro");
  private static int WINNER_IS_1 = Animator.StringToHash("1Win");
  
  [SerializeField]
  private UnityEngine.Events.UnityEvent _onIntroFinished;
  
  public void StartAnim()
  {
    _animator.SetTrigger(READY_KEY);
  }
  
  public void AnimationEnded(int i)
  {
    // Only 0 signals the end of the intro; 1 and other values do nothing.
    if(i == 0) {
      _onIntroFinished.Invoke();
    }
    else if(i == 1) {
      // END
    }
  }
  
  public void PlayOutro()
  {
    // Re-enabled first because the outro trigger has no effect on a disabled Animator.
    _animator.enabled = true;
    _animator.SetTrigger(OUTRO_KEY);
  }
  
  private void Start() {
    _animator = this.GetComponent<Animator>();
  }

  public void SetDataForPlayer1( string name, string pictureUrl, int level, string publicId, string color, int score, bool win)
  {
    _playerLeftName.text = name;
    _playerLeftScore.text = score + "";
    _playerLeftController.SetWithUrlLevelMedal(pictureUrl, level, 
    Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(publicId));
    // The trigger name joins the side and the color, e.g. color "Red" gives "1Red"; the Animator
    // must contain such a trigger.
    _animator.SetTrigger("1"+color);
    // The winner flag is set only from the left player's data; player 2's `win` argument is not
    // used.
    _animator.SetBool(WINNER_IS_1, win);
  }

  public void SetDataForPlayer2( string name, string pictureUrl, int level, string publicId, string color, int score, bool win)
  {
    _playerRightName.text = name;
    _playerRightScore.text = score + "";
    _playerRightController.SetWithUrlLevelMedal(pictureUrl, level, 
    Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(publicId));
    _animator.SetTrigger("2"+color);
  }
}
