// Stand-in for FullSerializer's fsObjectProcessor: hooks fsSerializer calls before writing and after reading
// an object of a type whose [fsObject(Processor = ...)] names the processor.
using System;

namespace FullSerializer
{
	public class fsObjectProcessor
	{
		public virtual bool CanProcess(Type type)
		{
			return true;
		}

		public virtual void OnBeforeSerialize(Type storageType, object instance)
		{
		}

		public virtual void OnAfterDeserialize(Type storageType, object instance)
		{
		}
	}
}
