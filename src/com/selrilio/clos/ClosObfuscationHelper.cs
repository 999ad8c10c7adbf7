using System;

namespace com.selrilio.clos
{
    /// <summary>
    /// Every response type passed to OnSuccess&lt;T&gt; must implement this interface.
    /// </summary>
    public interface ClosObfuscationHelper
	{
		Type[][] getObfuscatedFieldsInfo();
	}
}// End of namespace com.selrilio.clos
