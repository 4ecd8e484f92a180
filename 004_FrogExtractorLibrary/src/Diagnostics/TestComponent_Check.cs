/*
 * Fixes the category to Check for tests built by AddNewTestComponent_Check.
 */
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Diagnostics
{
	public class TestComponent_Check : TestComponent
	{
		public TestComponent_Check(School school, string name, TestDelegate testDelegate)
			: base(school, TestCategory.Check, name, testDelegate) { }
	}
}
