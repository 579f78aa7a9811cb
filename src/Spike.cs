/// <summary>
/// Holds four timing values, an offset and a size, copies them between instances, and saves or
/// loads them as five floats followed by one int32.
/// </summary>
public class Spike {

	public float tempsReplie;
	public float tempsAnimSort;
	public float tempsDangereux;
	public float tempsAnimRentre;
	public float tempsDecalage = 0f;
	public int size = 1;

	/// <summary>
	/// A new spike starts with each timing at 1, tempsDecalage at 0 and size at 1.
	/// </summary>
	public Spike() {
		tempsReplie = 1f;
		tempsAnimSort = 1f;
		tempsDangereux = 1f;
		tempsAnimRentre = 1f;
	}
	
	public Spike( Spike m ) {
		Set(m);
	}
	
	public void Set( Spike m ) {
		tempsReplie = m.tempsReplie;
		tempsAnimSort = m.tempsAnimSort;
		tempsDangereux = m.tempsDangereux;
		tempsAnimRentre = m.tempsAnimRentre;
		tempsDecalage = m.tempsDecalage;
		size = m.size;
	}

	public void OnSave(RawWriter s) {
		s.WriteSingle(tempsReplie);
		s.WriteSingle(tempsAnimSort);
		s.WriteSingle(tempsDangereux);
		s.WriteSingle(tempsAnimRentre);
		s.WriteSingle(tempsDecalage);
		s.WriteInt32(size);
	}

	/// <summary>
	/// The reads must follow OnSave's write order exactly, or each value lands in the wrong field.
	/// </summary>
	public void OnLoad(RawReader s) {
		tempsReplie = s.ReadSingle();
		tempsAnimSort = s.ReadSingle();
		tempsDangereux = s.ReadSingle();
		tempsAnimRentre = s.ReadSingle();
		tempsDecalage = s.ReadSingle();
		size = s.ReadInt32();
	}
}
