/*
 * Parses UTF-8 key=value text from a byte buffer into dictionaries, one entry per line. ReadLine
 * moves a shared offset through the buffer, so each read consumes lines. A reader is used up once
 * either ReadDictionary method has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Globalization;

public class DictionaryReader {

	byte[] mBuffer;
	int mOffset = 0;

	public DictionaryReader(byte[] bytes) {mBuffer = bytes;}
	public DictionaryReader(TextAsset asset) { mBuffer = asset.bytes; }

	public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }
	static string ReadLine(byte[] buffer, int start, int count) { return Encoding.UTF8.GetString(buffer, start, count); }

	public string ReadLine ()
	{
		int max = mBuffer.Length;
		// Skips bytes below 32, which drops blank lines, the second byte of CRLF pairs and any
		// leading tabs.
		while (mOffset < max && mBuffer [mOffset] < 32)
						mOffset++;
		int end = mOffset;
		if (end < max) {
			while (true) {
				if (end >= max) {
					// Stepping one past max lets the -1 below still keep the last byte of a line
					// with no newline.
					end++;
					break;
				}
				int val = mBuffer [end++];
				if (val == '\n' || val == '\r')
					break;
			}

			// end sits one past the newline byte, hence the -1 to leave it out.
			string line = ReadLine (mBuffer, mOffset, end - mOffset - 1);
			mOffset = end;
			return line;
		} else {
			mOffset = max;
		}
		return null;
	}

	public Dictionary<string, string> ReadDictionary ()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		char[] separator = new char[]{'='};

		while (canRead) 
		{
			string line = ReadLine();
			if (line == null) break;

			// Comments are skipped (lines starting with //)
			if (line.StartsWith("//")) continue;

			// At most two parts keeps any further = inside the value; a line with nothing before
			// or after the = yields fewer than two parts and is skipped.
			string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);

			if (split.Length == 2)
			{
				string key = split[0].Trim();
				string val = split[1].Trim().Replace("\\n", "\n");
				// A later duplicate key overwrites the earlier one, and a literal backslash-n
				// becomes a real newline.
				dict[key] = val;
			}
		}
		return dict;
	}

	public Dictionary<string, float> ReadDictionaryFloat ()
	{
		Dictionary<string, float> dict = new Dictionary<string, float>();

		char[] separator = new char[]{'='};

		while (canRead) 
		{
			string line = ReadLine();
			if (line == null) break;
			
			// Comments are skipped (lines starting with //)
			if (line.StartsWith("//")) continue;
			
			string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);
			
			if (split.Length == 2)
			{
				string key = split[0].Trim();
				string val = split[1].Trim().Replace("\\n", "\n");
				float fval = 0f;

				// Values that do not parse as invariant-culture floats are dropped rather than
				// stored as zero.
				if (float.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture,out fval)) 
				{
					dict[key] = fval;
				}
			}
		}
		return dict;
	}

}
