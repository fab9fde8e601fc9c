/*
 * Signals a failure to use the shared exchange buffer. The string constructor prefixes a fixed
 * Russian note that the buffer may be busy, and the protected serialization constructor supports
 * deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace AdminConsolCS.Common
{
	public class BufferSetException:Exception
	{
		protected BufferSetException()
		{
		}

		public BufferSetException(string msg)
			: base(string.Format("Ошибка использования общего буфера обмена. Возможно буфер занят. {0}",msg))
		{
		}

		public BufferSetException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected BufferSetException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
