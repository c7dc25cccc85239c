using System;

// ReSharper disable All

namespace SELROZA.BendCalc.Annotations
{
	/// <summary>
	/// Conditions an assertion method can check on its marked parameter.
	/// </summary>
	public enum AssertionConditionType
	{
		/// <summary>
		/// Indicates that the marked parameter should be evaluated to true.
		/// </summary>
		IS_TRUE = 0,
		/// <summary>
		/// Indicates that the marked parameter should be evaluated to false.
		/// </summary>
		IS_FALSE = 1,
		/// <summary>
		/// Indicates that the marked parameter should be evaluated to null value.
		/// </summary>
		IS_NULL = 2,
		/// <summary>
		/// Indicates that the marked parameter should be evaluated to not null value.
		/// </summary>
		IS_NOT_NULL = 3,
	}

	/// <summary>
	/// Specifies types of collection access.
	/// </summary>
	[Flags]
	public enum CollectionAccessType
	{
		/// <summary>No access.</summary>
		None = 0,
		/// <summary>Reading access.</summary>
		Read = 1 << 0,
		/// <summary>Insert, Remove, Changes of content.</summary>
		ModifyExistingContent = 1 << 1,
		/// <summary>Any change: replace, insert, remove element, change of content.</summary>
		UpdatedContent = ModifyExistingContent | 1 << 2
	}

	/// <summary>
	/// Flags describing the ways an entity counts as used implicitly.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Default combines access, assignment and fixed-signature instantiation, which gives the
		/// value 7.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		/// <summary>
		/// Only entity marked with attribute considered used.
		/// </summary>
		Access = 1,
		/// <summary>
		/// Indicates implicit assignment to a member.
		/// </summary>
		Assign = 2,
		/// <summary>
		/// Indicates implicit instantiation of a type with fixed constructor signature.
		/// That means any unused constructor parameters won't be reported as such.
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,
		/// <summary>
		/// Indicates implicit instantiation of a type without regard to the signature of the type's constructor.
		/// </summary>
		InstantiatedNoFixedConstructorSignature = 8
	}

	/// <summary>
	/// Specify what is considered to be used implicitly when marked
	/// with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedImplicitlyAttribute"/>.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Default equals Itself, which is 1.
		/// </summary>
		Default = Itself,
		/// <summary>
		/// Itself and Members are separate bits, so WithMembers is 3.
		/// </summary>
		Itself = 1,
		/// <summary>
		/// Members of entity marked with attribute are considered used.
		/// </summary>
		Members = 2,
		/// <summary>
		/// Entity marked with attribute and all its members considered used.
		/// </summary>
		WithMembers = Itself | Members
	}

	/// <summary>
	/// Marks the method that raises PropertyChanged for the property named by its argument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{
	}
}
