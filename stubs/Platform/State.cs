// Stands in for the learning-platform server: the state it keeps on disk, in plain tab-separated files under --state.
//   users.txt      external_id<TAB>uuid<TAB>name        (copied from the seed when missing)
//   tokens.txt     access token<TAB>secret               (seeded; tokens issued through OAuth are added)
//   schools.txt    school guid whose parental engagement is enabled, one a line (seeded)
//   categories.txt uuid<TAB>name
//   documents.txt  uuid<TAB>external_id<TAB>name<TAB>description<TAB>user_uuid<TAB>category_uuid<TAB>date_created_external<TAB>date_updated_external<TAB>file name
//   documents/<uuid>/<file name>                        the uploaded document
//   exceptions.txt time<TAB>school_guid<TAB>extract_type<TAB>exception
//   extracts.txt   uuid<TAB>school_guid<TAB>opened<TAB>closed<TAB>success<TAB>message
//   uploads.txt    time<TAB>school_guid<TAB>extract_uuid<TAB>throw_no<TAB>file name<TAB>size
//   extracts/<school guid>/<file name>                  uploaded extract files
//   photos/<school guid>/<external id, '/' as '_'>      uploaded photos
// Tabs, line breaks and backslashes inside values are written as \t, \n, \r and \\. Lines starting with # are comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Platform
{
	class State
	{
		public readonly string Dir;
		static readonly Encoding Utf8 = new UTF8Encoding(false);

		public State(string dir, string seedDir)
		{
			Dir = Path.GetFullPath(dir);
			Directory.CreateDirectory(Dir);
			foreach (string seed in new[] { "users.txt", "tokens.txt", "schools.txt" })
				if (!File.Exists(Path.Combine(Dir, seed)))
				{
					string from = Path.Combine(seedDir ?? "", seed);
					if (File.Exists(from))
						File.Copy(from, Path.Combine(Dir, seed));
					else
						File.WriteAllText(Path.Combine(Dir, seed), "");
				}
		}

		public List<string[]> Read(string table)
		{
			string path = Path.Combine(Dir, table);
			if (!File.Exists(path))
				return new List<string[]>();
			return File.ReadAllLines(path, Encoding.UTF8).Where(l => l.Trim() != "" && !l.StartsWith("#"))
				.Select(l => l.Split('\t').Select(Unescape).ToArray()).ToList();
		}

		public void Append(string table, params string[] row)
		{
			File.AppendAllText(Path.Combine(Dir, table), Line(row), Utf8);
		}

		public void Write(string table, IEnumerable<string[]> rows)
		{
			File.WriteAllText(Path.Combine(Dir, table), string.Concat(rows.Select(Line)), Utf8);
		}

		/// <summary>Writes a file under the state folder (sub folders made) and returns its size.</summary>
		public long Store(byte[] content, params string[] path)
		{
			string full = Path.Combine(new[] { Dir }.Concat(path).ToArray());
			Directory.CreateDirectory(Path.GetDirectoryName(full));
			File.WriteAllBytes(full, content);
			return content.Length;
		}

		public string AccessTokenSecret(string token)
		{
			var row = Read("tokens.txt").FirstOrDefault(r => r.Length >= 2 && r[0] == token);
			return row == null ? null : row[1];
		}

		public void AddAccessToken(string token, string secret)
		{
			Append("tokens.txt", token, secret);
		}

		static string Line(string[] row)
		{
			return string.Join("\t", row.Select(v => (v ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"))) + "\n";
		}

		static string Unescape(string v)
		{
			if (v.IndexOf('\\') < 0)
				return v;
			var sb = new StringBuilder();
			for (int i = 0; i < v.Length; i++)
			{
				if (v[i] == '\\' && i + 1 < v.Length)
				{
					char c = v[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					sb.Append(v[i]);
			}
			return sb.ToString();
		}
	}
}
