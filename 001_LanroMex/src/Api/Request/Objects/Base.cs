/*
 * Fills a request object's properties from a string dictionary through reflection, using only
 * properties that carry ParameterAttribute. Values are looked up by the property's own name, not
 * the attribute's Name. A List<> property splits its value on commas and parses each piece, and
 * any other type parses the whole string through Extensions.ParseString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Exceptions;

namespace LanroMex.Api.Request.Objects
{
	public abstract class Base
	{
		public void LoadDictionary(Dictionary<string, string> parameters)
		{
			foreach (var pInfo in GetType().GetProperties())
			{
				var attrs = pInfo.GetCustomAttributes(typeof(ParameterAttribute), true);
				if (attrs.Length == 0)
				{
					continue;
				}

				var parameterAttribute = (ParameterAttribute)attrs[0];

				// A missing key or an empty value skips the property even when it is Required. The
				// exception below fires only when a present value parses to null.
				if (!parameters.ContainsKey(pInfo.Name))
				{
					continue;
				}
				var paramValue = parameters[pInfo.Name];
				if (string.IsNullOrEmpty(paramValue))
				{
					continue;
				}

				Object value = null;

				var pType = pInfo.PropertyType;
				if (pType.IsGenericType && (pType.GetGenericTypeDefinition() == typeof(List<>)))
				{
					var type = pInfo.PropertyType.GetGenericArguments()[0];
					var list = (IList) typeof(List<>).MakeGenericType(type).GetConstructor(Type.EmptyTypes).Invoke(null);

					foreach (var arrayValue in paramValue.Split(','))
					{
						list.Add(Extensions.ParseString(arrayValue, type));
					}
					value = list;
				}
				else
				{
					value = Extensions.ParseString(paramValue, pType);
				}

				if (value != null)
				{
					pInfo.SetValue(this, value, null);
				}
				else if (parameterAttribute.Required)
				{
					throw new RequiredPropertyException("Parameter '" + pInfo.Name + "' is required.");
				}
			}
		}
	}
}
