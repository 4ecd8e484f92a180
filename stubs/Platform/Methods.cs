// Stands in for the learning-platform server: the API methods (method=<name> on /api/2/), all in the one switch below.
// Status codes: 0 ok, 1 not found, 2 already exists, 3 missing/invalid parameter, 404 unknown method.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace Platform
{
	class Reply
	{
		public int Code;
		public string Message = "OK";
		/// <summary>Inner XML of each &lt;data&gt; element.</summary>
		public readonly List<string> Data = new List<string>();

		public Reply(int code = 0, string message = "OK")
		{
			Code = code;
			Message = message;
		}

		public Reply Add(params string[] nameValue)
		{
			var sb = new StringBuilder();
			for (int i = 0; i + 1 < nameValue.Length; i += 2)
				sb.Append(Element(nameValue[i], nameValue[i + 1]));
			Data.Add(sb.ToString());
			return this;
		}

		public Reply AddText(string text)
		{
			Data.Add(SecurityElement.Escape(text));
			return this;
		}

		public string ToXml(IEnumerable<KeyValuePair<string, string>> parameters)
		{
			var sb = new StringBuilder("<?xml version=\"1.0\"?><response><status>");
			sb.Append(Element("code", Code.ToString(CultureInfo.InvariantCulture))).Append(Element("message", Message)).Append("</status><params>");
			var echoed = new HashSet<string>();
			foreach (var p in parameters)
				if (echoed.Add(p.Key))
					sb.Append(Element(p.Key, p.Value));
			sb.Append("</params>");
			foreach (string d in Data)
				sb.Append("<data>").Append(d).Append("</data>");
			return sb.Append("</response>").ToString();
		}

		static string Element(string name, string value)
		{
			name = XmlConvert.EncodeLocalName(name);
			return "<" + name + ">" + SecurityElement.Escape(value ?? "") + "</" + name + ">";
		}
	}

	static class Methods
	{
		public static Reply Run(string method, Call call, State state)
		{
			string missing = null;
			// a required parameter: empty or absent makes the reply code 3
			Func<string, string> need = name =>
			{
				string v = call.Param(name);
				if (string.IsNullOrEmpty(v) && missing == null)
					missing = name;
				return v;
			};
			Func<Reply> invalid = () => new Reply(3, "Missing or invalid parameter: " + missing);
			string now = DateTime.Now.ToString("s", CultureInfo.InvariantCulture);

			switch (method.ToLowerInvariant())
			{
				case "users.search":
				{
					// external_id filters the users; without it (ValidateOAuth) every user is listed
					string externalId = call.Param("external_id");
					var reply = new Reply();
					foreach (var u in state.Read("users.txt").Where(r => r.Length >= 3 && (string.IsNullOrEmpty(externalId) || Same(r[0], externalId))))
						reply.Add("uuid", u[1], "external_id", u[0], "name", u[2]);
					return reply;
				}
				case "linkeddocuments.categories.getbyname":
				{
					string name = need("name");
					if (missing != null) return invalid();
					var c = state.Read("categories.txt").FirstOrDefault(r => Same(r[1], name));
					return c == null ? new Reply(1, "Category not found: " + name) : new Reply().Add("uuid", c[0], "name", c[1]);
				}
				case "linkeddocuments.categories.import":
				{
					string name = need("name");
					if (missing != null) return invalid();
					if (state.Read("categories.txt").Any(r => Same(r[1], name)))
						return new Reply(2, "Category already exists: " + name);
					string uuid = Guid.NewGuid().ToString();
					state.Append("categories.txt", uuid, name);
					return new Reply().Add("uuid", uuid, "name", name);
				}
				case "linkeddocuments.exists":
				{
					string externalId = need("external_id");
					if (missing != null) return invalid();
					return new Reply().Add("exists", state.Read("documents.txt").Any(r => r[1] == externalId) ? "1" : "0");
				}
				case "linkeddocuments.import":
				case "linkeddocuments.update":
				{
					bool update = method.ToLowerInvariant() == "linkeddocuments.update";
					string externalId = need("external_id"), name = need("name");
					UploadedFile file = call.File("file");
					if (file == null && !update && missing == null)
						missing = "file";
					if (missing != null) return invalid();
					string userUuid = call.Param("user_uuid"), categoryUuid = call.Param("category_uuid");
					if (!string.IsNullOrEmpty(userUuid) && !state.Read("users.txt").Any(r => r.Length >= 2 && Same(r[1], userUuid)))
						return new Reply(1, "User not found: " + userUuid);
					if (!string.IsNullOrEmpty(categoryUuid) && !state.Read("categories.txt").Any(r => Same(r[0], categoryUuid)))
						return new Reply(1, "Category not found: " + categoryUuid);
					var docs = state.Read("documents.txt");
					var doc = docs.FirstOrDefault(r => r[1] == externalId);
					if (update && doc == null)
						return new Reply(1, "Document not found: " + externalId);
					if (!update && doc != null)
						return new Reply(2, "Document already exists: " + externalId);
					string uuid = doc == null ? Guid.NewGuid().ToString() : doc[0];
					string fileName = file == null ? doc[8] : SafeName(file.FileName);
					if (file != null)
					{
						if (doc != null && doc[8] != "" && doc[8] != fileName)
							File.Delete(Path.Combine(state.Dir, "documents", uuid, doc[8]));
						state.Store(file.Content, "documents", uuid, fileName);
					}
					var row = new[] { uuid, externalId, name, call.Param("description"), userUuid, categoryUuid,
						call.Param("date_created_external"), call.Param("date_updated_external"), fileName };
					docs.Remove(doc);
					docs.Add(row);
					state.Write("documents.txt", docs);
					return new Reply().Add("uuid", uuid);
				}
				case "missync.putremoteexception":
				{
					string school = School(need("school_guid"), ref missing), type = need("extract_type"), text = need("exception");
					if (missing != null) return invalid();
					state.Append("exceptions.txt", now, school, type, text);
					return new Reply().AddText("true");
				}
				case "missync.startextract":
				{
					string school = School(need("school_guid"), ref missing);
					if (missing != null) return invalid();
					string uuid = Guid.NewGuid().ToString();
					state.Append("extracts.txt", uuid, school, now, "", "", "");
					return new Reply().Add("uuid", uuid);
				}
				case "missync.uploadextract":
				{
					string school = School(need("school_guid"), ref missing), extract = need("extract_uuid");
					UploadedFile file = call.File("file");
					if (file == null && missing == null)
						missing = "file";
					if (missing != null) return invalid();
					if (!state.Read("extracts.txt").Any(r => Same(r[0], extract) && r[1] == school && r[3] == ""))
						return new Reply(1, "No open extract " + extract + " for school " + school);
					string fileName = SafeName(file.FileName);
					long size = state.Store(file.Content, "extracts", school, fileName);
					state.Append("uploads.txt", now, school, extract, call.Param("throw_no"), fileName, size.ToString(CultureInfo.InvariantCulture));
					return new Reply().Add("name", fileName, "size", size.ToString(CultureInfo.InvariantCulture));
				}
				case "missync.uploadphoto":
				{
					string school = School(need("school_guid"), ref missing), externalId = need("external_id"), image = need("image");
					byte[] bytes = null;
					try { if (image != null) bytes = Convert.FromBase64String(image); }
					catch (FormatException) { if (missing == null) missing = "image"; }
					if (missing != null) return invalid();
					long size = state.Store(bytes, "photos", school, SafeName(externalId.Replace('/', '_').Replace('\\', '_')));
					return new Reply().Add("external_id", externalId, "size", size.ToString(CultureInfo.InvariantCulture));
				}
				case "missync.finishextract":
				{
					string school = School(need("school_guid"), ref missing), extract = need("extract_uuid"), success = need("success");
					bool ok;
					if (success != null && !bool.TryParse(success, out ok) && missing == null)
						missing = "success";
					if (missing != null) return invalid();
					var sessions = state.Read("extracts.txt");
					var session = sessions.FirstOrDefault(r => Same(r[0], extract) && r[1] == school && r[3] == "");
					if (session == null)
						return new Reply(1, "No open extract " + extract + " for school " + school);
					session[3] = now;
					session[4] = success;
					session[5] = call.Param("message") ?? "";
					state.Write("extracts.txt", sessions);
					return new Reply().AddText("true");
				}
				case "parentalengagement.validate":
				{
					string school = School(need("school_guid"), ref missing);
					if (missing != null) return invalid();
					bool enabled = state.Read("schools.txt").Any(r => School(r[0].Trim()) == school);
					return new Reply().Add("enabled", enabled ? "1" : "0");
				}
				default:
					return new Reply(404, "Unknown method: " + method);
			}
		}

		static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>A school guid in one form (lower case, dashes), so it names one folder; null if it is no guid.</summary>
		static string School(string value)
		{
			Guid g;
			return Guid.TryParse(value ?? "", out g) ? g.ToString() : null;
		}

		static string School(string value, ref string missing)
		{
			string school = School(value);
			if (school == null && missing == null)
				missing = "school_guid";
			return school;
		}

		/// <summary>The file name part only, so an upload stays inside its folder.</summary>
		static string SafeName(string fileName)
		{
			string name = Path.GetFileName((fileName ?? "").Replace('\\', '/'));
			return name == "" || name == "." || name == ".." ? "upload" : name;
		}
	}
}
