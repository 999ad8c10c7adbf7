/*
 * A root response for a replay, made of a start state followed by a list of steps.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(2760025477u)]
    public class GameReplayResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public GameReplayStartStateResponseDto startState;

        [ClosPossibleTypes(new Type[] {typeof(GameReplayStepResponseDto)})]
        [ClosElement(2)]
        public List<GameReplayStepResponseDto> steps;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Three slots. Steps is element 2, so GameReplayStepResponseDto sits at index 2, while
            // startState is a fixed type and leaves index 1 null.
            return new Type[][]
            {
                null,
                null,
                new Type[] {typeof(GameReplayStepResponseDto)}
            };
        }
    }
}
