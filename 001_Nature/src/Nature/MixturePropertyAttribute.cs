/*
 * A marker attribute with no data, allowed once per property.
 */
namespace Nature
{
	using System;

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class MixturePropertyAttribute : Attribute
	{
		public MixturePropertyAttribute()
		{
		}
	}
}
