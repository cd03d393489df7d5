/*
 * Helpers of the framework: CSV text to rows of fields, and the content hash of downloaded files.
 */
using System.Collections;
using System.Text;

namespace Cute
{
	public static class Utility
	{
		/// <summary>
		/// Parses CSV text into an ArrayList of rows, each an ArrayList of strings. Fields may be
		/// quoted ("" inside quotes is a quote); blank lines are dropped; skipHeader drops the
		/// first row.
		/// </summary>
		public static ArrayList ConvertCSV(string text, bool skipHeader = false)
		{
			ArrayList rows = new ArrayList();
			if (string.IsNullOrEmpty(text)) {
				return rows;
			}
			ArrayList row = new ArrayList();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			bool rowHasData = false;
			for (int i = 0; i < text.Length; i++) {
				char c = text[i];
				if (quoted) {
					if (c == '"') {
						if (i + 1 < text.Length && text[i + 1] == '"') {
							field.Append('"');
							i++;
						} else {
							quoted = false;
						}
					} else {
						field.Append(c);
					}
					continue;
				}
				if (c == '"') {
					quoted = true;
					rowHasData = true;
				} else if (c == ',') {
					row.Add(field.ToString());
					field.Length = 0;
					rowHasData = true;
				} else if (c == '\n' || c == '\r') {
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') {
						i++;
					}
					EndRow(rows, ref row, field, ref rowHasData);
				} else {
					field.Append(c);
					rowHasData = true;
				}
			}
			EndRow(rows, ref row, field, ref rowHasData);
			if (skipHeader && rows.Count > 0) {
				rows.RemoveAt(0);
			}
			return rows;
		}

		private static void EndRow(ArrayList rows, ref ArrayList row, StringBuilder field, ref bool rowHasData)
		{
			if (rowHasData) {
				row.Add(field.ToString());
				rows.Add(row);
				row = new ArrayList();
			}
			field.Length = 0;
			rowHasData = false;
		}

		/// <summary>
		/// CRC-32 of the data, used as a downloaded file's hash.
		/// </summary>
		public static uint CreateHash(byte[] data)
		{
			return Crc32.Calc(data);
		}
	}
}
