namespace com.selrilio.clos.streams
{
    /// <summary>
    /// Read side of DataOutput: values come back in the order and types they were written.
    /// </summary>
    public interface DataInput
	{
		bool readBoolean();
		
		byte readByte();
		
		short readShort();
		
		int readInt();
		
		long readLong();
		
		float readFloat();
		
		double readDouble();

		string readString();
	}
}// End of namespace com.selrilio.clos.streams
