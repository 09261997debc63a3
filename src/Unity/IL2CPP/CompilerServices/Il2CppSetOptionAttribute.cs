/*
 * Defines Option and an attribute that stores one Option with an untyped value. The attribute can
 * target classes, methods or properties, can repeat on one target, and is not inherited. Option
 * starts at 1, so zero names no member.
 */
using System;
using UnityEngine;

namespace Unity.IL2CPP.CompilerServices
{
	public enum Option
	{
		NullChecks = 1,
		ArrayBoundsChecks,
		DivideByZeroChecks
	}

	[AttributeUsage(
		AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property,
		Inherited = false, AllowMultiple = true)]
	public class Il2CppSetOptionAttribute : Attribute
	{
		public Il2CppSetOptionAttribute(Option option, object value)
		{
			Option = option;
			Value = value;
		}

		public Option Option { get; private set; }
		public object Value { get; private set; }
	}
}
