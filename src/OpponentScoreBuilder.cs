/*
 * Same behaviour as PlayerScoreBuilder; adds no members of its own.
 */
using UnityEngine;

public class OpponentScoreBuilder : PlayerScoreBuilder {}
