/*
 * A root response after a Facebook connect, giving the player's ids, username, pictures, token,
 * timestamp, welcome coins and new-player flag as elements 1 to 10.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(1221225498u)]
    public class FacebookConnectResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long id;

        [ClosElement(2)]
        public string username;

        [ClosElement(3)]
        public string picture;

        [ClosElement(4)]
        public string publicId;

        [ClosElement(5)]
        public string token;

        [ClosElement(6)]
        public long timestamp;

        [ClosElement(7)]
        public long userId;

        [ClosElement(8)]
        public int facebookWelcomeCoins;

        [ClosElement(9)]
        public string largePicture;

        [ClosElement(10)]
        public bool isNewPlayer;

        /// <summary>
        /// Eleven null slots for indices 0 to 10, so adding element 11 would mean growing this
        /// table to 12 slots.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[11][];
        }
    }
}
