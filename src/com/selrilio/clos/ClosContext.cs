/*
 * Builds one serializer and one deserializer per context, each created on first request. Both
 * share the context's serializer repository and stream factory. When created, each one registers
 * with the repository, so the serializers stored there can call back into it for nested objects.
 */
using com.selrilio.clos.serializers;
using com.selrilio.clos.streams;

namespace com.selrilio.clos
{
	public class ClosContext
	{
		private SerializerRepository _repository; private DefaultCloSerializer _serializer; private DefaultCloDeserializer _deserializer;
		private ClosStreamFactory _streamFactory = new VarIntClosStreamFactory();


		public ClosContext()
		{
			_repository = new SerializerRepository();
		}

		public CloSerializer getSerializer()
		{
			// Registration happens only once, on creation, so every later call returns the same
			// instance.
			if (_serializer == null)
			{
				_serializer = new DefaultCloSerializer(_repository, _streamFactory);
				_repository.setSerializer(_serializer);
			}
			return _serializer;
		}

		public CloDeserializer getDeserializer()
		{
			if (_deserializer == null)
			{
				_deserializer = new DefaultCloDeserializer(_repository, _streamFactory);
				_repository.setDerializer(_deserializer);
			}
			return _deserializer;
		}
	}
}
