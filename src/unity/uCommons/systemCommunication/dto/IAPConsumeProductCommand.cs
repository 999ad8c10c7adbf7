/*
 * A SystemCommand that carries one product token, tagged as Clos element 1 and set through the
 * constructor.
 */
using System;
using System.Xml.Serialization;
using com.selrilio.clos;

namespace unity.uCommons.systemCommunication.dto {
public class IAPConsumeProductCommand : ClosObfuscationHelper, SystemCommand {
	[ClosElement(1)]
	public string productToken;


	/// <summary>
	/// Stores the token exactly as given, with no check for null.
	/// </summary>
	public IAPConsumeProductCommand(string productToken) {
		this.productToken = productToken;
	}


	public Type[][] getObfuscatedFieldsInfo() {
		return new Type[][] {
			null,
			null,
		};
	}
}
}
