/*
 * A test fixed to the Extract category that also keeps the collection its delegate fills, so a
 * check can find its source test.
 */
using FrogExtractorLibrary.Settings;
using System.Collections;

namespace FrogExtractorLibrary.Diagnostics
{
	public class TestComponent_Extract : TestComponent
	{
		public TestComponent_Extract(School school, string name, TestDelegate testDelegate)
			: base(school, TestCategory.Extract, name, testDelegate) { }

		public ICollection Collection { get; set; }
	}
}
