namespace RallaVik.Common
{
	/// <summary>
	/// Summary description for TestCategory.
	/// </summary>
	public static class TestCategory
	{
		/// <summary>
		/// Category names that tests are tagged with.
		/// </summary>
		public const string UnitTest = "Unit Test";
		public const string IntegrationTest = "Integration Test";
	}
}
