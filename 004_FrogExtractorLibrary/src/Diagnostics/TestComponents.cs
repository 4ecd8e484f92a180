/*
 * Holds an ordered list of tests, runs them and tallies their outcomes, and can build tests from
 * an XML definition file. Initialize creates one shared collection per extract definition, stored
 * in DataFields, and wraps a pair of controller methods named in the file that fill it. Check
 * definitions then read items of a source collection and confirm that each key value exists in the
 * listed destination collections. ExecuteTests resets the tallies, runs each test in list order,
 * each running its own prerequisites first, and saves the test cache. The controller property must
 * be set before Initialize, because the extract wrappers keep the value they see then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Diagnostics
{
	public class TestComponents : TestComponentsBase
	{
		private int totalSuccess = 0;
		private int totalFailed = 0;
		private int totalNa = 0;
		private string errors = "";

		public TestComponents(School school)
			: base(school) { }

		public TestComponents(School school, TestComponents tests)
			 : base(school, tests) { }

		/// <summary>
		/// Static, so these flags govern null and empty key values in every check wrapper of every
		/// collection at once.
		/// </summary>
		public static bool IgnoreNull { get; set; }
		public static bool IgnoreEmpty { get; set; }

		public Dictionary<string, ICollection> DataFields { get; set; }
		public Dictionary<string, TestComponent> ComponentFields { get; set; }

		public int TotalSuccess
		{
			get { return this.totalSuccess; }
		}

		public int TotalFailed
		{
			get { return this.totalFailed; }
		}

		public int TotalNa
		{
			get { return this.totalNa; }
		}

		public string Errors
		{
			get { return this.errors; }
		}

		/// <summary>
		/// True when every member passed or was NA; an empty collection is satisfied, and a member
		/// left Untested, such as an unselected prerequisite, makes it false. Example: 2 Pass and 1
		/// NA out of 3 gives true.
		/// </summary>
		public bool TestsSatisfied
		{
			get { return this.Items.Count == (this.totalSuccess + this.totalNa); }
		}

		protected Controller controller { get; set; }

		public TestComponent_Check AddNewTestComponent_Check(
			string name, TestDelegate testDelegate)
		{
			TestComponent_Check test = new TestComponent_Check(
				this.School, name, testDelegate);

			// Owner must be this collection, because ExecuteTest reports its events through it.
			test.Owner = this;
			this.Add(test);
			return test;
		}

		public TestComponent_Extract AddNewTestComponent_Extract(
			string name, TestDelegate testDelegate, ICollection collection)
		{
			TestComponent_Extract test = new TestComponent_Extract(
				this.School, name, testDelegate);

			// The same collection instance that Initialize stores in DataFields, which lets a
			// check find its source extract by reference.
			test.Collection = collection;
			test.Owner = this;
			this.Add(test);
			return test;
		}

		/* NOTE: Tests can be executed using the 'Execute' function by either a call to Tests.ExecuteTests() where all tests are
		 * executed or a call to a specific TestComponent.ExecuteTest() in which the test and all it's prerequisites (recursively) 
		 * will be executed. Parent-child relationships must be set up prior to calls to the 'Execute' function in order to for tests
		 * to call their prerequisite tests to be executed. The parent must inform the child (via the 'AddParentTest' function)
		 * that it is the parent. */
		public void ExecuteTests()
		{
			// NOTE: Reset summary counts before execution.
			this.totalSuccess = 0;
			this.totalFailed = 0;
			this.totalNa = 0;
			this.errors = "";

			// NOTE: Execute all tests in order.
			foreach (TestComponent test in this.Items)
			{
				// NOTE: Count up tests by their result.
				switch (test.ExecuteTest().Result)
				{
					// Results other than these three, such as Untested from an unselected test,
					// are not counted.
					case TestResult.Fail:
						this.errors += string.Format(
							"Required test '{0}' did not pass.\r\n",
							test.Name);
						++this.totalFailed;
						break;

					case TestResult.Pass:
						++this.totalSuccess;
						break;

					case TestResult.NA:
						++this.totalNa;
						break;
				}
			}
			// Saved after every call, so nested prerequisite runs also write the cache.
			this.School.TestCache.Save();
		}

		public void ResetTests()
		{
			foreach (TestComponent test in this.Items)
			{
				test.ResetTest();
			}
		}

		// HACK: Have to set cached tests to untested as 'testing' means there is a 
		// test that has executed prior to canceling and is holding up the execution of 
		// dependant tests.
		public void AbortTests()
		{
			foreach (TestComponent test in this.Items)
			{
				if (test.Result == TestResult.Testing)
					test.ResetTest();
			}
		}

		public List<TestComponent> BaseTests()
		{
			List<TestComponent> result = new List<TestComponent>();
			foreach (TestComponent test in this.Items)
			{
				if (!test.HasParents())
					result.Add(test);
			}
			return result;
		}

		protected void Initialize(string pathToConfig)
		{
			if (this.DataFields == null)
				this.DataFields = new Dictionary<string, ICollection>();

			if (this.ComponentFields == null)
				this.ComponentFields = new Dictionary<string, TestComponent>();

			// The config files are copied beside the application's assemblies at build time.
			pathToConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pathToConfig);

			// An absolute pathToConfig is kept unchanged by Path.Combine above.
			if (!File.Exists(pathToConfig))
				throw new Exception(
					"The test configuration file '" + pathToConfig + "' does not exist.");

			XmlSerializer xmlSerializer = new XmlSerializer(typeof(TestDefinitions));
			TestDefinitions definitions;
			using (Stream stream = new FileStream(pathToConfig, FileMode.Open, FileAccess.Read))
				definitions = (TestDefinitions)xmlSerializer.Deserialize(stream);

			// Extracts are built before checks, so a check may name any extract as a prerequisite,
			// but each Children entry must name a TestObject already added: an extract can list
			// only earlier extracts, and a later name throws KeyNotFoundException.
			for (int i = 0; i < definitions.Extracts.Length; ++i)
			{
				List<Type> types = new List<Type>();
				Type type = null;
				// Dictionary builds a dictionary with string keys, List builds a list, and None
				// makes an extract with no delegate and no collection, which passes when its
				// prerequisites pass.
				switch (definitions.Extracts[i].CollectionType)
				{
					case "Dictionary":
						type = typeof(Dictionary<,>);
						types.Add(typeof(string));
						break;
					case "List":
						type = typeof(List<>);
						break;
					case "None":
						type = null;
						break;
					default:
						throw new Exception("Unrecognised collection type '" + definitions.Extracts[i].CollectionType + "'.");
                }
				if (type != null)
				{
					// Type.GetType needs an assembly-qualified name unless the type lives in the
					// calling assembly or mscorlib.
					Type baseType = Type.GetType(definitions.Extracts[i].CollectionValue);
					if (baseType == null)
						throw new Exception(
							"Could not find type '" + definitions.Extracts[i].CollectionValue + "'.");
					types.Add(baseType);

					// For CollectionValue resolving to type X, List gives List<X> and Dictionary
					// gives Dictionary<string, X>; the parameterless constructor creates the empty
					// collection, and a repeated extract name throws on Add.
					Type genericType = type.MakeGenericType(types.ToArray());
					this.DataFields.Add(
						definitions.Extracts[i].Name,
						(ICollection)genericType.GetConstructor(new Type[] { }).Invoke(new object[] { }));

					List<object> parameters = new List<object>();
					// The School always comes first, so the extract method must take a School
					// followed by one argument per Parameter, in file order.
					parameters.Add(this.School);
					if (definitions.Extracts[i].Parameters.Length > 0)
                    {
						foreach (TestDefinitionParameter parameter in definitions.Extracts[i].Parameters)
						{
							switch (parameter.Type)
							{
								case "RelativeDateDays":
									// A value of -7 passes the date seven days before today, at
									// midnight.
									parameters.Add(DateTime.Today.AddDays(
										int.Parse(parameter.Value)));
									break;

								case "StringList":
									// Text a,b,c becomes three strings; a null value gives an
									// empty list.
									List<string> list = new List<string>();
									if (parameter.Value != null)
                                    {
										foreach (string value in parameter.Value.Split(','))
										{
											list.Add(value);
										}
									}
									parameters.Add(list);
									break;

								case "ObjectList":
									parameters.Add(new List<object>(parameter.Value == null ? new string[] { } : parameter.Value.Split(',')));
									break;

								default:
									throw new Exception("Unrecognised parameter type '" + parameter.Type + "'.");
							}
						}
					}
					
					// Keyed by TestObject, which must be unique across extracts and checks. The
					// has method receives only the School, and the wrapper fills the same
					// collection held in DataFields, so checks later read what this test
					// extracted.
					ComponentFields.Add(definitions.Extracts[i].TestObject,
						AddNewTestComponent_Extract(
							definitions.Extracts[i].Name,
							new TestComponents.ExtractTestWrapper<ICollection>(
								definitions.Extracts[i].Name,
								this.controller,
								definitions.Extracts[i].Has,
								new object[] { this.School },
								definitions.Extracts[i].Extract,
								parameters.ToArray(),
								this.DataFields[definitions.Extracts[i].Name])
								.Execute,
							this.DataFields[definitions.Extracts[i].Name]));
				}
				else
				{
					ComponentFields.Add(definitions.Extracts[i].TestObject,
						AddNewTestComponent_Extract(
							definitions.Extracts[i].Name,
							null,
							null));
				}

				foreach (string child in definitions.Extracts[i].Children)
					this.ComponentFields[definitions.Extracts[i].TestObject]
						.AddChildTest(this.ComponentFields[child]);
			}

			// Source must name an extract with a collection; a None extract has no DataFields
			// entry, so that lookup throws.
			for (int i = 0; i < definitions.Checks.Length; ++i)
			{
				// The source extract test is found by reference equality with the source
				// collection, so the check can report NA when that extract was NA; destination
				// collections are looked up by name only when the check runs.
				ComponentFields.Add(definitions.Checks[i].TestObject,
					AddNewTestComponent_Check(
						definitions.Checks[i].Name,
						new TestComponents.CheckTestWrapper<ICollection>(
							definitions.Checks[i].Name,
							definitions.Checks[i].Key,
							new TestComponents.CollectionCheckWrapper(
								this.DataFields,
								definitions.Checks[i].Destinations).Exists,
							this.DataFields[definitions.Checks[i].Source],
							this.ComponentFields.Values.OfType<TestComponent_Extract>().FirstOrDefault(
								test => test.Collection == this.DataFields[definitions.Checks[i].Source]))
							.Execute));

				foreach (string child in definitions.Checks[i].Children)
					this.ComponentFields[definitions.Checks[i].TestObject]
						.AddChildTest(this.ComponentFields[child]);
			}
		}

		/// <summary>
		/// Answers whether a key exists in any of the named destination collections, looking them
		/// up in the shared DataFields dictionary at call time.
		/// </summary>
		protected class CollectionCheckWrapper
		{
			private Dictionary<string, ICollection> collections;
			private string[] destinations;

			public CollectionCheckWrapper(Dictionary<string, ICollection> collections, string[] destinations)
			{
				this.collections = collections;
				this.destinations = destinations;
			}

			public bool Exists(string key)
			{
				// Destinations are tried in order and the first match wins. A dictionary matches
				// by key; a list matches an item whose Id property, which must be a string, equals
				// the key, so key 42 matches an item with Id 42. An unknown destination name
				// throws KeyNotFoundException.
				foreach (string destination in destinations)
				{
					// NOTE: Dictionary contains check.
					if (this.collections[destination].GetType().GetInterface("IDictionary") != null
							&& this.collections[destination] != null
							&& ((IDictionary)this.collections[destination]).Contains(key))
					{
						return true;
					}
					// NOTE: List contains check.
					else if (this.collections[destination].GetType().GetInterface("IList") != null)
					{
						PropertyInfo propertyInfo = this.collections[destination]
							.GetType().GetGenericArguments()[0].GetProperty("Id");
						if (this.collections[destination] != null)
						{
							foreach (var item in (IList)this.collections[destination])
							{
								if ((string)propertyInfo.GetValue(item, null) == key)
									return true;
							}
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Calls a named has method and, when it returns true, a named extract method through the
		/// controller, copying what comes back into the shared collection.
		/// </summary>
		protected class ExtractTestWrapper<T> where T : ICollection
		{
			private string name;
			private Controller controller;
			private string has;
			private object[] hasParams;
			private string extract;
			private object[] extractParams;
			private ICollection collection;

			public ExtractTestWrapper(
				string name,
				Controller controller,
				string has,
				object[] hasParams,
				string extract,
				object[] extractParams,
				T collection)
			{
				this.name = name;
				this.controller = controller;
				this.has = has;
				this.hasParams = hasParams;
				this.extract = extract;
				this.extractParams = extractParams;
				this.collection = collection;
            }

			public TestResultObject Execute()
			{
				// Clearing first makes a rerun replace the previous contents; otherwise list items
				// would double and dictionary keys would collide on Add.
				bool isDictionary = (this.collection.GetType().GetInterface("IDictionary") != null);
				bool isList = (this.collection.GetType().GetInterface("IList") != null);
				if (isList)
					((IList)this.collection).Clear();
				if (isDictionary)
					((IDictionary)this.collection).Clear();

				TestResultObject result = new TestResultObject(TestResult.NA, "Not tested yet.");
				// The has call is outside the try, so its exceptions reach
				// TestComponent.ExecuteTest, which records a Fail. A false answer gives NA, which
				// makes dependent checks report not loaded.
				if ((bool)controller.CallMethod(this.has, this.hasParams))
				{
					string message = "";
					try
					{
						if (isList)
						{
							foreach (var item in (ICollection)controller.CallMethod(this.extract, this.extractParams))
								((IList)this.collection).Add(item);
						}
						if (isDictionary)
						{
							// Each key is converted with ToString because the target is keyed by
							// string; two source keys with the same text throw on Add.
							T typedCollection = (T)controller.CallMethod(this.extract, this.extractParams);
							foreach (var key in ((IDictionary)typedCollection).Keys)
								((IDictionary)this.collection).Add(
									key.ToString(),
									((IDictionary)typedCollection)[key]);
						}
						// For example, 12 items extracted gives the test name followed by Count:
						// 12.
						message = string.Format(
							"{0} Count: {1}", this.name, this.collection.Count);
						result = new TestResultObject(TestResult.Pass, message);
					}
					catch (Exception ex)
					{
						// The method runs by reflection, which wraps what it threw.
						if (ex is TargetInvocationException && ex.InnerException != null)
							ex = ex.InnerException;
						message = string.Format(
							"{0} Exception: {1}", this.name, ex.Message);
						result = new TestResultObject(TestResult.Fail, message);
						result.SetException(ex);
					}
                }
                else
					result = new TestResultObject(TestResult.NA, "Does not have.");
				return result;
			}
		}

		/// <summary>
		/// Validates one property of every item in a source collection against the destinations,
		/// through the exists delegate from CollectionCheckWrapper.
		/// </summary>
		protected class CheckTestWrapper<T> where T : ICollection
		{
			private string name;
			private string key;
			private Func<string, bool> exists;
			private ICollection collection;
			private TestComponent source;

			public CheckTestWrapper(
				string name,
				string key,
				Func<string, bool> exists,
				T collection,
				TestComponent source)
			{
				this.name = name;
				this.key = key;
				this.exists = exists;
				this.collection = collection;
				this.source = source;
			}

			public TestResultObject Execute()
			{
				TestResultObject result = new TestResultObject(TestResult.NA, "Not tested yet.");
				int countFailed = 0;
				int countTotal = 0;
				string message = "";

				// NOTE: If class is not loaded (its extract test found nothing to load).
				if (this.collection == null || (this.source != null && this.source.Result == TestResult.NA))
				{
					message = string.Format(
						"{0} relationships are not loaded.", this.name);
					result = new TestResultObject(TestResult.NA, message);
				}
				// NOTE: If class is loaded but there's no info to check.
				else if (this.collection.Count == 0)
				{
					message = string.Format(
						"{0} has no relationships to test.", this.name);
					// An empty but loaded source is a failure, not NA.
					result = new TestResultObject(TestResult.Fail, message);
				}
				else
				{
					string exceptionMessages = "";
					ICollection items = this.collection;
					// Dictionary sources are checked by their values; keys are ignored.
					if (this.collection.GetType().GetInterface("IDictionary") != null)
						items = ((IDictionary)this.collection).Values;

					foreach (object item in items)
					{
						// A key containing * names a collection property whose elements are each
						// checked, using the text before the * as the property name: ParentIds*
						// checks every element of ParentIds, while OwnerId checks its single
						// value.
						int wildcardIndex = this.key.IndexOf('*');
						string propertyName = null;
						if (wildcardIndex != -1)
						{
							propertyName = this.key.Substring(0, wildcardIndex);
						}
						else
						{
							propertyName = this.key;
						}

						// GetProperty is outside the try, so a property name the item type lacks
						// throws out of Execute, and ExecuteTest records it as a Fail.
						object value = item.GetType().GetProperty(propertyName).GetValue(item, null);
						try
						{
							if (wildcardIndex != -1)
							{
								foreach (object id in (IEnumerable)value)
								{
									string exceptionMessageResult = Validate(
										this.exists,
										propertyName,
										id,
										TestComponents.IgnoreNull,
										TestComponents.IgnoreEmpty);
									if (exceptionMessageResult != null)
									{
										// Identical messages are listed once, but every failing
										// value is still counted.
										if (!exceptionMessages.Contains(exceptionMessageResult))
											exceptionMessages += exceptionMessageResult + "\r\n";
										++countFailed;
									}
									++countTotal;
								}
							}
							else
							{
								string exceptionMessageResult = Validate(
									this.exists,
									propertyName,
									value,
									TestComponents.IgnoreNull,
									TestComponents.IgnoreEmpty);
								if (exceptionMessageResult != null)
								{
									if (!exceptionMessages.Contains(exceptionMessageResult))
										exceptionMessages += exceptionMessageResult + "\r\n";
									++countFailed;
								}
								++countTotal;
							}
						}
						catch (Exception ex)
						{
							// An exception here counts as one failed value and replaces the
							// collected messages with its own.
							++countFailed;
							++countTotal;
							exceptionMessages = string.Format(
								"{0} Exception: {1}", this.name, ex.Message);
						}
					}
					// Example: 5 values with 2 missing gives Fail with 2/5 missing links; none
					// missing gives Pass with 5/5 links are valid.
					if (countFailed == 0)
					{
						message = string.Format(
							"{0} {1}/{1} links are valid", this.name, countTotal);
						result = new TestResultObject(TestResult.Pass, message);
					}
					else
					{
						message = string.Format(
							"{0} {1}/{2} missing links", this.name, countFailed, countTotal);
						result = new TestResultObject(TestResult.Fail, message);
						result.SetException(new Exception(exceptionMessages));
					}
				}
				return result;
			}

			private string Validate(
				Func<string, bool> validator,
				string propertyName,
				object propertyValue,
				bool ignoreNull,
				bool ignoreEmpty)
			{
				// Returns null when the value is acceptable, otherwise the message text. Null and
				// empty values pass only when the matching static flag is set; any other value is
				// checked through its ToString text.
				if (propertyValue == null)
				{
					if (ignoreNull)
						return null;
					else
						return "Property " + propertyName + " is null";
				}
				else if (propertyValue.ToString() == "")
				{
					if (ignoreEmpty)
						return null;
					else
						return "Property " + propertyName + " is empty";
				}
				else if (!validator(propertyValue.ToString()))
					return "Property " + propertyName + " link " + propertyValue.ToString() + " doesn't exist";
				else
					return null;
			}
		}
	}
}
