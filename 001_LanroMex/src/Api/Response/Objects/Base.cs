/*
 * Fills a response object's NodeAttribute properties from an XML node through reflection. Each
 * property reads its named child element, or the node's own text when no name is given. Collection
 * subclasses and List<> properties gather every child with that name. Nested Base subclasses load
 * from the child element, and any other type is parsed from text through Extensions.ParseString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using LanroMex.Api.Response.Attributes;

namespace LanroMex.Api.Response.Objects
{
	public abstract class Base
	{
		public virtual void LoadXml(XmlNode xmlNode)
		{
			foreach (var pInfo in GetType().GetProperties())
			{
				var attrs = pInfo.GetCustomAttributes(typeof(NodeAttribute), true);
				if (attrs.Length == 0)
				{
					continue;
				}

				var nodeName = ((NodeAttribute)attrs[0]).Name;
				// A named element missing from the node leaves the property at its current value
				// instead of setting it to null.
				if (nodeName != null && xmlNode[nodeName] == null)
				{
					continue;
				}

				string elementText = null;
				if (nodeName == null)
				{
					elementText = xmlNode.InnerText;
				}
				else
				{
					elementText = xmlNode[nodeName].InnerText;
				}
				Object value = null;

				var pType = pInfo.PropertyType;

				// Tested before the Base-subclass branch because a Collection is itself a Base;
				// each matching child adds one item through Collection.LoadXml.
				if (pType.BaseType.IsGenericType && pType.BaseType.GetGenericTypeDefinition() == typeof(Collection<>))
				{
					var item = (Base)pType.GetConstructor(Type.EmptyTypes).Invoke(null);
					foreach (XmlNode itemNode in xmlNode.SelectNodes(nodeName))
					{
						item.LoadXml(itemNode);
					}
					value = item;
				}
				else if (pType.IsGenericType && (pType.GetGenericTypeDefinition() == typeof(List<>)))
				{
					var type = pType.GetGenericArguments()[0];
					var list = (IList) typeof(List<>).MakeGenericType(type).GetConstructor(Type.EmptyTypes).Invoke(null);

					// SelectNodes matches every same-named child, so two <id> elements yield a
					// two-item list.
					foreach (XmlNode element in xmlNode.SelectNodes(nodeName))
					{
						list.Add(Extensions.ParseString(element.InnerText, type));
					}
					value = list;
				}
				else if (pType.IsSubclassOf(typeof(Base)))
				{
					var item = (Base) pType.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
					item.LoadXml(xmlNode[nodeName]);
					value = item;
				}
				else
				{
					value = Extensions.ParseString(elementText, pType);
				}

				pInfo.SetValue(this, value, null);
			}
		}
	}
}
