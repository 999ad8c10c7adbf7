/*
 * Describes a friend by name, picture, Facebook id, installed flag, public id, level and current
 * medal.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class FriendDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string name;

        [ClosElement(2)]
        public string picture;

        [ClosElement(3)]
        public string fbid;

        [ClosElement(4)]
        public bool installed;

        [ClosElement(5)]
        public string publicId;

        [ClosElement(6)]
        public int level;

        [ClosElement(7)]
        public MedalTypeDto currentMedal;

        /// <summary>
        /// Element 22 jumps past numbers 8 to 21, so the type table below needs 23 slots even
        /// though those indices are never filled.
        /// </summary>
        [ClosElement(22)]
        public int level_deprecated;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[23][];
        }
    }
}
