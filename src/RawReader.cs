using System;
using System.IO;
using System.Text;
using UnityEngine;

// Reads a level file: little-endian Int32 and Single, a Vector3 as three Singles, a string as its
// Int32 byte length then UTF-8 bytes. Reading past the end throws.
public class RawReader : IDisposable {

	BinaryReader r;

	public RawReader(byte[] data) {
		r = new BinaryReader(new MemoryStream(data, false), Encoding.UTF8);
	}

	public int ReadInt32() {
		return r.ReadInt32();
	}

	public float ReadSingle() {
		return r.ReadSingle();
	}

	public Vector3 ReadVector3() {
		float x = r.ReadSingle();
		float y = r.ReadSingle();
		return new Vector3(x, y, r.ReadSingle());
	}

	public string ReadLString() {
		int n = r.ReadInt32();
		if(n < 0)
			throw new InvalidDataException("Bad string length: " + n);
		byte[] b = r.ReadBytes(n);
		if(b.Length < n)
			throw new EndOfStreamException();
		return Encoding.UTF8.GetString(b);
	}

	public void Dispose() {
		r.Dispose();
	}
}
