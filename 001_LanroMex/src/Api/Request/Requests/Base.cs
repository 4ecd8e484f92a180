/*
 * Wraps a typed request object and turns it into OAuth Parameters; subclasses supply the HTTP verb
 * and the API method name. GenerateParameters walks the object's ParameterAttribute properties and
 * emits each one under the attribute's Name, skipping values it treats as empty for that type.
 * LoadDictionary goes the other way and fills a fresh object from name-value strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Exceptions;
using LanroMex.Api.Request.Objects;
using LanroMex.OAuth;

namespace LanroMex.Api.Request.Requests
{
	public abstract class Base<T> : IBase where T : Objects.Base, new()
	{
		#region Construction

		protected Base()
		{
			Data = new T();
		}

		#endregion

		#region Properties

		public T Data { get; set; }

		public abstract HttpMethod HttpMethod { get; }
		public abstract string FrogMethod { get; }

		#endregion

		#region Methods

		public virtual Parameters GenerateParameters()
		{
			var parameters = new Parameters();
			foreach (var pInfo in Data.GetType().GetProperties())
			{
				var attrs = pInfo.GetCustomAttributes(typeof(ParameterAttribute), true);
				if (attrs.Length == 0)
				{
					continue;
				}

				var attr = (ParameterAttribute) attrs[0];
				Parameter parameter = null;

				var value = pInfo.GetValue(Data, null);
				var pType = pInfo.PropertyType;
				if (pType == typeof(string))
				{
					if (value != null)
					{
						parameter = new Parameter(attr.Name, value.ToString());
					}
				}
				else if (pType == typeof(int))
				{
					// An int of 0 counts as unset, so a required int property left at 0 throws
					// instead of being sent.
					if (value != null && (int) value != 0)
					{
						parameter = new Parameter(attr.Name, ((int) value).ToString(CultureInfo.InvariantCulture));
					}
				}
				else if (pType.IsGenericType && (pType.GetGenericTypeDefinition() == typeof(List<>)))
				{
					// A null or empty list sends nothing, so a required list must hold at least
					// one item.
					var oList = (IList) value;
					if (oList != null && oList.Count > 0)
					{
						parameter = new Parameter(attr.Name, GetCsvString(oList));
					}
				}
				else if (pType.IsGenericType && (pType.GetGenericTypeDefinition() == typeof(Nullable<>)))
				{
					if (value != null)
					{
						parameter = new Parameter(attr.Name, value.ToString());
					}
				}
				else
				{
					parameter = new Parameter(attr.Name, value.ToString());
				}

				if (parameter != null)
				{
					parameters.AddParameter(parameter);
				}
				else if (attr.Required)
				{
					throw new RequiredPropertyException("Parameter '" + pInfo.Name + "' is required.");
				}
			}
			return parameters;
		}

		public void LoadDictionary(Dictionary<string, string> parameters)
		{
			// A new object is created first, so properties absent from the dictionary don't keep
			// values from an earlier load.
			Data = new T();
			Data.LoadDictionary(parameters);
		}

		/// <summary>
		/// Joins the items' lower-cased text with commas: a list holding Dob and Image gives
		/// "dob,image", and an empty list gives an empty string.
		/// </summary>
		protected string GetCsvString(IList list)
		{
			var value = string.Empty;
			foreach (var item in list)
			{
				value += item.ToString().ToLower(CultureInfo.InvariantCulture) + ",";
			}
			return value.TrimEnd(',');
		}

		#endregion
	}
}
