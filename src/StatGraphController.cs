/*
 * Builds and manages a bar graph of games played against opponents. AddScore inserts a new
 * inactive bar in descending order of games and marks the graph dirty. The next Update (or Start)
 * runs Calculate, which sets each bar's pixel scale and the axis labels from the largest total,
 * then numbers the bars, parents them into the scroll content and activates them. Bars report
 * toggle changes back through OnSelect and OnDeselect, which fill the stats texts and raise events
 * that the scroll-correction components listen to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;


[ExecuteInEditMode]
public class StatGraphController : MonoBehaviour {
	/* Management of item in stats */

            [Header("UI")]
            public StatBarBehaviour barPrefab;
			public ScrollRect list;

            public Text topValueText;
            public Text middleValueText;
            public Text bottomValueText;

			public ToggleGroup group;

            [Header("Animation")]
            public Animator animator;
            static readonly int SELECT = Animator.StringToHash("Select");
            static readonly int DESELECT = Animator.StringToHash("Deselect");

            public void Clear() {
                for (int i = _bars.Count, d = 0; d < i; d++) {
                    var b = _bars[d];
                    b.gameObject.name = "Destroyed";
                    Destroy(b.gameObject);
                }
                _bars.Clear();
            }

			public void Start() {
                Calculate();
            }

            /// <summary>
            /// Set by AddScore, so several additions within one frame cost a single layout pass in
            /// the next Update.
            /// </summary>
            public bool dirty = false;
            public void Update() {
                if (dirty) {
                    dirty = false;
                    Calculate();
                }
            }

			// Activation or desactivation of scroll view : can help orizontal drag to prevent interfere with vertical drag
			public void scrollEnable(bool enable) {
				list.enabled = enable;
			}
				
            void Calculate() {
                CalculateLinear();

                for (int i = _bars.Count, d = 0; d < i; d++) {
                    var b = _bars[d];
                    // StatGraphBarAnimationActivation reads index as its start-delay multiplier.
                    b.index = d;
                    // Passing false makes the bar take its layout from the content container.
                    b.transform.SetParent(list.content.transform, false);
                    b.gameObject.SetActive(true);
                }
            }

        [Header("Data")]
        public List<StatBarBehaviour> _bars = new List<StatBarBehaviour>();
        StatBarBehaviour _currentBarSelected;

        [Header("Graph Margin")]
        public float bottomMargin = 30f;
        public float topMargin = 60f;
        public float minInsideBarMargin = 10f;

        [Header("Stats")]
        public Text victories;
        public Text victoriesPercent;
        public Text defeats;
        public Text defeatsPercent;
        public Text total;
        public Text opponentName;

		/// <summary>
		/// Both events start with empty handlers, so they can be invoked without a null check.
		/// </summary>
		public event UnityAction<StatBarBehaviour> OnSelectItem = (a) => { };
		public event UnityAction<StatBarBehaviour> OnDeselectItem = (a) => { };

        void AddBar( 
            int victory
            , int defeat
			, string name
			, string friendCode
			, string pictureUrl
            , int level = 1
            , bool fake = false
        ) {
            int total = victory + defeat;
            if (total == 0)
                return;

            GameObject bg = Instantiate(barPrefab.gameObject);
            var sbb = bg.GetComponent<StatBarBehaviour>();
            // Kept inactive until Calculate has scaled and parented it.
            sbb.gameObject.SetActive(false);
            sbb.toggleGroup = group;
            sbb.statGraphController = this;

            sbb.SetScore(victory, defeat);
			sbb.SetPlayerData(name, friendCode, pictureUrl, level, fake);

            int currentBarTotal = 0;
            int currentBarIndex = 0;
            int l = _bars.Count;
            bool added = false;
            while (!added && currentBarIndex <= l - 1) {
                var cb = _bars[currentBarIndex];
                currentBarTotal = cb.nbParty;
                // Inserts before the first bar with fewer games, or with equal games and fewer
                // victories: with totals [12, 8, 5], a new 8-game bar with more wins than the
                // existing 8 goes in at index 1. Exact ties go after existing bars.
                if (currentBarTotal < total || (currentBarTotal == total && cb.victory < victory)) {
                    _bars.Insert(currentBarIndex, sbb);
                    added = true;
                }
                else {
                    currentBarIndex++;
                }
            }

            if (!added) {
                _bars.Add(sbb);
            }
        }

		protected float CalculateLinearFromMinValueScale(int minValue, int maxValue) {
            RectTransform rt = GetComponent<RectTransform>();
            float height = rt.rect.height;

			// Pixels per game over the range min..max, within this object's own height minus both
			// margins.
			float ret = (height - bottomMargin - topMargin) / (maxValue - minValue);
            return ret;
        }

	    protected float CalculateLinearScale(int minValue, int maxValue) {
 		    RectTransform rt = list.GetComponent<RectTransform>();
 		    float height = rt.rect.height;

            // Pixels per game are the list height minus topMargin, divided by the largest total:
            // height 460, margin 60 and max 20 give 20 pixels per game, so a 10-game bar is 200
            // pixels.
            float ret = (height - topMargin) / maxValue;
            return ret;
        }

        void CalculateLinear() {

		    int l = _bars.Count;
		    if (l == 0)
			    return;

		    int max = _bars[0].nbParty;
		    int min = _bars[l - 1].nbParty;

		    int total = 0;

		    var scale = CalculateLinearScale(min, max);

		    for (int i = 0; i < l; i++) {
			    var sc = _bars[i];

			    total += sc.nbParty;

			    // Per-bar minimums taken from the graph margins and read by SetBarHeight.
			    sc.minBackHeight = bottomMargin;
			    sc.minFrontHeight = minInsideBarMargin;
			    sc.SetLinearScale(scale);
		    }
            
		    // The top label is how many games the full list height represents: 460 / 20 = 23, with
		    // the middle at 11 by integer division and the bottom at 0.
		    int listHeight = Mathf.RoundToInt(list.GetComponent<RectTransform>().rect.height / scale);
		    topValueText.text = listHeight.ToString();
		    middleValueText.text = (listHeight / 2).ToString();
		    bottomValueText.text = "0";
	    }

	    void CalculateLinearFromMinValue() {

		    int l = _bars.Count;
		    if (l == 0)
			    return;

		    int max = _bars [0].nbParty;
		    int min = _bars [l - 1].nbParty;

		    var scale = CalculateLinearFromMinValueScale (min, max);

		    for (int i = 0; i < l; i++) {
			    var sc = _bars[i];

			    sc.minBackHeight = bottomMargin;
			    sc.minFrontHeight = minInsideBarMargin;
			    sc.SetLinearScaleFromMinValue(scale, min);
		    }

		    // Labels start at min: the top is min plus the list height in games, and the middle
		    // lies halfway between.
		    int listHeight = Mathf.RoundToInt((float)min + list.GetComponent<RectTransform> ().rect.height / scale);
		    topValueText.text = listHeight.ToString ();
		    middleValueText.text = (((listHeight-min)/2) + min).ToString();
		    bottomValueText.text = min.ToString ();
	    }

        public void AddScore(
            int victory
            , int defeat
			, string name
			, string friendCode
			, string pictureUrl
            , int level = 1
            , bool fake = false
        ) {
            // Also rejects negative sums, which AddBar's equality check would let through.
            if ((victory + defeat) <= 0) // don't send any null bar
                return;
			AddBar(victory, defeat, name, friendCode, pictureUrl, level, fake );
            dirty = true;
        }

        public void OnSelect(StatBarBehaviour sbb) {
            _currentBarSelected = sbb;

            animator.SetTrigger(SELECT);

            victories.text = sbb.victory.ToString();
            defeats.text = sbb.defeat.ToString();
            total.text = (sbb.victory + sbb.defeat).ToString();
                
            // The defeat share is rounded to a whole percent and victories take the rest, so both
            // add to 100: 0.333 gives 33% defeats and 67% victories.
            int percentage = Mathf.RoundToInt(sbb.percent*100f);
            victoriesPercent.text = string.Format("{0}%", 100-percentage);
            defeatsPercent.text = string.Format("{0}%", percentage);
            opponentName.text = sbb.playerName;

			// Listeners include the scroll-correction components that bring the selected bar or
			// graph into view.
			OnSelectItem(sbb);
        }

        public void OnDeselect(StatBarBehaviour sbb) {
            animator.SetTrigger(DESELECT);

            // A late deselect of an older bar does not drop a newer selection.
            if(_currentBarSelected == sbb) {
                _currentBarSelected = null;
            }
            OnDeselectItem(sbb);
        }

        public void OnShowProfileClick() {
            // Needs a selected bar with a non-empty friend code.
            if(_currentBarSelected != null && !string.IsNullOrEmpty(_currentBarSelected.friendCode)) {
                Svc<SvcProfile>.Instance.ShowProfile(_currentBarSelected.friendCode, _currentBarSelected.playerName, true, true);
            }
        }
}
