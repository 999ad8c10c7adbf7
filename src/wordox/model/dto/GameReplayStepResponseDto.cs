/*
 * A root response for one replay step, holding a new state and a delta as elements 1 and 2, and
 * its three-slot type table is all null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(363864985u)]
    public class GameReplayStepResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public NewGameState newState;

        [ClosElement(2)]
        public DeltaGameState delta;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
