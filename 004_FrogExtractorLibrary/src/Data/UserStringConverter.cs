/*
 * Turns a user object into a display and sort string of the form "Surname, Forename (Id)",
 * preferring legal names and falling back to chosen ones. User.CompareTo uses this string for its
 * default ordering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace FrogExtractorLibrary.Data
{
    public class UserStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            User user = null;
            var type = value.GetType();
            
            // Types are matched with == on GetType(), so a class derived from Student, Parent or
            // Staff does not match and reaches the exception below.
            if (type == typeof(User))
            {
                user = (User)value;
            }
            else if (type == typeof(Users.Student))
            {
                user = (Users.Student)value;
            }
            else if (type == typeof(Users.Parent))
            {
                user = (Users.Parent)value;
            }
            else if (type == typeof(Users.Staff))
            {
                user = (Users.Staff)value;
            }
            else if (type == typeof(KeyValuePair<string, Users.Staff>))
            {
                user = ((KeyValuePair<string, Users.Staff>)value).Value;
            }
            else
            {
                throw new Exception(string.Format("UserStringConverter: unhandled type '{0}'.", type.Name));
            }

            string forename = string.Empty;
            string surname = string.Empty;

            // An empty or null legal name falls back to the chosen one, which may itself be null;
            // string.Format then prints it as empty. For example, legal forename "", chosen
            // forename "Sam", legal surname "Lee" and Id "42" give "Lee, Sam (42)".
            if (!string.IsNullOrEmpty(user.LegalForename))
            {
                forename = user.LegalForename;
            }
            else
            {
                forename = user.ChosenForename;
            }

            if (!string.IsNullOrEmpty(user.LegalSurname))
            {
                surname = user.LegalSurname;
            }
            else
            {
                surname = user.ChosenSurname;
            }

            return string.Format("{0}, {1} ({2})", surname, forename, user.Id);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no reverse conversion; every call returns null.
            return null;
        }
    }
}
