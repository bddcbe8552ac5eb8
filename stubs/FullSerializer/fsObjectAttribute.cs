// Stand-in for FullSerializer's fsObjectAttribute: names the fsObjectProcessor that fsSerializer runs for a type.
using System;

namespace FullSerializer
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
	public sealed class fsObjectAttribute : Attribute
	{
		public Type Processor;

		public fsObjectAttribute()
		{
		}
	}
}
