using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Class used to load Dictionaries from Resources, such as text
/// files that describe other language values in key-value pairs.
/// </summary>

public class ByteReader
{
  byte[] mBuffer;
  int mOffset = 0;

  /// <summary>
  /// Wrap the specified byte array, such as one returned by WWW.bytes.
  /// </summary>

  public ByteReader (byte[] bytes) {
    mBuffer = bytes;
  }

  /// <summary>
  /// Create a new buffer by loading the entire file into memory.
  /// </summary>

  public ByteReader(TextAsset asset) {
    mBuffer = asset.bytes;
  }

  /// <summary>
  /// Whether there is more data left to be read.
  /// </summary>

  public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }

  /// <summary>
  /// Read an entire line from the buffer. Lines are expected to be separated by a newline.
  /// </summary>

  static string ReadLine (byte[] buffer, int start, int count) {
    return Encoding.UTF8.GetString(buffer, start, count);
  }

  /// <summary>
  /// Returns the next line without its terminator, or null once the buffer is used up. Bytes below
  /// 32 are skipped before each line, which also drops blank lines and the second byte of a CRLF
  /// pair.
  /// </summary>
  public string ReadLine () {
    int max = mBuffer.Length;

    // Skip empty characters
    while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;

    int end = mOffset;

    if (end < max) {
      for (; ; ) {
        if (end < max) {
          int c = mBuffer[end++];
          if (c != '\n' && c != '\r') continue;
        } else ++end;

        // Example: "ab\n" at offset 0 stops with end = 3, so count = 3 - 0 - 1 = 2 and the line is
        // "ab".
        string line = ReadLine(mBuffer, mOffset, end - mOffset - 1);
        mOffset = end;
        return line;
      }
    }

    mOffset = max;
    return null;
  }

  /// <summary>
  /// Read a single line from the buffer and interpret it as a set of key = value pairs.
  /// </summary>

  public Dictionary<string, string> ReadDictionary () {
    Dictionary<string, string> dict = new Dictionary<string, string>();
    char[] separator = new char[] { '=' };

    while (canRead) {
      string line = ReadLine();
      if (line == null) break;
      if (line.StartsWith("//")) continue;

      // Splits at the first '=' only, so a value may itself contain '='. A line whose key or value
      // is empty is dropped, and a repeated key overwrites the earlier value.
      string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);

      if (split.Length == 2) {
        string key = split[0].Trim();
        // The two-character sequence backslash-n in the file becomes a real newline.
        string val = split[1].Trim().Replace("\\n", "\n");
        dict[key] = val;
      }
    }
    return dict;
  }
}
