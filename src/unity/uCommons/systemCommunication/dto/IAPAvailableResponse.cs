/*
 * A SystemResponse whose only field is a bool, available, tagged as Clos element 1.
 */
using System;
using System.Xml.Serialization;
using com.selrilio.clos;

namespace unity.uCommons.systemCommunication.dto {
public class IAPAvailableResponse : ClosObfuscationHelper, SystemResponse {
	[ClosElement(1)]
	public bool available;


	/// <summary>
	/// Both entries, at indices 0 and 1, are null.
	/// </summary>
	public Type[][] getObfuscatedFieldsInfo() {
		return new Type[][] {
			null,
			null,
		};
	}
}
}
