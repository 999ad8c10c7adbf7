/*
 * Command carrying a player id and a user id, both set by the constructor. ToString shows both
 * values, and the Type[][] table has three null slots: slot 0 plus elements 1 and 2.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    /// <summary>
    /// Instantiate this class to dispatch an binary message.
    /// </summary>
    public class SetPlayerIdCommand : ClosObfuscationHelper, SystemCommand
    {
        [ClosElement(1)]
        public string playerId ;
        [ClosElement(2)]
        public string userId ;
        
        public SetPlayerIdCommand(string playerId, string userId) {
            this.playerId = playerId ;
            this.userId = userId;
        }
        public override string ToString() {
			// A null id appears as empty text, because string.Format renders null arguments as
			// empty strings.
			return string.Format("[SetPlayerIdCommand] playerId={0} userId={1}", playerId, userId);
		}

		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
			null,
		};}
    }
}
