using System;
using System.IO;
using System.Text;
using UnityEngine;

// Writes a level file in the format RawReader reads; disposing it flushes and closes the stream.
public class RawWriter : IDisposable {

	BinaryWriter w;

	public RawWriter(Stream stream) {
		w = new BinaryWriter(stream, Encoding.UTF8);
	}

	public void WriteInt32(int v) {
		w.Write(v);
	}

	public void WriteSingle(float v) {
		w.Write(v);
	}

	public void WriteVector3(Vector3 v) {
		w.Write(v.x);
		w.Write(v.y);
		w.Write(v.z);
	}

	// A null string is written as an empty one.
	public void WriteLString(string v) {
		byte[] b = Encoding.UTF8.GetBytes(v ?? string.Empty);
		w.Write(b.Length);
		w.Write(b);
	}

	public void Dispose() {
		w.Dispose();
	}
}
