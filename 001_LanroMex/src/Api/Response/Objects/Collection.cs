/*
 * A response object whose LoadXml appends one new T per call instead of filling properties, so
 * callers invoke it once per matching element.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace LanroMex.Api.Response.Objects
{
	public abstract class Collection<T> : Base where T : Base, new()
	{
		private List<T> items;

		#region Construction

		protected Collection()
		{
			items = new List<T>();
		}

		#endregion

		#region Properties

		public int Count { get { return items.Count; } }

		#endregion

		#region Methods

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public override void LoadXml(XmlNode xmlNode)
		{
			var item = new T();
			item.LoadXml(xmlNode);
			items.Add(item);
		}

		/// <summary>
		/// Returns the internal list itself, so changes made through it alter this collection.
		/// </summary>
		public List<T> ToList()
		{
			return items;
		}
		#endregion
	}
}
