/*
 * Builds score and bonus animations for the gameboard and hands them to the inherited animation
 * manager through AddAnim and AddTemporization. Star and score widgets are configured in the
 * Inspector, one per side, so each side has its own instance. Bonus effects are created from
 * prefabs above a letter. The order of the calls in each method is the order in which the
 * animations reach the base class.
 */
using UnityEngine;

public class GameboardAnimManager : AnimManagerBehavior {

    [Header("Global")]
    [SerializeField] private Transform _animContainer;
    public Transform animContainer {  get { return _animContainer; } }
    [Header("Score")]
    [SerializeField] private StarScoreAnim _playerStarAnim;
    [SerializeField] private StarScoreAnim _opponentStarAnim;

    [SerializeField] private ScoreAnim _playerScoreAnim;
    [SerializeField] private ScoreAnim _opponentScoreAnim;

    [SerializeField] private ScoreDiffAnim _playerScoreDiffAnim;
    [SerializeField] private ScoreDiffAnim _opponentScoreDiffAnim;

    [SerializeField] private ScoreDiffEndAnim _playerScoreDiffEndAnim;
    [SerializeField] private ScoreDiffEndAnim _opponentScoreDiffEndAnim;

    [SerializeField] private StarToScoreAnim _playerStarToScoreAnim;
    [SerializeField] private StarToScoreAnim _opponentStarToScoreAnim;

    [Header("board")]
    [SerializeField] private GameObject _bonusScorePrefab;
    [SerializeField] private GameObject _bonusStarPrefab;

	void Start () {
	}

    /// <summary>
    /// The star widget is updated with AddStar before it is added, so the added animation already
    /// includes the new star.
    /// </summary>
    public void PlayPlayerStarAnim() {
        _playerStarAnim.AddStar();
        AddAnim(_playerStarAnim);
    }

    public void PlayOpponentStarAnim() {
        _opponentStarAnim.AddStar();
        AddAnim(_opponentStarAnim);
    }

    /// <summary>
    /// Diff values include star points. If neither side's score changed, only positive star scores
    /// are played, and they are negated. Otherwise the widgets are set up first and then added in
    /// four groups, with a temporization after each: diffs, star-to-score, new scores, diff ends.
    /// </summary>
    public void PlayScoresAnim(int playerScore, int playerScoreDiff, int playerStarScore, int opponentScore, int opponentScoreDiff, int opponentStarScore) {
        if (playerScoreDiff == 0 && opponentScoreDiff == 0)
        {
            if (playerStarScore > 0)
            {
                // A positive star score is played as a negative value. For example, a star score
                // of 3 sets starToScore to -3.
                _playerStarToScoreAnim.starToScore = -playerStarScore;
                AddAnim(_playerStarToScoreAnim);
            }
            if (opponentStarScore > 0)
            {
                _opponentStarToScoreAnim.starToScore = -opponentStarScore;
                AddAnim(_opponentStarToScoreAnim);
            }
            AddTemporization();
            return;
        }

        // Here the star score is passed unchanged, even when it is zero or negative. Both
        // star-to-score animations are added further down whatever the diffs are.
        _playerStarToScoreAnim.starToScore = playerStarScore;
        if (playerScoreDiff != 0)
        {
            // The shown diff leaves out positive star points, which the star-to-score animation
            // adds later. A diff of 12 with a star score of 5 shows 7. A star score of -2 is
            // clamped to 0, so the diff stays 12.
            _playerScoreDiffAnim.diff = playerScoreDiff - Mathf.Max(0, playerStarScore);
            _playerScoreAnim.newScore = playerScore;
            // DiffEnd is called while setting up, but the diff-end animation itself is only added
            // in the last group.
            _playerScoreDiffEndAnim.DiffEnd();
        }
        _opponentStarToScoreAnim.starToScore = opponentStarScore;
        if (opponentScoreDiff != 0)
        {
            _opponentScoreDiffAnim.diff = opponentScoreDiff - Mathf.Max(0, opponentStarScore);
            _opponentScoreAnim.newScore = opponentScore;
            _opponentScoreDiffEndAnim.DiffEnd();
        }

        if (playerScoreDiff != 0)
            AddAnim(_playerScoreDiffAnim);
        if (opponentScoreDiff != 0)
            AddAnim(_opponentScoreDiffAnim);
        AddTemporization();
        AddAnim(_playerStarToScoreAnim);
        AddAnim(_opponentStarToScoreAnim);
        AddTemporization();
        if (playerScoreDiff != 0)
            AddAnim(_playerScoreAnim);
        if (opponentScoreDiff != 0)
            AddAnim(_opponentScoreAnim);
        AddTemporization();
        AddAnim(_playerScoreDiffEndAnim);
        AddAnim(_opponentScoreDiffEndAnim);
        AddTemporization();
        
    }

    public void PlayBonusScoreAnim(LetterBuilder letter) {
        PlayBonusAnim(letter, _bonusScorePrefab);
    }

    /// <summary>
    /// Sends a star bonus from the letter to the star widget of the chosen side.
    /// </summary>
    public void PlayBonusStarAnim(LetterBuilder letter, float heightPercent, bool isPlayer) {
        AnimBehavior animBehavior = PlayBonusAnim(letter, _bonusStarPrefab, isPlayer ? _playerStarAnim.transform : _opponentStarAnim.transform);
        // Stars placed higher play slower. A heightPercent of 0 gives speed 1.5, 0.5 gives 1.25
        // and 1 gives 1.0.
        animBehavior.speed = 1.5f - heightPercent * 0.5f;
    }


    /// <summary>
    /// The prefab must carry both a BonusScoreAnimation and an AnimBehavior component. The
    /// GetComponent results are used without a null check.
    /// </summary>
    private AnimBehavior PlayBonusAnim(LetterBuilder letter, GameObject prefab, Transform dest = null) {
        GameObject current = Instantiate(prefab.gameObject);
        // Parenting to the letter with local values kept puts the instance at the letter's local
        // origin. Reparenting to the container while keeping world values leaves it over the
        // letter but outside the letter's hierarchy.
        current.transform.SetParent(letter.transform, false);
        current.transform.SetParent(_animContainer, true);

        current.GetComponent<BonusScoreAnimation>().SetLetter(letter, dest);

        AnimBehavior animB = current.GetComponent<AnimBehavior>();
        animB.AddLaunchTrigger();
        AddAnim(animB);
        return animB;
    }
}
