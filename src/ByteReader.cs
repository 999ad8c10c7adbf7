using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads UTF-8 text line by line from a byte buffer.
/// </summary>
public class ByteReader
{
    private byte[] mBuffer;
    private int mOffset = 0;

    public ByteReader(byte[] bytes) { mBuffer = bytes; }
    public ByteReader(TextAsset asset) { mBuffer = asset.bytes; }
    public bool canRead { get { return mBuffer != null && mOffset < mBuffer.Length; } }
    static string ReadLine(byte[] buffer, int start, int count) { return System.Text.Encoding.UTF8.GetString(buffer, start, count); }

    /// <summary>
    /// Read a single line from the buffer.
    /// </summary>
    public string ReadLine()
    {
        int max = mBuffer.Length;

        // Skip empty characters
        while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;

        int end = mOffset;

        if (end < max)
        {
            for (; end < max; ++end)
            {
                int ch = mBuffer[end];

                if (ch == '\n' || ch == '\r') break;
            }

            string s = ReadLine(mBuffer, mOffset, end - mOffset);
            // Skips past the terminator; a CRLF pair leaves the LF to the skip loop of the next
            // call.
            mOffset = end + 1;
            return s;
        }
        // Once the buffer is exhausted, null is returned and canRead becomes false.
        mOffset = max;
        return null;
    }
    
    /// <summary>
    /// Reads a byte array as if it was a text file, assigning values to the dictionary.
    /// Data should be formatted as   my_key_here = some string value here
    /// </summary>
    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        char[] separator = new char[] { '=' };

        while (canRead)
        {            
            string line = ReadLine();
            if (line == null)
                break;
            // Only lines starting with // are comments; leading whitespace has already been
            // dropped by ReadLine.
            if (line.StartsWith("//"))
                continue;
            // Split the line using = sign as the divider
            string[] split = line.Split(separator, 2, StringSplitOptions.RemoveEmptyEntries);
            // Lines without '=' or with an empty side are ignored.
            if (split.Length == 2)
            {
                string key = split[0].Trim();
                string val = split[1].Trim();
                // A literal backslash-n in the file becomes a real line break.
                val = val.Replace("\\n", "\n");
                // A repeated key keeps the last value.
                dictionary[key] = val;
            }
        }
        return dictionary;
    }
}
