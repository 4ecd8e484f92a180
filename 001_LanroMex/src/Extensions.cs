using System;
using System.Globalization;

namespace LanroMex
{
	/// <summary>
	/// Text-to-value conversion shared by request and reply objects.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Converts text to targetType, or returns null when it cannot. Booleans also accept "1"
		/// and "0"; Nullable types parse as their underlying type.
		/// </summary>
		public static object ParseString(string text, Type targetType)
		{
			if (text == null)
			{
				return null;
			}
			var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
			if (type == typeof(string))
			{
				return text;
			}
			text = text.Trim();
			if (type.IsEnum)
			{
				try
				{
					return Enum.Parse(type, text, true);
				}
				catch (ArgumentException)
				{
					return null;
				}
			}
			if (type == typeof(bool))
			{
				bool boolValue;
				if (text == "1" || text == "0")
				{
					return text == "1";
				}
				return bool.TryParse(text, out boolValue) ? (object)boolValue : null;
			}
			if (type == typeof(int))
			{
				int intValue;
				return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue) ? (object)intValue : null;
			}
			if (type == typeof(DateTime))
			{
				DateTime dateValue;
				if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateValue) || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue))
				{
					return dateValue;
				}
				return null;
			}
			if (type == typeof(Guid))
			{
				Guid guidValue;
				return Guid.TryParse(text, out guidValue) ? (object)guidValue : null;
			}
			try
			{
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
