/*
 * Implements IFormatter with no behavior: Serialize writes nothing, Deserialize returns null, and
 * Binder and SurrogateSelector read null and ignore assignments. Only Context stores and returns
 * what is set.
 */
using System.Runtime.Serialization;
using System.IO;

namespace RallaVik.Serialization
{
	public class MetaMessageFormatter : IFormatter
	{
		/// Dummy implementation of IFormatter,  This isn't ultimately used.
		public MetaMessageFormatter()
		{
		}

		public void Serialize(Stream serializationStream, object graph)
		{
		}

		public object Deserialize(Stream serializationStream)
		{
			return null;
		}

		public SerializationBinder Binder
		{
			get
			{
				return null;
			}
			set
			{

			}
		}

		public StreamingContext Context
		{
			get
			{
				return context;
			}
			set
			{
				context = value;
			}
		}

		public ISurrogateSelector SurrogateSelector
		{
			get
			{
				return null;
			}
			set
			{

			}

		}

		private StreamingContext context;
	}
}
