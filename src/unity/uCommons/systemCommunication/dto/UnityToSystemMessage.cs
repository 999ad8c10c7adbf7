/*
 * A Clos root message, tagged with its numeric root id, that wraps a single SystemCommand in
 * element 1.
 */
using System;
using System.Xml.Serialization;
using com.selrilio.clos;

namespace unity.uCommons.systemCommunication.dto {
[ClosRootElement(1599406088)]
public class UnityToSystemMessage : ClosObfuscationHelper {
	[ClosPossibleTypes(typeof(IAPInitializeCommand),typeof(IAPPurchaseItemCommand),typeof(IAPConsumeProductCommand),typeof(IAPQueryAvailableProductsCommand),typeof(IAPRestoreCommand),typeof(SetPlayerIdCommand),typeof(ApplicationReadyCommand),typeof(LogCommand))]
	[ClosElement(1)]
	public SystemCommand command;


	/// <summary>
	/// Entry 0 is null, and entry 1 lines up with element 1, the command field.
	/// </summary>
	public Type[][] getObfuscatedFieldsInfo() {
		return new Type[][] {
			null,
			new Type[] {typeof(IAPInitializeCommand),typeof(IAPPurchaseItemCommand),typeof(IAPConsumeProductCommand),typeof(IAPQueryAvailableProductsCommand),typeof(IAPRestoreCommand),typeof(SetPlayerIdCommand),typeof(ApplicationReadyCommand),typeof(LogCommand)},
		};
	}
}
}
