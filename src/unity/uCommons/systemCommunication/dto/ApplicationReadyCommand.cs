/*
 * A SystemCommand whose only field is a string, dummy, tagged as Clos element 1.
 */
using System;
using System.Xml.Serialization;
using com.selrilio.clos;

namespace unity.uCommons.systemCommunication.dto {
public class ApplicationReadyCommand : ClosObfuscationHelper, SystemCommand {
	[ClosElement(1)]
	public string dummy;


	/// <summary>
	/// Returns two entries, both null, covering indices 0 and 1.
	/// </summary>
	public Type[][] getObfuscatedFieldsInfo() {
		return new Type[][] {
			null,
			null,
		};
	}
}
}
