/*
 * Describes the XML shape that TestComponents.Initialize reads with XmlSerializer: a Tests root
 * with a Name, an Extracts list and a Checks list, each holding Definition elements. Extract
 * definitions name the has and extract methods, the collection kind, the element type and typed
 * parameters. Check definitions name a source collection, the destinations and the key property,
 * and Children lists the TestObject names of prerequisites.
 */
using System.Xml;
using System.Xml.Serialization;

namespace FrogExtractorLibrary.Diagnostics
{
	[XmlRoot(ElementName = "TestDefinition")]
	public class TestDefinition
	{
		public TestDefinition()
		{
			// Defaults to empty so a definition without a Children element yields no prerequisites
			// rather than null, which Initialize iterates.
			this.Children = new string[] { };
		}

		[XmlAttribute(AttributeName = "category")]
		public TestCategory Category { get; set; }

		[XmlElement(ElementName = "Name")]
		public string Name { get; set; }

		[XmlElement(ElementName = "TestObject")]
		public string TestObject { get; set; }

		[XmlArray(ElementName = "Children")]
		[XmlArrayItem(ElementName = "Child")]
		public string[] Children { get; set; }
	}

	public class TestDefinitionCheck : TestDefinition
	{
		public TestDefinitionCheck() { }

		[XmlElement(ElementName = "Source")]
		public string Source { get; set; }

		[XmlArray(ElementName = "Destinations")]
		[XmlArrayItem(ElementName = "Destination")]
		public string[] Destinations { get; set; }

		[XmlElement(ElementName = "Key")]
		public string Key { get; set; }
	}

	public class TestDefinitionExtract : TestDefinition
	{
		public TestDefinitionExtract()
		{
			this.Parameters = new TestDefinitionParameter[] { };
		}

		[XmlElement(ElementName = "Has")]
		public string Has { get; set; }

		[XmlElement(ElementName = "Extract")]
		public string Extract { get; set; }

		[XmlElement(ElementName = "CollectionType")]
		public string CollectionType { get; set; }

		[XmlElement(ElementName = "CollectionValue")]
		public string CollectionValue { get; set; }

		[XmlArray(ElementName = "Parameters")]
		[XmlArrayItem(ElementName = "Parameter")]
		public TestDefinitionParameter[] Parameters { get; set; }
	}

	[XmlRoot(ElementName = "Parameter")]
	public class TestDefinitionParameter
	{
		/// <summary>
		/// Selects how Initialize converts the text: RelativeDateDays, StringList or ObjectList.
		/// </summary>
		[XmlAttribute(AttributeName = "type")]
		public string Type { get; set; }

		[XmlText]
		public string Value { get; set; }
	}

	[XmlRoot(ElementName = "Tests")]
	public class TestDefinitions
	{
		public TestDefinitions()
		{
			// Empty defaults let a file omit either list.
			this.Extracts = new TestDefinitionExtract[] { };
			this.Checks = new TestDefinitionCheck[] { };
		}

		[XmlElement(ElementName = "Name")]
		public string Name { get; set; }

		[XmlArray(ElementName = "Extracts")]
		[XmlArrayItem(ElementName = "Definition")]
		public TestDefinitionExtract[] Extracts { get; set; }

		[XmlArray(ElementName = "Checks")]
		[XmlArrayItem(ElementName = "Definition")]
		public TestDefinitionCheck[] Checks { get; set; }
	}
}
