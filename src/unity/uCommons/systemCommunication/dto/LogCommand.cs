using System;
using com.selrilio.clos;
using unity.uCommons.systemCommunication.dto.android;
namespace unity.uCommons.systemCommunication.dto
{
    /// <summary>
    /// Browser side log command DTO.
    /// Can be serialized to send to the native world.
    /// </summary>
    /// Classes "final" field constants, like debug levels, are put into a separate class
    /// as public constant fields are not supported in the developpment platform used
    /// for this project. Doing so, DTOs and their definition remain the same between
    /// the two platform (web & Android).
    public class LogCommand : ClosObfuscationHelper, SystemCommand
    {
        /// <summary>
        /// The level is its own type rather than a constant on this class, as the note above
        /// explains.
        /// </summary>
        [ClosElement(1)]
        public SystemLogLevel logLevel ;
        [ClosElement(2)]
        public long timestamp ;
        [ClosElement(3)]
        public string category ;
        [ClosElement(4)]
        public string text ;
        
		/// <summary>
		/// Five slots: null at 0, then logLevel, timestamp, category and text at their element
		/// numbers.
		/// </summary>
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
			null,
			null,
			null,
		};}
    }
}
