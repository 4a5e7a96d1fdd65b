namespace RallaVik.Serialization
{
	/// <summary>
	/// IVisitable is the interface that DataPortal entities must implement
	/// in order to work with the serialization mechanism.
	/// </summary>
	public interface IVisitable
	{
		void AcceptVisitor(IVisitor visitor, MetaFieldInfo field);
		void Reset();
		/// <summary>
		/// Used by the deserializer to create fresh instances of the same type.
		/// </summary>
		IVisitable ConstructFromThisPrototype();
		void SetParent(object parent);
	}
}
