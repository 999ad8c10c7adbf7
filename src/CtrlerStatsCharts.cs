/*
 * Turns raw victory and defeat counts into ratios and hands the counts and ratios to the two chips
 * and the pie, whose animation uses its targets when it is next enabled.
 */
using UnityEngine;

public class CtrlerStatsCharts : MonoBehaviour {
    [SerializeField]
    private CtrlerStatInPie _ctrlerPie;

    [SerializeField]
    private CtrlerStatInChip _ctrlerChipVictory;

    [SerializeField]
    private CtrlerStatInChip _ctrlerChipDefeat;

    public void SetStats(int nbVictory, int nbDefeat) {
        int nbConcluded = nbVictory + nbDefeat;
        // With no concluded games both ratios are zero, which avoids a division by zero; for
        // example, 3 wins and 1 loss give 0.75 and 0.25.
        float ratioVictory = nbConcluded == 0 ? 0 : (float)nbVictory / (float)nbConcluded;
        float ratioDefeat = nbConcluded == 0 ? 0 : (float)nbDefeat / (float)nbConcluded;

        _ctrlerChipVictory.TextNb = nbVictory;
        _ctrlerChipVictory.TextRatio = ratioVictory;

        _ctrlerChipDefeat.TextNb = nbDefeat;
        _ctrlerChipDefeat.TextRatio = ratioDefeat;

        _ctrlerPie.TextNbPartiesToReach = nbConcluded;
        _ctrlerPie.VictoryRatioToReach = ratioVictory;
        _ctrlerPie.DefeatRatioToReach = ratioDefeat;
    }
}
