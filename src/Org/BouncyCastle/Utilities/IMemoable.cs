namespace Org.BouncyCastle.Utilities
{
	/// <summary>
	/// Copy followed later by Reset(copy) rewinds an object to a saved state without recomputing
	/// the work done up to it. Reset accepts only objects copied from the same type.
	/// </summary>
	public interface IMemoable
    {
    /**
     * Produce a copy of this object with its configuration and in its current state.
     * <p>
     * The returned object may be used simply to store the state, or may be used as a similar object
     * starting from the copied state.
     * </p>
     */
        IMemoable Copy();
    
    /**
     * Restore a copied object state into this object.
     * <p>
     * Implementations of this method <em>should</em> try to avoid or minimise memory allocation to perform the reset.
     * </p>
     *
     * @param other an object originally {@link #copy() copied} from an object of the same type as this instance.
     * @throws ClassCastException if the provided object is not of the correct type.
     * @throws IllegalArgumentException if the provided object is not compatible with the destination object.
     */
        void Reset(IMemoable other);
    }
}
