/*
 * Runs the advanced checks on top of an existing basic-test object: the constructor adopts that
 * object's component and data fields, then calls Initialize with the advanced XML name. Each
 * property reads one TestComponent from ComponentFields by a string key, looked up on every read
 * rather than cached. TestRelationshipLinks walks a collection of relationship objects, reads one
 * named property from each by reflection, and passes the value, or each element when the property
 * name contains '*', to Validate. It tallies errors and totals into a single NA, Pass or Fail
 * result.
 */
namespace FrogExtractorLibrary.Diagnostics
{
	using System;
	using System.Collections.Generic;
	using FrogExtractorLibrary.Settings;

	/// <summary>
	/// STAR Validation tests.
	/// </summary>
	public class TestsAdvanced : TestComponents
	{
		/// <summary>
		/// The basic tests.
		/// </summary>
		private TestsBasic basicTests = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="TestsAdvanced"/> class
		/// </summary>
		/// <param name="school">School to examine.</param>
		/// <param name="basicTests">Basic tests to be copied over</param>
		public TestsAdvanced(School school, TestsBasic basicTests)
			: base(school, basicTests)
		{
			// Kept alongside the base call, which also receives basicTests.
			this.basicTests = basicTests;
			// Both field sets are taken from basicTests before Initialize is called with
			// "TestsAdvanced.xml", so the keys read by the properties below are looked up in the
			// fields assigned here.
			this.ComponentFields = basicTests.ComponentFields;
			this.DataFields = basicTests.DataFields;
			this.Initialize("TestsAdvanced.xml");
		}

		/// <summary>
		/// Each key is the property name with its first letter lower-cased; the properties below
		/// follow the same pattern.
		/// </summary>
		public TestComponent TestCheckParentRelationshipsParents => this.ComponentFields["testCheckParentRelationshipsParents"];

		public TestComponent TestCheckParentRelationshipsStudents => this.ComponentFields["testCheckParentRelationshipsStudents"];

		public TestComponent TestCheckGroupRelationshipsHouseGroups => this.ComponentFields["testCheckGroupRelationshipsHouseGroups"];

		public TestComponent TestCheckGroupRelationshipsHouseStudents => this.ComponentFields["testCheckGroupRelationshipsHouseStudents"];

		public TestComponent TestCheckGroupRelationshipsOtherGroups => this.ComponentFields["testCheckGroupRelationshipsOtherGroups"];

		public TestComponent TestCheckGroupRelationshipsOtherStudents => this.ComponentFields["testCheckGroupRelationshipsOtherStudents"];

		public TestComponent TestCheckGroupRelationshipsRegistrationGroups => this.ComponentFields["testCheckGroupRelationshipsRegistrationGroups"];

		public TestComponent TestCheckGroupRelationshipsYearGroups => this.ComponentFields["testCheckGroupRelationshipsYearGroups"];

		public TestComponent TestCheckGroupRelationshipsRegistrationStudents => this.ComponentFields["testCheckGroupRelationshipsRegistrationStudents"];

		public TestComponent TestCheckGroupRelationshipsYearStudents => this.ComponentFields["testCheckGroupRelationshipsYearStudents"];

		public TestComponent TestCheckGroupRelationshipsTeachingGroups => this.ComponentFields["testCheckGroupRelationshipsTeachingGroups"];

		public TestComponent TestCheckGroupRelationshipsTeachingStudents => this.ComponentFields["testCheckGroupRelationshipsTeachingStudents"];

		public TestComponent TestCheckAssessmentResultsLatestAspects => this.ComponentFields["testCheckAssessmentResultsLatestAspects"];

		public TestComponent TestCheckAssessmentResultsLatestStudents => this.ComponentFields["testCheckAssessmentResultsLatestStudents"];

		public TestComponent TestCheckAssessmentResultsByDatesAspects => this.ComponentFields["testCheckAssessmentResultsByDatesAspects"];

		public TestComponent TestCheckAssessmentResultsByDatesStudents => this.ComponentFields["testCheckAssessmentResultsByDatesStudents"];

		public TestComponent TestCheckAssessmentAspectsGradesets => this.ComponentFields["testCheckAssessmentAspectsGradesets"];

		public TestComponent TestCheckAssessmentAspectsSubjects => this.ComponentFields["testCheckAssessmentAspectsSubjects"];

		public TestComponent TestCheckGradesetGradeHistory => this.ComponentFields["testCheckGradesetGradeHistory"];

		public TestComponent TestCheckGradesetHistoryGradeset => this.ComponentFields["testCheckGradesetHistoryGradeset"];

		public TestComponent TestCheckAttendanceLessonLatestInstances => this.ComponentFields["testCheckAttendanceLessonLatestInstances"];

		public TestComponent TestCheckAttendanceLessonLatestCodes => this.ComponentFields["testCheckAttendanceLessonLatestCodes"];

		public TestComponent TestCheckAttendanceLessonLatestStudents => this.ComponentFields["testCheckAttendanceLessonLatestStudents"];

		public TestComponent TestCheckAttendanceLessonByDatesInstances => this.ComponentFields["testCheckAttendanceLessonByDatesInstances"];

		public TestComponent TestCheckAttendanceLessonByDatesCodes => this.ComponentFields["testCheckAttendanceLessonByDatesCodes"];

		public TestComponent TestCheckAttendanceLessonByDatesStudents => this.ComponentFields["testCheckAttendanceLessonByDatesStudents"];

		public TestComponent TestCheckAttendanceSummariesStudents => this.ComponentFields["testCheckAttendanceSummariesStudents"];

		public TestComponent TestCheckAttendanceRegistrationLatestCodes => this.ComponentFields["testCheckAttendanceRegistrationLatestCodes"];

		public TestComponent TestCheckAttendanceRegistrationLatestStudents => this.ComponentFields["testCheckAttendanceRegistrationLatestStudents"];

		public TestComponent TestCheckAttendanceRegistrationByDatesCodes => this.ComponentFields["testCheckAttendanceRegistrationByDatesCodes"];

		public TestComponent TestCheckAttendanceRegistrationByDatesStudents => this.ComponentFields["testCheckAttendanceRegistrationByDatesStudents"];

		public TestComponent TestCheckTimetableLessonRooms => this.ComponentFields["testCheckTimetableLessonRooms"];

		public TestComponent TestCheckTimetableLessonPeriods => this.ComponentFields["testCheckTimetableLessonPeriods"];

		public TestComponent TestCheckTimetableLessonTeachers => this.ComponentFields["testCheckTimetableLessonTeachers"];

		public TestComponent TestCheckTimetableLessonGroups => this.ComponentFields["testCheckTimetableLessonGroups"];

		public TestComponent TestCheckTimetableInstancePeriods => this.ComponentFields["testCheckTimetableInstancePeriods"];

		public TestComponent TestCheckTimetablePeriodDays => this.ComponentFields["testCheckTimetablePeriodDays"];

		public TestComponent TestCheckBehaviourPositiveLatestSubjects => this.ComponentFields["testCheckBehaviourPositiveLatestSubjects"];

		public TestComponent TestCheckBehaviourPositiveLatestStudents => this.ComponentFields["testCheckBehaviourPositiveLatestStudents"];

		public TestComponent TestCheckBehaviourPositiveLatestTeachers => this.ComponentFields["testCheckBehaviourPositiveLatestTeachers"];

		public TestComponent TestCheckBehaviourPositiveByDatesSubjects => this.ComponentFields["testCheckBehaviourPositiveByDatesSubjects"];

		public TestComponent TestCheckBehaviourPositiveByDatesStudents => this.ComponentFields["testCheckBehaviourPositiveByDatesStudents"];

		public TestComponent TestCheckBehaviourPositiveByDatesTeachers => this.ComponentFields["testCheckBehaviourPositiveByDatesTeachers"];

		public TestComponent TestCheckBehaviourNegativeLatestSubjects => this.ComponentFields["testCheckBehaviourNegativeLatestSubjects"];

		public TestComponent TestCheckBehaviourNegativeLatestStudents => this.ComponentFields["testCheckBehaviourNegativeLatestStudents"];

		public TestComponent TestCheckBehaviourNegativeLatestTeachers => this.ComponentFields["testCheckBehaviourNegativeLatestTeachers"];

		public TestComponent TestCheckBehaviourNegativeByDatesSubjects => this.ComponentFields["testCheckBehaviourNegativeByDatesSubjects"];

		public TestComponent TestCheckBehaviourNegativeByDatesStudents => this.ComponentFields["testCheckBehaviourNegativeByDatesStudents"];

		public TestComponent TestCheckBehaviourNegativeByDatesTeachers => this.ComponentFields["testCheckBehaviourNegativeByDatesTeachers"];

		/// <summary>
		/// Test all parent or student links for a specific property.
		/// </summary>
		/// <typeparam name="T">Data object to analyse.</typeparam>
		/// <param name="school">School to test.</param>
		/// <param name="data">Data object name.</param>
		/// <param name="relationships">Relationships to test.</param>
		/// <param name="property">Property to verify.</param>
		/// <param name="propertyValidator">Verification function.</param>
		/// <param name="ignoreNull">Ignore nulls?</param>
		/// <param name="ignoreEmpty">Ignore empty strings?</param>
		/// <returns>Test result.</returns>
		private TestResultObject TestRelationshipLinks<T>(School school, string data, ICollection<T> relationships, string property, Func<string, bool> propertyValidator, bool ignoreNull, bool ignoreEmpty)
		{
			// Every branch below replaces this default, so "Not tested yet." is never returned.
			TestResultObject testResult = new TestResultObject(TestResult.NA, "Not tested yet.");

			int errorCount = 0;
			int totalCount = 0;
			string errorDescription = string.Empty;
			string testDescription = string.Empty;

			// A null collection is reported as NA because nothing was loaded, while a loaded but
			// empty collection is a Fail.
			if (relationships == null)
			{
				testDescription = $"{data} relationships are not loaded.";
				testResult = new TestResultObject(TestResult.NA, testDescription);
			}
			else if (relationships.Count == 0)
			{
				testDescription = $"{data} has no relationships to test.";
				testResult = new TestResultObject(TestResult.Fail, testDescription);
			}
			else
			{
				foreach (T relationship in relationships)
				{
					// Property may be an array, just search for the first * and discard
					// anything after.
					int arrIndex = property.IndexOf('*');
					// Recomputed per relationship although property is the same each time; only
					// the text before the first '*' is used as the property name.
					string prop = null;

					// For example, "GroupIds*" gives arrIndex 8 and prop "GroupIds", so each
					// element is validated; "ParentId" gives -1 and is validated as one value.
					if (arrIndex != -1)
					{
						prop = property.Substring(0, arrIndex);
					}
					else
					{
						prop = property;
					}

					// The lookup uses each item's runtime type. It sits outside the try, so a name
					// with no matching public property makes GetProperty return null, and the
					// resulting exception leaves the method instead of being counted.
					object value = relationship.GetType().GetProperty(prop).GetValue(relationship, null);

					// Covers the cast to IEnumerable and each validator call, so a non-enumerable
					// value, a null array or a throwing validator counts as one error.
					try
					{
						if (arrIndex != -1)
						{
							// Array
							var arr = (System.Collections.IEnumerable)value;

							// Every element adds one to totalCount; an empty array adds nothing.
							// Three ids with one unknown give errorCount 1 and totalCount 3.
							var enumerator = arr.GetEnumerator();
							while (enumerator.MoveNext())
							{
								string err = this.Validate(propertyValidator, prop, enumerator.Current, ignoreNull, ignoreEmpty);
								if (err != null)
								{
									// Messages are de-duplicated by substring search, so a
									// repeated failure appears once in the description but still
									// raises errorCount each time.
									if (!errorDescription.Contains(err))
									{
										errorDescription += err + "\r\n";
									}

									errorCount++;
								}

								totalCount++;
							}
						}
						else
						{
							// A plain property counts as exactly one link, whatever its type.
							string err = this.Validate(propertyValidator, prop, value, ignoreNull, ignoreEmpty);
							if (err != null)
							{
								if (!errorDescription.Contains(err))
								{
									errorDescription += err + "\r\n";
								}

								errorCount++;
							}

							totalCount++;
						}
					}
					catch (Exception e)
					{
						// Elements handled before the throw have already been counted, so an array
						// can add several normal tallies plus this one.
						errorCount++;
						totalCount++;
						// Appended like the validation errors, so earlier descriptions are kept.
						errorDescription += $"{data} Exception: {e.Message}" + "\r\n";
					}
				}

				// Five valid links give "Parents 5/5 links are valid" when data is "Parents".
				if (errorCount == 0)
				{
					testDescription = $"{data} {totalCount}/{totalCount} links are valid";
					testResult = new TestResultObject(TestResult.Pass, testDescription);
				}
				else
				{
					// errorCount includes null, empty and exception cases, not only unknown links,
					// so "2/5 missing links" may mean two nulls. The de-duplicated messages travel
					// with the result through SetException.
					testDescription = $"{data} {errorCount}/{totalCount} missing links";
					testResult = new TestResultObject(TestResult.Fail, testDescription);
					testResult.SetException(new Exception(errorDescription));
				}
			}

			return testResult;
		}

		/// <summary>
		/// Returns null when the value is accepted, otherwise a message. Checks run in order: null,
		/// then empty string form, then the validator.
		/// </summary>
		private string Validate(Func<string, bool> validator, string propertyName, object propertyValue, bool ignoreNull, bool ignoreEmpty)
		{
			// ignoreNull applies only here; a null element inside an array is handled the same
			// way.
			if (propertyValue == null)
			{
				if (ignoreNull)
				{
					return null;
				}

				return $"Property {propertyName} is null";
			}

			// Emptiness is judged on ToString, so any value whose string form is empty is treated
			// like an empty string.
			if (propertyValue.ToString() == string.Empty)
			{
				if (ignoreEmpty)
				{
					return null;
				}

				return $"Property {propertyName} is empty";
			}

			// The validator always receives the string form: an integer 42 is passed as "42", and
			// a false result gives "Property ParentId link 42 doesn't exist".
			if (!validator(propertyValue.ToString()))
			{
				return $"Property {propertyName} link {propertyValue.ToString()} doesn't exist";
			}

			// Reached only when the value is non-null, non-empty and accepted by the validator.
			return null;
		}
	}
}
