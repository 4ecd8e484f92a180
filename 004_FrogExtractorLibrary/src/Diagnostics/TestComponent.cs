/*
 * Represents one runnable test in a dependency tree: children are prerequisites that must pass or
 * be NA before its own delegate runs, and parents are the tests that depend on it. ExecuteTest
 * first runs the prerequisites through the child collection. It then invokes the delegate only
 * while the result is Untested, caches passing durations per test name in the school's TestCache,
 * and reports progress through the owning collection's events. Selection and reset both spread
 * along the links, and PropertyChanged keeps bound views current, including once a second while a
 * delegate runs.
 */
using System;
using System.ComponentModel;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Diagnostics
{
	public class TestComponent : INotifyPropertyChanged
	{
		/// <summary>
		/// Ticks every second while the delegate runs so TimeTaken updates live;
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, so those PropertyChanged
		/// events arrive off the caller's thread.
		/// </summary>
		private System.Timers.Timer timer;
		private DateTime startTime;

		private TestComponents owner;
		private School school;
		private TestCategory category;
		private string name;
		private TestDelegate testDelegate;
		private TimeSpan timeTaken;
		private TestResultObject result;
		private bool selected;
		private TestComponents parents;
		private TestComponents children;

		protected TestComponent(School school, TestCategory category, string name, TestDelegate testDelegate)
		{
			// Runs before the timer and link collections exist, which is why ResetTest null-checks
			// them; no handler can be attached yet, so its notifications reach nobody.
			this.ResetTest();
			timer = new System.Timers.Timer(1000);
			this.timer.Elapsed += Timer_Elapsed;
			this.school = school;
			this.category = category;
			this.name = name;
			this.testDelegate = testDelegate;
			this.selected = true;
			this.parents = new TestComponents(this.school);
			this.children = new TestComponents(this.school);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public TestComponents Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		public TestCategory Category
		{
			get { return this.category; }
		}

		public string Name
		{
			get { return this.name; }
		}

		public TestResult Result
		{
			get { return this.result.Result; }
		}

		public bool Selected
		{
			get { return this.selected; }
			set
			{
				// Only a real change propagates, which also ends the recursion once every linked
				// test already holds the value.
				if (value != this.selected)
				{
					// NOTE: If being selected, select all children.
					if (value == true)
					{
						foreach (TestComponent child in this.children)
							child.Selected = value;
					}
					// NOTE: If being unselected, unselect all parents.
					else
					{
						foreach (TestComponent parent in this.parents)
							parent.Selected = value;
					}

					this.selected = value;
					this.NotifyPropertyChanged("Selected");
				}
			}
		}

		public string Message
		{
			get { return this.result.Message; }
		}

		public int TimeTaken
		{
			// Whole seconds, truncated: 2.9 seconds elapsed reads as 2.
			get { return (int)this.timeTaken.TotalSeconds; }
		}

		public double AverageTime
		{
			get
			{
				// Averages the pass durations cached under this test's name, which ExecuteTest
				// stores in milliseconds; cached values 1200 and 1800 give 1500. Returns 0 when
				// nothing is cached.
				double average = 0;
				if (this.school.TestCache.Has(this.name))
				{
					foreach (string time in this.school.TestCache.Get(this.name))
						average += double.Parse(time);
					average /= this.school.TestCache.Get(this.name).Count;
				}
				return average;
			}
		}

		public TestComponents Prerequisites
		{
			get { return this.children; }
		}

		public void AddChildTest(TestComponent test)
		{
			// Links both ways, so unselecting or resetting the child also reaches this test.
			this.children.Add(test);
			test.AddParentTest(this);
		}

		public TestResultObject ExecuteTest()
		{
			// Owner must already be set, as AddNewTestComponent_Check and
			// AddNewTestComponent_Extract do; the starting event is raised even for unselected
			// tests.
			this.Owner.OnTestStarting(this.name);
			// NOTE: If selected, execute test.
			if (this.selected)
			{
				// NOTE: Execute all prerequisites.
				this.children.ExecuteTests();
				// NOTE: Check for prerequisite errors.
				if (this.children.TestsSatisfied == false)
				{
					// NOTE: Failed.
					this.result =
						new TestResultObject(
							TestResult.Fail,
							this.children.Errors);
					this.result.SetException(new Exception(this.children.Errors));
					this.Owner.OnTestFailed(this.name + " Prerequisites not satisfied.");
				}
				else if (this.children.Count > 0
						 && this.children.TotalNa == this.children.Count)
				{
					// NOTE: Not applicable.
					this.result =
						new TestResultObject(
							TestResult.NA,
							"Prerequisites are NA.");
					// Only when every prerequisite is NA; a mix of Pass and NA falls through and
					// the delegate still runs.
					this.Owner.OnTestMessage(this.name + " Prerequisites are NA.");
				}
				// NOTE: If no test delegate, return successful.
				else if (this.testDelegate == null)
				{
					// Reached by a grouping test with no delegate, including one with no children
					// at all, since zero children count as satisfied.
					this.result = new TestResultObject(
						TestResult.Pass, "Prerequisites passed");
					this.Owner.OnTestSuccess(this.name + " Prerequisites passed.");
				}
				else
				{
					// NOTE: If not yet executed then execute.
					if (this.result.Result == TestResult.Untested)
					{
						// Only an Untested result runs the delegate, so a prerequisite shared by
						// several tests runs once until ResetTest. Marking the current result
						// Testing lets bound views show progress and lets AbortTests find tests
						// interrupted mid-run.
						this.result.Result = TestResult.Testing;
						this.NotifyPropertyChanged("Result");
						this.startTime = System.DateTime.Now;
						this.timer.Start();
						try
						{
							this.result = this.testDelegate.Invoke();
						}
						catch (Exception ex)
						{
							// A test that throws fails with its exception, so it is not left Testing.
							this.result = new TestResultObject(TestResult.Fail, ex.Message);
							this.result.SetException(ex);
						}
						finally
						{
							this.timer.Stop();
						}
						// Measured after the timer stops, so the final value covers the whole
						// call, including one that threw.
						this.timeTaken = System.DateTime.Now - this.startTime;
						if (this.result.Result == TestResult.Pass)
						{
							// Only passing runs feed the duration cache, as millisecond text that
							// AverageTime parses back.
							this.school.TestCache.Push(
								this.name,
								this.timeTaken.TotalMilliseconds.ToString());
							this.NotifyPropertyChanged("AverageTime");
						}
					}
					// NOTE: Pick up and handle results of test.
					switch (this.result.Result)
					{
						// NOTE: Failed. Output red reason.
						case TestResult.Fail:
							this.Owner.OnTestFailed(this.name + " " + this.result.Message);
							if (this.result.Exception != null)
							{
								// Multi-line exception text, such as a check's list of missing
								// links, is logged one line per event with the carriage return of
								// each CRLF pair removed.
								foreach (string line in this.result.Exception.Message.Split('\n'))
									this.Owner.OnTestMessage(this.name + " " + line.TrimEnd('\r'));
							}
							break;

						// NOTE: Passed. Output green reason.
						case TestResult.Pass:
							this.Owner.OnTestSuccess(this.name + " " + this.result.Message);
							break;

						// NOTE: Not applicable.
						case TestResult.NA:
							this.Owner.OnTestMessage(this.name + " " + this.result.Message);
							break;

						default:
							// A result of Untested or Testing, including one left Testing by an
							// interrupted run, lands here; the exception leaves ExecuteTest before
							// OnTestCompleted is raised.
							throw new Exception("Unexpected test result: " + this.result.Result);
					}
				}

				this.NotifyPropertyChanged("Result");
				this.NotifyPropertyChanged("Message");
				this.NotifyPropertyChanged("TimeTaken");
			}
			else
				this.Owner.OnTestMessage(this.name + " Test not selected to be executed.");

			this.Owner.OnTestCompleted(this.name);

			// NOTE: Return result back to tests to record status.
			return this.result;
		}

		public void ResetTest()
		{
			this.result = new TestResultObject(TestResult.Untested, "Not tested.");
			if (this.timer != null)
				this.timer.Stop();
			this.timeTaken = new TimeSpan(0);
			this.NotifyPropertyChanged("Result");
			this.NotifyPropertyChanged("Message");
			this.NotifyPropertyChanged("TimeTaken");
			// NOTE: Reset parents so as to allow them to be retested also.
			if (this.parents != null)
			{
				// A parent may hold a result that depended on this test, so it must run again too;
				// the walk goes upward only and leaves children's results in place.
				foreach (TestComponent parent in this.parents)
					parent.ResetTest();
			}
		}

		public bool HasException()
		{
			return this.result.Exception != null;
		}

		public Exception GetException()
		{
			return this.result.Exception;
		}

		public bool HasParents()
		{
			return this.parents.Count > 0;
		}

		private void AddParentTest(TestComponent test)
		{
			this.parents.Add(test);
		}

		private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs args)
		{
			this.timeTaken = System.DateTime.Now - this.startTime;
			this.NotifyPropertyChanged("TimeTaken");
		}

		private void NotifyPropertyChanged(string name)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
	}
}
