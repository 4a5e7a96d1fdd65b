namespace RallaVik.Common
{
	/// <summary>
	/// This namespace contains commonly used .NET libraries.
	/// </summary>
	class NamespaceDoc
	{
		/// <summary>
		/// Carries only the namespace summary and holds no behaviour.
		/// </summary>
		public NamespaceDoc()
		{
		}
	}
}
